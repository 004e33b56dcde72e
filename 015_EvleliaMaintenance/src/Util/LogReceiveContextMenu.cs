/*
 * Adds a multi-device Diagnose entry to the device context menu, exported through MEF as
 * IDeviceManageContextMenu, that opens the log-receive tab for the chosen devices. The getters
 * return fixed answers that the menu host reads to place and filter the entry. The work happens in
 * the shared static action returned by GetBusinessContentMenuEventHandle. That action resolves its
 * view models from the service locator and moves to the devices' area if needed. It then marks the
 * matching rows in LogReceiveViewModel, selects the tab in both the TabControl and the view-model
 * tab list, and asks for the maintenance module to be activated.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.IFrame;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.Util
{
    [Export(typeof(IDeviceManageContextMenu))]
    public class LogReceiveContextMenu : IDeviceManageContextMenu
    {
        public string GetBusinessContentMenuName()
        {
            return Constants.LogReceive;
        }

        public string GetBusinessContentMenuIconUrl()
        {
            // Builds a WPF pack URI to an image resource compiled into the Evlelia.Maintenance
            // assembly.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.Maintenance");
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            return 6;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            return handleDx;
        }

        /// <summary>
        /// Static, so one delegate instance serves every LogReceiveContextMenu. devs must hold at
        /// least one device, since First() throws on an empty sequence. The first device alone
        /// decides the area and the data context.
        /// </summary>
        static DeviceContextMenuAction handleDx = new DeviceContextMenuAction((devs) =>
        {
            INotifyService notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
            IShareDataService shareData = ServiceLocator.Current.GetInstance<IShareDataService>();
            INotifyService notifyServices = ServiceLocator.Current.GetInstance<INotifyService>();
            LogReceiveViewModel pbk = ServiceLocator.Current.GetInstance<LogReceiveViewModel>();
            MaintenanceMainPageViewModel hmv = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

            // If the first device isn't under the current area, a switch to its parent area is
            // requested and the area is checked again. When it still doesn't match, the action
            // ends without changing the view.
            if (!devs.First().IsChildOfCurArea())
            {
                Messenger.Default.Send(new Evlelia.Common.Model.Message.RequestSwitchAreaMessage(
                          devs.First().ParentAreaNode(),
                          "abc"
                         ));
                if (!devs.First().IsChildOfCurArea())
                {
                    return;
                }
            }

            // Loads the rows for the first device's parent node; only devices listed in those rows
            // can be matched below.
            pbk.SwitchDataContext(devs.First().ParentNode);

            // Clears earlier selections first, so only devices from this request end up selected.
            foreach (DataGridItemDeviceLogRecveive di in pbk.DeviceItems)
            {
                di.IsSelected = false;
            }

            // A row matches when both DeviceName and DeviceAddress are equal. SelectedDataGridItem
            // ends as the last match: for devs A then B, both matched, it points at B's row.
            foreach (Device dev in devs)
            {
                foreach (DataGridItemDeviceLogRecveive mdi in pbk.DeviceItems)
                {
                    if (mdi.TargetDevice.DeviceName == dev.DeviceName && mdi.TargetDevice.DeviceAddress == dev.DeviceAddress)
                    {
                        mdi.IsSelected = true;
                        pbk.SelectedDataGridItem = mdi;
                    }
                }
            }

            // Selection is set on both the TabControl and the view model's tab list, each matched
            // by the LogReceive constant, so the visible tab and the model's record agree.
            TabControl tabControl = hmv.MainTableControl.NBTableControl;
            foreach (var item in tabControl.Items)
            {
                if (item is TabItem)
                {
                    if (((TabItem)item).Header.ToString() == Constants.LogReceive)
                    {
                        ((TabItem)item).IsSelected = true;
                        break;
                    }
                }
            }

            foreach (var item in hmv.TabItemDataList)
            {
                if (item.TabItemName == Constants.LogReceive)
                {
                    item.IsSelected = true;
                    break;
                }
            }
            // Sent last, after the rows and the tab are set.
            Messenger.Default.Send(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));
        });

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.Diagnose;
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

        public bool GetBusinessApplyToIsVCFC()
        {
            return false;
        }

        public bool GetBusinessApplyToIsNewNet()
        {
            return false;
        }

        public bool GetBusinessApplyToIsCAS()
        {
            return false;
        }


    }
}
