/*
 * Backs the dialog where the user picks the target device family from a tree of manufacturers and
 * their products. InitParam rebuilds the tree and preselects the product whose path matches
 * TargetManufactureName. The selection command fills that name in, and it survives between
 * showings. Confirm and Close only set DialogResult on the stored window.
 */
#region

using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using log4net;
using Microsoft.Windows.Shell;

#endregion

namespace Evlelia.CommonTools.ConfigTranslationTool.ViewModel
{
    public class SelectManufacturerTargetViewModel : ObservableObject
    {
        public SelectManufacturerTargetViewModel() { }

        public Window Win { get; private set; }

        /// <summary>
        /// Holds the chosen product path, e.g. "H3C Comware". Its public setter lets it be set
        /// before InitParam to preselect a product, and Close leaves it unchanged.
        /// </summary>
        public string TargetManufactureName { get; set; }

        private ObservableCollection<ManufacturerInfo> _targetManufacturerTree =
            new ObservableCollection<ManufacturerInfo>();

        private string _title = string.Empty;

        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        private bool _isConfirmButtonEnabled;

        public bool IsConfirmButtonEnabled
        {
            get { return _isConfirmButtonEnabled; }
            set { Set(() => IsConfirmButtonEnabled, ref _isConfirmButtonEnabled, value); }
        }

        /// <summary>
        /// Must run before each showing: it stores the window and rebuilds the tree with one
        /// manufacturer, H3C, holding one Comware product. IsConfirmButtonEnabled is not reset
        /// here, so it keeps its value from an earlier showing.
        /// </summary>
        public void InitParam(Window window, string title = "")
        {
            Win = window;
            Title = title;

            TargetManufacturerTree.Clear();

            var root = new ManufacturerInfo();
            root.ManufacturerName = "H3C";
            root.Children = new ObservableCollection<ProductInfo>();
            var h3cCwmSample = new ProductInfo();
            h3cCwmSample.ProductType = "Comware";
            h3cCwmSample.ProductPath = "H3C Comware";
            // Preselects only on an exact, case-sensitive match with the product path set above.
            if (TargetManufactureName == "H3C Comware")
            {
                h3cCwmSample.IsSelected = true;
            }
            root.Children.Add(h3cCwmSample);
            TargetManufacturerTree.Add(root);
        }

        public ObservableCollection<ManufacturerInfo> TargetManufacturerTree
        {
            get { return _targetManufacturerTree; }
            set { Set("TargetManufacturerTree", ref _targetManufacturerTree, value); }
        }

        private string _groupName = string.Empty;

        public string GroupName
        {
            get { return _groupName; }
            internal set { Set(() => GroupName, ref _groupName, value); }
        }

        #region OperationCommand

        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;

        public RelayCommand<RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand =
                    new RelayCommand<RoutedPropertyChangedEventArgs<object>>(p =>
                        {
                            // Enabled only when the new selection is a product node.
                            IsConfirmButtonEnabled = p.NewValue is ProductInfo;
                            try
                            {
                                // For a manufacturer node the cast gives null and the thrown
                                // exception is swallowed, leaving the previous path in place.
                                TargetManufactureName = (p.NewValue as ProductInfo).ProductPath;
                            }
                            catch
                            {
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
                        CloseWindow(true);
                    },
                    () => TargetManufactureName != string.Empty));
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
                        if (Win != null) CloseWindow(false);
                    }));
            }
        }
        #endregion

        /// <summary>
        /// Closes a window shown with ShowDialog and makes ShowDialog return this value.
        /// </summary>
        private void CloseWindow(bool value)
        {
            Win.DialogResult = value;
        }
    }
}
