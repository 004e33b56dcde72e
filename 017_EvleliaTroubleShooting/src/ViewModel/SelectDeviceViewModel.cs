/*
 * Backs a dialog in which the user picks one device from a tree rooted at the shared area node.
 * InitParam must run before the window is shown. It rebuilds DeviceTreeGlobals with that single
 * root and stores the window. When a device is passed in, it also expands the root and hands the
 * device to it. Typing into SearchText re-filters the tree on every change. The tree's selection
 * event sets SelectedDevice, which enables ConfirmCommand. Confirm and Close end the dialog by
 * setting the window's DialogResult.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;

using log4net;

using Microsoft.Windows.Shell;

using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.TroubleShooting.Model.DevSelectTree;


namespace Evlelia.TroubleShooting.ViewModel
{
    /// <summary>
    /// The view model for Select Device window.
    /// Contains bindable properties and commands.
    /// </summary>
    public class SelectDeviceViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Whether this is editing a new device
        /// </summary>
        private bool _isNew = true;
        private string _title = string.Empty;
        private string _groupName = string.Empty;
        /// <summary>
        /// Search Text
        /// </summary>
        private string _searchText = string.Empty;
        /// <summary>
        /// Tree roots bound to the view. After InitParam this always holds exactly one root, which
        /// the expand and collapse commands reach as index 0.
        /// </summary>
        private ObservableCollection<DevSelectTreeNode> _deviceTreeGlobals = new ObservableCollection<DevSelectTreeNode>();
        /// <summary>
        /// Device passed in for editing
        /// </summary>
        private Device _originalDevice;
        private bool _isInSearchMode;
        #endregion

        #region Construct
        /// <summary>
        /// Initializes a new instance of the SelectDeviceViewModel class.
        /// </summary>
        [ImportingConstructor]
        public SelectDeviceViewModel(IShareDataService shareDataService, INotifyService notifyService)
            : base()
        {
            // Only the shared data service is kept. It supplies the current area node each time
            // InitParam rebuilds the tree.
            _shareDataService = shareDataService;
        }

        /// <summary>
        /// Initialize params for Device Select View
        /// Invoke before Window is Loaded
        /// </summary>
        /// <param name="window">Attached window. Used to control window state</param>
        /// <param name="title">Title string</param>
        /// <param name="device">Device to be edited</param>
        /// <remarks>
        /// Initialize params when selected a different device. do these when editing a existed GatherScriptDetail
        /// </remarks>
        public void InitParam(Window window, string title = "", Device device = null)
        {
            SelectedDevice = null;
            ConfirmCommand.RaiseCanExecuteChanged();
            // Clearing first lets repeated calls reuse the same collection instance instead of
            // stacking roots, so index 0 is always the root built by the latest call.
            DeviceTreeGlobals.Clear();
            DeviceTreeGlobals.Add(new DevSelectTreeNode(_shareDataService.CurAreaNode));
            // A fresh GUID string on every call gives each opening of the dialog a group name
            // distinct from any earlier one.
            GroupName = System.Guid.NewGuid().ToString();
            // This runs after the new root exists. If an earlier session left text such as "ab",
            // the value differs and the setter resets visibility on the new tree. If the text is
            // already empty, the setter returns at its equality check and does nothing.
            SearchText = string.Empty;
            Win = window;
            Title = title;
            if (device is null)
            {
                // 新增设备
                _isNew = true;
            }
            else
            {
                _isNew = false;
                _originalDevice = device;
                // Only in the edit case is the root expanded and given the device to mark. For a
                // new device the tree stays exactly as it was built.
                DeviceTreeGlobals[0].IsExpanded = true;
                DeviceTreeGlobals[0].SetSelectedDevice(_originalDevice);
            }
        }

        private readonly IShareDataService _shareDataService;
        #endregion

        #region Properties
        /// <summary>
        /// The window that is bound to this viewmodel. Used to control window state. (Close, minimize, maximize, etc.)
        /// </summary>
        public Window Win { get; private set; }

        /// <summary>
        /// Selected Device that user selected in treeview
        /// </summary>
        public Device SelectedDevice { get; private set; }

        public string Title
        {
            get { return _title; }
            set
            {
                // MVVM Light's Set raises PropertyChanged only when the value actually differs,
                // and the same holds for the other Set-based properties here.
                Set(() => Title, ref _title, value);
            }
        }
        /// <summary>
        /// Group Name used in Treeview. (benefit codes readability)
        /// Or may not used
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            internal set
            {
                Set(() => GroupName, ref _groupName, value);
            }
        }
        /// <summary>
        /// Whether in Search Mode
        /// </summary>
        /// <remarks>
        /// Many behaviors are related with whether it is in search mode, whether show root is visible
        /// </remarks>
        public bool IsInSearchMode
        {
            get { return _isInSearchMode; }
            internal set
            {
                Set(() => IsInSearchMode, ref _isInSearchMode, value);
            }
        }

        /// <summary>
        /// Search Text for filter 
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Assigning the text it already holds skips both the notification and the tree
                // walk.
                if (_searchText == value) return;
                _searchText = value;
                RaisePropertyChanged(() => SearchText);

                // Null or empty text takes the reset branch over every root. Any other text, for
                // example "ab", is passed to UpdateVisibility on each root, so filtering follows
                // every change the binding delivers.
                if (string.IsNullOrEmpty(_searchText))
                {
                    foreach (var item in DeviceTreeGlobals)
                    {
                        item.SetRecurVisibility();
                    }
                }
                else
                {
                    foreach (var item in DeviceTreeGlobals)
                    {
                        item.UpdateVisibility(_searchText);
                    }
                }
            }
        }

        /// <summary>
        /// Device Tree ObservableCollection
        /// </summary>
        public ObservableCollection<DevSelectTreeNode> DeviceTreeGlobals
        {
            get { return _deviceTreeGlobals; }
            internal set
            {
                Set(() => DeviceTreeGlobals, ref _deviceTreeGlobals, value);
            }
        }
        #endregion
        
        #region Commands
        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;
        public RelayCommand<RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                // Commands are created on first access and then cached, so the view and this class
                // share one instance. ConfirmCommand relies on this so that RaiseCanExecuteChanged
                // reaches the bound control.
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand =
                    new RelayCommand<RoutedPropertyChangedEventArgs<object>>(p =>
                    {
                        // Only DevSelectTreeDev nodes carry a device. Selecting any other node
                        // makes the cast yield null, which clears SelectedDevice and disables
                        // Confirm.
                        var dev = p.NewValue as DevSelectTreeDev;
                        SelectedDevice = dev?.TargetDevice;
                        // Makes the bound control re-evaluate Confirm's condition immediately with
                        // the new SelectedDevice.
                        ConfirmCommand.RaiseCanExecuteChanged();
                    }));
            }
        }
        /// <summary>
        /// Expand all tree item's children
        /// </summary>
        private RelayCommand _expandAllCommand;
        public RelayCommand ExpandAllCommand
        {
            get
            {
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(() =>
                {
                    // This indexes the single root, so InitParam must have run first. On an empty
                    // collection the indexer throws ArgumentOutOfRangeException.
                    DeviceTreeGlobals[0].ExpandChildren();
                }));
            }
        }
        /// <summary>
        /// Collapse all tree item's children
        /// </summary>
        private RelayCommand _collapseAllCommand;
        public RelayCommand CollapseAllCommand
        {
            get
            {
                return _collapseAllCommand ?? (_collapseAllCommand = new RelayCommand(() =>
                    {
                        // Same precondition as ExpandAll: the root at index 0 must exist.
                        DeviceTreeGlobals[0].CollapseChildren();
                    }));
            }
        }

        private RelayCommand _confirmCommand;
        public RelayCommand ConfirmCommand
        {
            get
            {
                // The command can run only while a device is selected, and running it ends the
                // dialog with a true result.
                return _confirmCommand
                    ?? (_confirmCommand = new RelayCommand(() => { CloseWindow(true); }, () => !(SelectedDevice is null)));
            }
        }

        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Win is null until InitParam runs, so before then the guard turns this command
                // into a no-op.
                return _minimizeCommand
                    ?? (_minimizeCommand = new RelayCommand(() => { if (Win != null) { SystemCommands.MinimizeWindow(Win); } }));
            }
        }

        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand
                    ?? (_closeCommand = new RelayCommand(() => { if (Win != null) { CloseWindow(false); } }));
            }
        }

        private void CloseWindow(bool value)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return this value.
            Win.DialogResult = value;
        }
        #endregion
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SelectDeviceViewModel));
    }
}
