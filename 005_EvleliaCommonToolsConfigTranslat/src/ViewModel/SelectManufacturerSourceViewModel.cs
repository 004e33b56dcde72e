/*
 * Backs the dialog where the user picks the source device family from a two-level tree of
 * manufacturers and their products. InitParam rebuilds the tree each time the dialog opens. The
 * view's tree events reach the commands: the mouse-down commands record the clicked node in
 * _productInfo or _manufacturerInfo and toggle IsConfirmEnabled, while the selection command
 * copies the product path into SourceManufactureName. Confirm stores the chosen product in
 * _productInfo1, which survives later InitParam calls so the earlier choice is shown again, and
 * closes through DialogResult; Close clears SourceManufactureName instead.
 */
#region

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using log4net;
using Microsoft.Windows.Shell;

#endregion

namespace Evlelia.CommonTools.ConfigTranslationTool.ViewModel
{
    public class SelectManufacturerSourceViewModel : ObservableObject
    {
        public SelectManufacturerSourceViewModel() { }

        public Window Win { get; private set; }

        /// <summary>
        /// Set from the selected product's ProductPath, e.g. "Cisco IOS", and set to null by Close,
        /// so after a cancel it holds no name.
        /// </summary>
        public string SourceManufactureName { get; private set; }

        private ObservableCollection<ManufacturerInfo> _sourceManufacturerTree =
            new ObservableCollection<ManufacturerInfo>();

        private string _title = string.Empty;

        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }

        /// <summary>
        /// Product under the last click; null when the last click landed on a manufacturer's header
        /// text or border.
        /// </summary>
        private ProductInfo _productInfo;
        /// <summary>
        /// Manufacturer under the last click; written by the mouse commands and cleared when a
        /// product becomes the selected item.
        /// </summary>
        private ManufacturerInfo _manufacturerInfo;
        /// <summary>
        /// Product fixed by the last Confirm; it is kept across InitParam calls, which use it only
        /// as a null check to decide whether to preselect.
        /// </summary>
        private ProductInfo _productInfo1;

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        private bool _sExpanded;

        public bool IsExpanded
        {
            get { return _sExpanded; }
            set { Set(() => IsExpanded, ref _sExpanded, value); }
        }

        private bool _isConfirmEnabled;

        public bool IsConfirmEnabled
        {
            get { return _isConfirmEnabled; }
            set { Set(() => IsConfirmEnabled, ref _isConfirmEnabled, value); }
        }

        /// <summary>
        /// Must run before each showing: it stores the window that CloseWindow and Minimize act on,
        /// disables Confirm and rebuilds the tree from scratch with one manufacturer, Cisco,
        /// holding one product whose path is "Cisco IOS".
        /// </summary>
        public void InitParam(Window window, string title = "")
        {
            Win = window;
            Title = title;

            IsConfirmEnabled = false;
            SourceManufacturerTree.Clear();

            var root = new ManufacturerInfo();
            root.ManufacturerName = "Cisco";
            root.Children = new ObservableCollection<ProductInfo>();
            var ciscoSample = new ProductInfo();
            ciscoSample.ProductType = "IOS";
            ciscoSample.ProductPath = "Cisco IOS";
            root.Children.Add(ciscoSample);
            SourceManufacturerTree.Add(root);
            // After an earlier Confirm the first product of every manufacturer is reselected and
            // Confirm is re-enabled; with the single Cisco entry this selects IOS. Children[0]
            // throws for a manufacturer with no products, which the tree built above never has.
            if (_productInfo1 != null)
            {
                foreach (var manufacturerInfo in SourceManufacturerTree)
                {
                    manufacturerInfo.Children[0].IsSelected = true;
                    IsConfirmEnabled = true;
                }
            }

        }

        public ObservableCollection<ManufacturerInfo> SourceManufacturerTree
        {
            get { return _sourceManufacturerTree; }
            set { Set("SourceManufacturerTree", ref _sourceManufacturerTree, value); }
        }

        private string _groupSourceName = string.Empty;

        public string GroupSourceName
        {
            get { return _groupSourceName; }
            internal set { Set(() => GroupSourceName, ref _groupSourceName, value); }
        }

        #region OperationCommand

        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;

        public RelayCommand<RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                // Runs when the tree's selected item changes. For a product node the path is
                // copied. For a manufacturer node the as-cast gives null, the dereference throws
                // and the empty catch swallows it, so SourceManufactureName keeps its previous
                // value and _manufacturerInfo is not cleared.
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand =
                    new RelayCommand<RoutedPropertyChangedEventArgs<object>>(p =>
                        {
                            try
                            {
                                SourceManufactureName = (p.NewValue as ProductInfo).ProductPath;
                                _manufacturerInfo = null;
                            }
                            catch
                            {
                            }
                        }));
            }
        }

        private RelayCommand<MouseButtonEventArgs> _previewMouseLeftButtonDownCommand;

        public RelayCommand<MouseButtonEventArgs> PreviewMouseLeftButtonDownCommand
        {
            get
            {
                // Bound to the tunnelling preview mouse-down, so it runs before the tree changes
                // its selection. A click on a product enables Confirm; a click on a manufacturer
                // disables it.
                return _previewMouseLeftButtonDownCommand ?? (_previewMouseLeftButtonDownCommand =
                    new RelayCommand<MouseButtonEventArgs>(e =>
                        {
                            var item = GetContainerItem(e.OriginalSource as UIElement);
                            if (item == null) return;
                            var productItem = item.Header as ProductInfo;
                            var manuItem = item.Header as ManufacturerInfo;
                            if (productItem != null)
                            {
                                _productInfo = productItem;
                                IsConfirmEnabled = true;
                            }
                            if (manuItem != null)
                            {
                                IsConfirmEnabled = false;
                                _manufacturerInfo = manuItem;
                                var obj = e.OriginalSource;
                                // Exact type match, so a class derived from Border or TextBlock
                                // does not count. A click on the header itself forgets the
                                // remembered product, while a click on other parts of the
                                // manufacturer item keeps it.
                                if (obj.GetType() == typeof(Border)
                                    || obj.GetType() == typeof(TextBlock))
                                {
                                    _productInfo = null;
                                }
                                // A new handler is attached on every such click; expanding the
                                // node later reselects the remembered product through
                                // TreeViewItemExpanded.
                                item.Expanded += (sender, ex) => TreeViewItemExpanded(item);
                            }
                        }));
            }
        }

        private RelayCommand<MouseButtonEventArgs> _previewMouseLeftButtonUpCommand;

        public RelayCommand<MouseButtonEventArgs> MouseLeftButtonDownCommand
        {
            get
            {
                // Whatever the field's name, this handles the bound mouse-down event. It records
                // the clicked node in one field and clears the other, and it leaves
                // IsConfirmEnabled alone.
                return _previewMouseLeftButtonUpCommand ?? (_previewMouseLeftButtonUpCommand =
                    new RelayCommand<MouseButtonEventArgs>(e =>
                        {
                            var item = GetContainerItem(e.OriginalSource as UIElement);
                            if (item != null)
                            {
                                var productItem = item.Header as ProductInfo;
                                var manuItem = item.Header as ManufacturerInfo;
                                if (productItem != null)
                                {
                                    _productInfo = productItem;
                                    _manufacturerInfo = null;
                                }
                                if (manuItem != null)
                                {
                                    _manufacturerInfo = manuItem;
                                    _productInfo = null;
                                }
                            }
                        }));
            }
        }

        private RelayCommand _confirmCommand;

        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                    {
                        // A clicked product wins. Otherwise the loop leaves the first product of
                        // the last manufacturer, which with the tree built in InitParam is Cisco
                        // IOS.
                        if (_productInfo != null)
                        {
                            _productInfo1 = _productInfo;
                        }
                        else
                        {
                            foreach (var manufacturerInfo in SourceManufacturerTree)
                            {
                                _productInfo1 = manufacturerInfo.Children[0];
                            }
                        }
                        CloseWindow(true);
                    },
                    () => SourceManufactureName != string.Empty));
            }
        }

        private RelayCommand _minimizeCommand;

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                    {
                        if (Win != null) SystemCommands.MinimizeWindow(Win);
                    }));
            }
        }

        private RelayCommand _closeCommand;

        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                    {
                        if (Win != null)
                        {
                            // Cleared before closing so a cancelled dialog leaves no name behind.
                            SourceManufactureName = null;
                            CloseWindow(false);
                        }
                    }));
            }
        }
        #endregion

        /// <summary>
        /// Setting DialogResult closes a window shown with ShowDialog, which then returns this
        /// value; WPF throws if the window was not shown as a dialog.
        /// </summary>
        private void CloseWindow(bool value)
        {
            Win.DialogResult = value;
        }

        /// <summary>
        /// TreeViewItemExpanded
        /// </summary>
        /// <param name="item"></param>
        private void TreeViewItemExpanded(TreeViewItem item)
        {
            // Marks the remembered product as selected if it belongs to this manufacturer,
            // comparing products with ==; nothing happens when _productInfo is null.
            var manuInfo = item.Header as ManufacturerInfo;
            if (_productInfo != null)
            {
                foreach (var productInfo in manuInfo.Children)
                {
                    if (productInfo == _productInfo)
                    {
                        productInfo.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the nearest TreeViewItem, returning
        /// the element itself if it already is one. It returns null when it reaches the top or a
        /// parent is not a UIElement, as for a click outside any item.
        /// </summary>
        public TreeViewItem GetContainerItem(UIElement element)
        {
            var item = element as TreeViewItem;
            while (item == null && element != null)
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                item = element as TreeViewItem;
            }
            return item;
        }
    }
}
