/*
 * Adds a device-management context menu entry that opens the chip loss analysis tool for the
 * selected devices. The handler switches to the first device's area when needed, and shows a
 * notice instead while the tool's view model reports it cannot close. It then resets that view
 * model, loads the devices into step one with the next step enabled, selects the matching tab and
 * activates the module. Last, it shows ChipAnalysisToolView as a popup bound to the same view
 * model. Its metadata gives order 15 and a name from Constants.ChipLossAnalysis, and it applies to
 * general devices rather than CAS ones.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.Util
{
    /// <summary>
    /// The MEF export lets the host find this class among its IDeviceManageContextMenu parts.
    /// </summary>
    [Export(typeof(IDeviceManageContextMenu))]
    internal class ChipAnalysisContextMenu : IDeviceManageContextMenu
    {
        /// <summary>
        /// Shared handler for the selected devices; devs needs at least one device, since only
        /// devs[0] decides the area.
        /// </summary>
        private static DeviceContextMenuAction _deviceContextMenuAction = (devs) =>
        {
            var shareDataService = ServiceLocator.Current.GetInstance<IShareDataService>();
            var notifyService = ServiceLocator.Current.GetInstance<INotifyService>();

            var viewModel = ServiceLocator.Current.GetInstance<ChipAnalysisToolViewModel>();
            var mainViewModel = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

            // Messenger.Default.Send is synchronous, so the second check sees whether the area
            // switch took place and stops if it did not.
            if (!devs[0].IsChildOfCurArea())
            {
                //要切换区域
                Messenger.Default.Send(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));
                if (!devs[0].IsChildOfCurArea())
                {
                    return;
                }
            }
            //检测芯片丢包窗体能否关闭
            if (!viewModel.GetCanCloseApplicationStatus())
            {
                notifyService.ShowInfo("芯片丢包分析正在忙，请稍后再试", "通知", null);
                return;
            }

            // This reset runs before the new devices are loaded into the view model.
            viewModel.InitDataForNavigateFromDeviceManagement();
            viewModel.isTempDevice = false;
            ObservableCollection<DevSelectTreeDev> devDataObser = viewModel.CheckedDeviceListConvertToObservableCollection(devs);
            viewModel.SetCheckedDevChildrenCompositeNames(devDataObser);
            viewModel.UpdateStepOneResult();
            viewModel.StepOneEnabled = true;
            viewModel.ShallExpandStepOne = true;
            // Unlike the CAS entries, the next step is enabled straight away.
            viewModel.IsNextStepEnabled = true;
            var tc = mainViewModel.MainTableControl.NBTableControl;
            foreach (var aa in tc.Items)
            {
                var item = aa as TabItem;
                if (item != null && item.Header.ToString() == Constants.ChipLossAnalysis)
                {
                    item.IsSelected = true;
                    break;
                }
            }
            foreach (var item in mainViewModel.TabItemDataList)
            {
                if (item.TabItemName == Constants.ChipLossAnalysis)
                {
                    item.IsSelected = true;
                    break;
                }
            }

            Messenger.Default.Send(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));
            //在‘设备替换/芯片丢包分析’界面弹出窗体‘芯片丢包分析工具’
            ChipAnalysisToolView f = new ChipAnalysisToolView();
            f.DataContext = viewModel;
            notifyService.ShowPopup(f);
        };

        public string GetBusinessContentMenuName()
        {
            return Constants.ChipLossAnalysis;
        }

        public string GetBusinessContentMenuIconUrl()
        {
            return string.Format(@"pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.Maintenance");
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            return 15;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            return _deviceContextMenuAction;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.ChipLossAnalysis;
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
        /// Only the general flag returns true here, the reverse of the CAS entries.
        /// </summary>
        public bool GetBusinessApplyToIsGeneral()
        {
            return true;
        }

        public bool GetBusinessApplyToIsNewNet()
        {
#pragma warning disable 162
            return false;
#pragma warning restore 162
        }

        public bool GetBusinessApplyToIsVCFC()
        {
#pragma warning disable 162
            return false;
#pragma warning restore 162
        }
        public bool GetBusinessApplyToIsCAS()
        {
            return false;
        }
    }
}
