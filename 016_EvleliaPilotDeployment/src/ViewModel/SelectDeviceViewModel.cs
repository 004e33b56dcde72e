/*
 * Lets the operator pick an existing device from a tree rooted at the shared data service's
 * current area node. InitParam must run before each showing: it rebuilds the single root, resets
 * the search, and preselects the device when one is passed in for editing. Typing into SearchText
 * filters the visibility of the tree. Selecting a tree node sets SelectedDevice, which enables
 * Confirm, and SelectedDevice remains readable after the dialog closes with true.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Windows.Shell;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Model.DevSelectTree;
using log4net;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Services.Inerfaces;

namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class SelectDeviceViewModel : ViewModelBase
    {
        #region Field

        private static Device _selectedDevice;
        private readonly IShareDataService _shareDataService;
        /// <summary>
        /// Together with _originalDevice, records whether InitParam received a device to edit.
        /// </summary>
        private bool _isNew = true;
        private Device _originalDevice;
        private string _title = string.Empty;
        private string _groupName = string.Empty;
        private bool _isInSearchMode;
        private string _searchText = string.Empty;
        /// <summary>
        /// Holds exactly one root after InitParam; the expand, collapse and preselect code
        /// addresses that root as index 0.
        /// </summary>
        private ObservableCollection<DevSelectTreeNode> _deviceTreeGlobals = new ObservableCollection<DevSelectTreeNode>();

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SelectDeviceViewModel));

        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;
        private RelayCommand _expandAllCommand;
        private RelayCommand _collapseAllCommand;
        private RelayCommand _confirmCommand;
        private RelayCommand _minimizeCommand;
        private RelayCommand _closeCommand;
        #endregion Field

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectDeviceViewModel"/> class.
        /// </summary>
        [ImportingConstructor]
        public SelectDeviceViewModel(IShareDataService shareDataService, INotifyService notifyService)
        {
            _shareDataService = shareDataService;
        }
        #endregion Constructor

        #region Data
        /// <summary>
        /// Clearing and re-adding the root gives each showing a fresh tree, and GroupName gets a
        /// new GUID every time. SelectedDevice is cleared here and otherwise changes only through
        /// SelectedItemChangedCommand. When a device is passed, the root is expanded and the device
        /// is handed to SetSelectedDevice.
        /// </summary>
        public void InitParam(Window window, string title = "", Device device = null)
        {
            DeviceTreeGlobals.Clear();
            SelectedDevice = null;
            ConfirmCommand.RaiseCanExecuteChanged();
            DeviceTreeGlobals.Add(new DevSelectTreeNode(_shareDataService.CurAreaNode));
            GroupName = Guid.NewGuid().ToString();
            // Goes through the setter. If the previous showing left a filter, visibility on the
            // new root is restored; if the text is already empty, the setter returns at once.
            SearchText = string.Empty;

            Win = window;
            Title = title;
            if (device == null)
            {
                _isNew = true;
            }
            else
            {
                _isNew = false;
                _originalDevice = device;
                DeviceTreeGlobals[0].IsExpanded = true;
                DeviceTreeGlobals[0].SetSelectedDevice(_originalDevice);
            }
        }

        public Window Win { get; private set; }

        public Device SelectedDevice { get; private set; }

        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }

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

        /// <summary>
        /// An equal value is ignored. Empty text restores each root's visibility recursively; any
        /// other text is passed to UpdateVisibility on each root.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText == value)
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged(() => SearchText);

                if (string.IsNullOrEmpty(_searchText))
                {
                    foreach (DevSelectTreeNode item in DeviceTreeGlobals)
                    {
                        item.SetRecurVisibility();
                    }
                }
                else
                {
                    foreach (DevSelectTreeNode item in DeviceTreeGlobals)
                    {
                        item.UpdateVisibility(_searchText);
                    }
                }
            }
        }

        public ObservableCollection<DevSelectTreeNode> DeviceTreeGlobals
        {
            get { return _deviceTreeGlobals; }
            internal set { Set("DeviceTreeGlobals", ref _deviceTreeGlobals, value); }
        } 
        #endregion Data

        #region Command

        /// <summary>
        /// Only DevSelectTreeDev nodes yield a device; any other node, or no node, clears
        /// SelectedDevice. Refreshing CanExecute then enables or disables Confirm to match.
        /// </summary>
        public RelayCommand<RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                return _selectedItemChangedCommand
                       ?? (_selectedItemChangedCommand = new RelayCommand<RoutedPropertyChangedEventArgs<object>>(p =>
                                                                                                                  {
                                                                                                                      var devTreeNodeDev = p.NewValue as DevSelectTreeDev;
                                                                                                                      SelectedDevice = devTreeNodeDev == null
                                                                                                                                           ? null
                                                                                                                                           : devTreeNodeDev.TargetDevice;
                                                                                                                      ConfirmCommand.RaiseCanExecuteChanged();
                                                                                                                  }));
            }
        }

        public RelayCommand ExpandAllCommand
        {
            get
            {
                // Acts on the first root only. Indexing DeviceTreeGlobals[0] throws
                // ArgumentOutOfRangeException if InitParam has not added the root; the same
                // applies to CollapseAllCommand.
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(() => DeviceTreeGlobals[0].ExpandChildren()));
            }
        }

        public RelayCommand CollapseAllCommand
        {
            get
            {
                return _collapseAllCommand ?? (_collapseAllCommand = new RelayCommand(() => DeviceTreeGlobals[0].CollapseChildren()));
            }
        }

        public RelayCommand ConfirmCommand
        {
            get
            {
                // Can execute only while a device is selected, so the dialog cannot return true
                // without one.
                return _confirmCommand
                       ?? (_confirmCommand =
                           new RelayCommand(() => CloseWindow(true), () => SelectedDevice != null));
            }
        }

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand
                       ?? (_minimizeCommand = new RelayCommand(() =>
                       {
                           if (Win != null)
                           {
                               SystemCommands.MinimizeWindow(Win);
                           }
                       }));
            }
        }

        public RelayCommand CloseCommand
        {
            get
            {
                // Unlike Confirm, this checks Win before closing with false.
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                                                                          {
                                                                              if (Win != null)
                                                                              {
                                                                                  CloseWindow(false);
                                                                              }
                                                                          }));
            }
        }
        #endregion Command


        #region Private
        /// <summary>
        /// Win must already be set. On a dialog window, setting DialogResult closes it and becomes
        /// the return value of ShowDialog.
        /// </summary>
        private void CloseWindow(bool value)
        {
            Win.DialogResult = value;
        }
        #endregion Private
    }
}
