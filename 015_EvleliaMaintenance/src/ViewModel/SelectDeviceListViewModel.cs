/*
 * Backs a WPF dialog that lets the user tick up to ten devices in a tree built from the current
 * area node of IShareDataService. InitParam must run before any command, because it rebuilds
 * DeviceTreeGlobals with the single root that every command reaches as DeviceTreeGlobals[0]. It
 * also pre-checks devices passed in for editing. Clicks on device rows toggle their check state
 * and recompute CheckedDevChildren and IsConfirm, which gates ConfirmCommand, while SearchText
 * filters node visibility. Confirm closes the window with a true DialogResult, leaving
 * CheckedDevChildren and SelectedDevice for the caller.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Common.Model.DbMap;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Maintenance.ViewModel
{
    public class SelectDeviceListViewModel : ViewModelBase
    {
        

        #region field
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(SelectDeviceListViewModel));
        private static Device _selectedDevice;
        private readonly IShareDataService _shareDataService;
        private readonly INotifyService _notifyService;
  
        /// <summary>
        /// 判断待选设备是否已经被选中
        /// </summary>
        private bool _isNew;
        private Device _originalDevice;
        /// <summary>
        /// True when the dialog was opened with existing devices. It keeps IsConfirm true even when
        /// no device is checked, so an edited selection can be confirmed empty.
        /// </summary>
        private bool isUpdated;
        #endregion

        #region Ctor

        [ImportingConstructor]
        public SelectDeviceListViewModel(IShareDataService shareDataService, INotifyService notifyService)
        {
            _shareDataService = shareDataService;
            _notifyService = notifyService;
        }

        #endregion

        #region public method

        /// <summary>
        /// Rebuilds the tree on every call, so checks from an earlier opening are dropped. With
        /// null or an empty list, the dialog starts in new mode with Confirm disabled. Otherwise
        /// each device is checked under the expanded root and isUpdated is set. Example: with three
        /// devices, all three are checked and _originalDevice ends as the third.
        /// </summary>
        public void InitParam(Window window, string title = "", List<Device> devices = null)
        {
            // Clearing before Add leaves exactly one root, at index 0, which the commands rely on.
            DeviceTreeGlobals.Clear();
            DeviceTreeGlobals.Add(new DevSelectTreeNode(_shareDataService.CurAreaNode));
            SearchText = string.Empty;
            Win = window;
            Title = title;
            if (devices == null || devices.Count == 0)
            {
                _isNew = true;
                isUpdated = false;
                IsConfirm = false;
                return;
            }

            foreach (var device in devices)
            {
                _isNew = false;
                _originalDevice = device;
                DeviceTreeGlobals[0].IsExpanded = true;
                DeviceTreeGlobals[0].SetCheckedDevice(_originalDevice);
            }
            isUpdated = true;
        }
        #endregion

        /// <summary>
        /// 对话框窗口
        /// </summary>
        public Window Win { get; private set; }
        /// <summary>
        /// Set by the last device row the user clicked, whether that click checked or unchecked it.
        /// </summary>
        public Device SelectedDevice { get; private set; }

        #region 数据绑定

        private string _title = string.Empty;

        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }

        /// <summary>
        /// 确认按钮可见性
        /// </summary>
        private bool _isConfirm;

        public bool IsConfirm
        {
            get { return _isConfirm; }
            set { Set("IsConfirm", ref _isConfirm, value); }
        }

        private string _searchText = string.Empty;

        /// <summary>
        /// 关键字
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            // Runs only on an actual change. Empty text restores each node's visibility
            // recursively through SetRecurVisibility; any other text goes to UpdateVisibility on
            // each root to filter the tree.
            set
            {
                if (_searchText == value) return;
                _searchText = value;
                RaisePropertyChanged("SearchText");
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
        ObservableCollection<DevSelectTreeNode> _deviceTreeGlobals = new ObservableCollection<DevSelectTreeNode>();
        public ObservableCollection<DevSelectTreeNode> DeviceTreeGlobals
        {
            get { return _deviceTreeGlobals; }
            internal set { Set("DeviceTreeGlobals", ref _deviceTreeGlobals, value); }
        }
        ObservableCollection<DevSelectTreeDev> _checkedDevChildren = new ObservableCollection<DevSelectTreeDev>();
        /// <summary>
        /// 已经选择设备信息(外部接口)
        /// </summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDevChildren
        {
            get { return _checkedDevChildren; }
            set
            {
                if (value == _checkedDevChildren) return;
                _checkedDevChildren = value;
                RaisePropertyChanged("CheckedDevChildren");
            }
        }
        #endregion

        #region Command

        private RelayCommand<MouseEventArgs> _preMouseLeftDownCommand;
        /// <summary>
        /// 预览鼠标左键按下事件：选中待选设备
        /// </summary>
        public RelayCommand<MouseEventArgs> PreMouseLeftDownCommand
        {
            get
            {
                // Walks up from the click's original source to the enclosing TreeViewItem. Only
                // device rows are toggled, and marking the event handled stops further routing of
                // that press. Clicks elsewhere still reach the recount below. Example: in a new
                // dialog, ticking one device gives a count of 1 and IsConfirm true; unticking it
                // gives 0 and IsConfirm false.
                return _preMouseLeftDownCommand ?? (_preMouseLeftDownCommand = new RelayCommand<MouseEventArgs>(p =>
                {
                    TreeViewItem ti = UiTools.FindAncestor<TreeViewItem>(p.OriginalSource as DependencyObject, typeof(TreeView));
                    if (ti != null)
                    {
                        var data = ti.DataContext as DevSelectTreeDev;
                        if (data != null)
                        {
                            p.Handled = true;
                            data.IsChecked = !data.IsChecked;
                            SelectedDevice = data.TargetDevice;
                        }
                    }
                    _checkedDevChildren = DeviceTreeGlobals[0].GetCheckedDevChildren();
                    if (_checkedDevChildren.Count>0 || isUpdated)
                    {
                        IsConfirm = true;
                        // ConfirmCommand's CanExecute returns IsConfirm, so raising this makes the
                        // button re-query it.
                        ConfirmCommand.RaiseCanExecuteChanged();
                    }
                    else
                    {
                        IsConfirm = false;
                    }
                    
                }));
            }
        }

        private RelayCommand _expandAllCommand;
        /// <summary>
        /// 展开全部
        /// </summary>
        public RelayCommand ExpandAllCommand
        {
            get
            {
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(() =>
                {
                    DeviceTreeGlobals[0].ExpandChildren();
                }));
            }
        }
        private RelayCommand _collapseAllCommand;

        /// <summary>
        /// 收起全部
        /// </summary>
        public RelayCommand CollapseAllCommand
        {
            get
            {
                return _collapseAllCommand ?? (_collapseAllCommand = new RelayCommand(() =>
                {
                    DeviceTreeGlobals[0].CollapseChildren();
                }));
            }
        }

        private RelayCommand _selectAllCommand;
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand SelectAllCommand
        {
            get
            {
                return _selectAllCommand ?? (_selectAllCommand = new RelayCommand(() =>
                {
                  
                    // Checks every device under the root, then recounts so IsConfirm and the
                    // Confirm button follow the new state.
                    DeviceTreeGlobals[0].SetChildrenChecked();
                    _checkedDevChildren = DeviceTreeGlobals[0].GetCheckedDevChildren();
                    IsConfirm = _checkedDevChildren.Count > 0 || isUpdated;
                    ConfirmCommand.RaiseCanExecuteChanged();
                }));
            }
        }
        private RelayCommand _unSelectAllCommand;
        /// <summary>
        /// 全不选
        /// </summary>
        public RelayCommand UnSelectAllCommand
        {
            get
            {
                return _unSelectAllCommand ?? (_unSelectAllCommand = new RelayCommand(() =>
                {
                    DeviceTreeGlobals[0].SetChildrenUnChecked();
                }));
            }
        }

        /// <summary>
        /// 仅仅传出，不回传
        /// </summary>
        private RelayCommand _confirmCommand;
        /// <summary>
        /// 仅仅传出，不回传
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                // Recounts the checked devices at confirm time. More than ten shows a notice and
                // leaves the dialog open: eleven ticked devices are refused, while exactly ten
                // close the window with DialogResult true.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    _checkedDevChildren = DeviceTreeGlobals[0].GetCheckedDevChildren();
                    if (_checkedDevChildren.Count > 10)
                    {
                        _notifyService.ShowInfo("最多只允许选中10台设备！", "通知");
                        return;
                    }  
                    Win.DialogResult = true;
                    
                }, () =>
                {
                    return IsConfirm;
                }));
            }
        }

        #region 最小化及关闭命令
        private RelayCommand _minimizeCommand;
        /// <summary>
        /// 最小化窗口
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                        System.Windows.SystemCommands.MinimizeWindow(Win);
                }));
            }
        }

        private RelayCommand _closeCommand;
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    // Setting DialogResult to false closes a dialog opened with ShowDialog and
                    // tells the caller that nothing was chosen.
                    if (Win != null)
                        Win.DialogResult = false;
                }));
            }
        }
        #endregion
        #endregion
    }
}
