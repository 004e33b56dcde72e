/*
 * Adds a device-management context menu entry that opens the CAS configuration check page for the
 * selected devices. The handler makes sure the first selected device is in the current area. It
 * asks the configuration view model whether a run may start and loads the devices into step one.
 * It then selects the matching tab in both the tab control and the view model's tab list, and
 * activates the maintenance module. The other members return fixed menu metadata: name, icon,
 * order 13, menu type, multi-device use and CAS devices only.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Maintenance.Model;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.Message;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.Util
{
    /// <summary>
    /// The MEF export lets the host find this class among its IDeviceManageContextMenu parts.
    /// </summary>
    [Export(typeof(IDeviceManageContextMenu))]
    public class CASAutoConfigureCheckContextMenu : IDeviceManageContextMenu
    {
        /// <summary>
        /// Shared handler for the selected devices; devs needs at least one device, since only
        /// devs[0] decides the area.
        /// </summary>
        private static DeviceContextMenuAction _deviceContextMenuAction = (devs) =>
        {
            var shareDataService = ServiceLocator.Current.GetInstance<IShareDataService>();
            var notifyService = ServiceLocator.Current.GetInstance<INotifyService>();

            var viewModel=ServiceLocator.Current.GetInstance<CASAutomaticConfigurationQueryViewModel>();
            var mainViewModel = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

            // Messenger.Default.Send delivers to registered recipients synchronously, so the area
            // is checked again right after the request, and the handler stops if the switch did
            // not happen.
            if (!devs[0].IsChildOfCurArea())
            {
                //要切换区域
                Messenger.Default.Send(
                    new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));
                if (!devs[0].IsChildOfCurArea())
                {
                    return;
                }
            }

            // Stops without changing anything when the view model reports that a configuration
            // check cannot start.
            var canRun = viewModel.GetAutoConfigureStatus();
            if (!canRun)
            {
                return;
            }
            // Earlier results are cleared before the new selection is converted, so step one holds
            // only these devices.
            viewModel.isTempDevice = false;
            viewModel.CleanEarlierResults();
            ObservableCollection<DevSelectTreeDev> devdataobser = viewModel.CheckedDeviceListConvertToObservableCollection(devs);
            viewModel.SetCheckedDevChildrenCompositeNames(devdataobser);
            viewModel.UpdateStepOneResult();
            viewModel.StepOneEnabled = true;
            viewModel.ShallExpandStepOne = true;
            var tc = mainViewModel.MainTableControl.NBTableControl;

            // The tab is found by its header text. Both the control's TabItem and the matching
            // TabItemDataList entry are selected, so the view and the view model agree.
            foreach (var aa in tc.Items)
            {
                var item = aa as TabItem;
                if (item != null && item.Header.ToString() == Constants.CASConfigureCheck)
                {
                    item.IsSelected = true;
                    break;
                }
            }
            foreach (var item in mainViewModel.TabItemDataList)
            {
                if (item.TabItemName == Constants.CASConfigureCheck)
                {
                    item.IsSelected = true;
                    break;
                }
            }
            Messenger.Default.Send(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));
        };

        public string GetBusinessContentMenuName()
        {
            return "CAS配置查询";
        }

        public string GetBusinessContentMenuIconUrl()
        {
            return
                string.Format(@"pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png",
                    "Evlelia.Maintenance");
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            // Position among the context menu entries; the inspection entry uses 12 and the chip
            // analysis entry 15.
            return 13;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            return _deviceContextMenuAction;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.CASConfigureCheck;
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

        /// <summary>
        /// Of the four ApplyTo flags, only the CAS one returns true.
        /// </summary>
        public bool GetBusinessApplyToIsGeneral()
        {
            return false;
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
            return true;
        }
    }

}
