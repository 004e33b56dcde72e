/*
 * Adds a log-download entry to the device context menu, exported through MEF as an
 * IDeviceManageContextMenu. The getters describe the entry, and GetBusinessContentMenuEventHandle
 * builds the action run on the chosen devices. The action switches to the first device's area if
 * needed and points LogDownloadViewModel at that device's parent node. It then clears every row's
 * selection and marks the rows matching the chosen devices. Finally it selects the log-download
 * tab in the TabControl and the view model's tab list and requests activation of the maintenance
 * module.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Evlelia.Common.IFrame;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Message;
using Evlelia.Maintenance.Model.DataGridItem;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Extensions;
using Evlelia.Maintenance.Model;
using Evlelia.Common.Utils;
using Evlelia.Maintenance;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Maintenance.Util
{
    [Export(typeof(IDeviceManageContextMenu))]
    public class LogDownloadContextMenu : IDeviceManageContextMenu
    {
        public string GetBusinessContentMenuName()
        {
            return Constants.LogDownload;
        }

        public string GetBusinessContentMenuIconUrl()
        {
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.Maintenance");
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            // Sibling menus use 3, 4 and 5.
            return 7;
        }

        /// <summary>
        /// The field is static and shared; each call replaces it with a new lambda and returns that
        /// lambda.
        /// </summary>
        private static DeviceContextMenuAction _contentMenuEventHandle;
        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            _contentMenuEventHandle = (devs) =>
            {
                INotifyService ins = ServiceLocator.Current.GetInstance<INotifyService>();
                IShareDataService idts = ServiceLocator.Current.GetInstance<IShareDataService>();
                ServiceLocator.Current.GetInstance<INotifyService>();

                LogDownloadViewModel ldvm = ServiceLocator.Current.GetInstance<LogDownloadViewModel>();
                MaintenanceMainPageViewModel mmpvm = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();
                // First() throws InvalidOperationException on an empty sequence, so at least one
                // device is required. The area test is repeated after the switch request, and the
                // action stops if it still fails.
                if (!devs.First().IsChildOfCurArea())
                {
                    Messenger.Default.Send<RequestSwitchAreaMessage>(new RequestSwitchAreaMessage(devs.First().ParentAreaNode(), "abc"));
                    if (!devs.First().IsChildOfCurArea())
                        return;
                }

                // The rows in DeviceItems come from the first device's parent node, so the
                // matching below finds only devices present there after the switch.
                ldvm.SwitchDataContext(devs.First().ParentNode);

                // Clearing every row first means the final selection reflects only the devices
                // passed to this invocation.
                foreach (DataGridItemDeviceLogDownload item in ldvm.DeviceItems)
                {
                    item.IsSelected = false;
                }

                foreach (Device dev in devs)
                {
                    foreach (DataGridItemDeviceLogDownload item in ldvm.DeviceItems)
                    {
                        // Rows match on both name and address. Every matching row is marked, but
                        // SelectedDataGridItem ends on the last match, taking devs in order and
                        // rows in order within each device. For example, if devices A then B both
                        // match, B's row becomes the selected item.
                        if (item.TargetDevice.DeviceName == dev.DeviceName && item.TargetDevice.DeviceAddress == dev.DeviceAddress)
                        {
                            item.IsSelected = true;
                            ldvm.SelectedDataGridItem = item;
                        }
                    }
                }

                // The tab whose header text equals Constants.LogDownload is selected; the search
                // stops at the first match.
                TabControl tc = mmpvm.MainTableControl.NBTableControl;
                foreach (object o in tc.Items)
                {
                    TabItem v = o as TabItem;
                    if (v != null && v.Header.ToString() == Constants.LogDownload)
                    {
                        v.IsSelected = true;
                        break;
                    }
                }
                // The view model's tab list gets the same selection as the TabControl.
                foreach (TabItemList item in mmpvm.TabItemDataList)
                {
                    if (item.TabItemName == Constants.LogDownload)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }

                // Activation is requested after the rows and tabs are set up.
                Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));
            };
            return _contentMenuEventHandle;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.LogDownload;
        }

        public bool GetBusinessIsApplyToMultipleDevices()
        {
            return true;
        }

        public bool GetBusinessIsTriggerByDoubleClick()
        {
            return false;
        }

        public string GetBusinessGroupName()
        {
            return "Maintenance";
        }

        public bool GetBusinessApplyToIsGeneral()
        {
            return true;
        }

        public bool GetBusinessApplyToIsNewNet()
        {
            return false;
        }

        public bool GetBusinessApplyToIsVCFC()
        {
            return false;
        }

        public bool GetBusinessApplyToIsCAS()
        {
            return false;
        }
    }
}
