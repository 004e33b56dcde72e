/*
 * Drives a modal device-picker window. InitParam rebuilds a one-root tree from the shared
 * service's current area node. The view's tree selection, search box and buttons then act on that
 * tree through SearchText and the commands. Selecting a DevSelectTreeDev entry stores its
 * TargetDevice in SelectedDevice, which gates ConfirmCommand. Confirm and close set the window's
 * DialogResult to true or false. InitParam must run before the expand and collapse commands, which
 * index the root node, and when it is given an existing device it expands the root and preselects
 * that device.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Microsoft.Windows.Shell;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model.DevSelectTree;
using Clipboard = System.Windows.Forms.Clipboard;
using MessageBox = System.Windows.MessageBox;

namespace Evlelia.Maintenance.ViewModel
{
    public class SelectDeviceViewModel : ViewModelBase
    {
        private static Device _selectedDevice;
        private readonly IShareDataService _shareDataService;
        private Device _originalDevice;

        private bool _isInSearchMode;

        private static readonly ILog Lgr = LogManager.GetLogger(typeof (SelectDeviceViewModel));

        private bool _isNew = true;
        private string _title = String.Empty;

        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;
        private RelayCommand _expandAllCommand;
        private RelayCommand _collapseAllCommand;
        private RelayCommand _confirmCommand;
        private RelayCommand _minimizeCommand;
        private RelayCommand _closeCommand;

        private string _groupName = String.Empty;
        private string _searchText = String.Empty;

        private ObservableCollection<DevSelectTreeNode> _deviceTreeGlobals = new ObservableCollection<DevSelectTreeNode>();

        #region cons
        /// <summary>
        /// Created through MEF import. Only the shared-data service is kept, and InitParam later
        /// reads its current area node to build the tree root.
        /// </summary>
        [ImportingConstructor]
        public SelectDeviceViewModel(IShareDataService shareDataService, INotifyService notifyService)
        {
            _shareDataService = shareDataService;
        }
        #endregion

        /// <summary>
        /// Runs each time the window is opened, so it clears the tree before adding the root. A
        /// null device means a new registration, which leaves the tree collapsed with nothing
        /// preselected. Otherwise the root is expanded and the device is handed to the root's
        /// SetSelectedDevice.
        /// </summary>
        public void InitParam(Window window, string title = "", Device device = null)
        {
            DeviceTreeGlobals.Clear();

            // 添加当前片区节点为第一级树节点，绑定树的数据源
            DeviceTreeGlobals.Add(new DevSelectTreeNode(_shareDataService.CurAreaNode));

            GroupName = Guid.NewGuid().ToString();

            // Empties the search box for the new tree. If the text is already empty, the setter
            // returns before touching any node.
            SearchText = string.Empty;
            Win = window;
            Title = title;

            if (device == null)
            {
                // 注册设备
                _isNew = true;
                return;
            }
            // 设置设备

            _isNew = false;
            _originalDevice = device;
            //默认展开第一级(areanode)
            DeviceTreeGlobals[0].IsExpanded = true;
            DeviceTreeGlobals[0].SetSelectedDevice(_originalDevice);
        }

        #region property

        public System.Windows.Window Win { get; private set; }
        /// <summary>
        /// Set only by SelectedItemChangedCommand, and null whenever the selected tree entry is not
        /// a device. ConfirmCommand is enabled only while this is non-null.
        /// </summary>
        public Device SelectedDevice { get; private set; }
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        //在打开选择窗口后新生成的唯一Guid用于GroupName，
        //避免触发绑定到同一属性的其他视图模型类中的属性更新。
        public string GroupName
        {
            get { return _groupName; }
            internal set { Set(() => GroupName, ref _groupName, value); }
        }

        public bool IsInSearchMode
        {
            get { return _isInSearchMode; }
            internal set { Set(() => IsInSearchMode, ref _isInSearchMode, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // An assignment of the same value returns before re-filtering, so repeated
                // bindings with unchanged text do not walk the tree again.
                if (_searchText == value)
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged(() => SearchText);

                // Null or empty text calls SetRecurVisibility on every root node, and any other
                // text calls UpdateVisibility. For example, typing "a" and then clearing the box
                // calls UpdateVisibility("a") and then SetRecurVisibility.
                if (string.IsNullOrEmpty(_searchText))
                {
                    foreach (DevSelectTreeNode node in DeviceTreeGlobals)
                    {
                        node.SetRecurVisibility();
                    }
                }
                else
                {
                    foreach (DevSelectTreeNode node in DeviceTreeGlobals)
                    {
                        node.UpdateVisibility(_searchText);
                    }
                }
            }
        }

        public ObservableCollection<DevSelectTreeNode> DeviceTreeGlobals
        {
            get { return _deviceTreeGlobals; }
            internal set { Set(() => DeviceTreeGlobals, ref _deviceTreeGlobals, value); }
        }

        #endregion


        #region command



        public RelayCommand<RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                // Commands are created on first read and cached, so the view and this class share
                // one instance. ConfirmCommand in particular must be the object the button binds
                // to, or RaiseCanExecuteChanged would not refresh it.
                return _selectedItemChangedCommand ??
                       (_selectedItemChangedCommand =
                        new RelayCommand<RoutedPropertyChangedEventArgs<object>>(
                            p =>
                            {
                                // Any non-device node, such as the area root, yields null here.
                                // That clears SelectedDevice, and the re-query below then disables
                                // Confirm.
                                var devSelectTreeDev = p.NewValue as DevSelectTreeDev;
                                SelectedDevice = devSelectTreeDev == null ? null : devSelectTreeDev.TargetDevice;
                                ConfirmCommand.RaiseCanExecuteChanged();
                            }));
            }
        }

        public RelayCommand ExpandAllCommand
        {
            get
            {
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(
                    () =>
                    {
                        // Acts only on the first root node, which InitParam adds. With an empty
                        // tree this index throws.
                        DeviceTreeGlobals[0].ExpandChildren();
                    }));
            }
        }

        public RelayCommand CollapseAllCommand
        {
            get
            {
                return _collapseAllCommand ?? (_collapseAllCommand = new RelayCommand(
                    () =>
                    {
                        DeviceTreeGlobals[0].CollapseChildren();
                    }));
            }
        }

        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() => CloseWindow(true), () => SelectedDevice != null));
            }
        }

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                        SystemCommands.MinimizeWindow(Win);
                }));
            }
        }

        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(
                    () =>
                    {
                        if (Win != null)
                        {
                            CloseWindow(false);
                        }
                    }));
            }
        }

        /// <summary>
        /// Setting DialogResult on a window shown with ShowDialog closes it and hands the value
        /// back to the caller. ConfirmCommand passes true and CloseCommand passes false.
        /// </summary>
        private void CloseWindow(bool value)
        {
            Win.DialogResult = value;
        }

        #endregion
    }
}
