/*
 * Adds an abnormal reboot check entry to the device context menu. Against
 * SwitchAbnormalRebootCheckViewModel it runs the same setup as the routine inspection entry:
 * switch to the first device's area if needed, refuse while a check runs, confirm before clearing
 * earlier step results, then mark step one done from the selection. Unlike that entry, it stops
 * when the selection yields no composite child names. It also selects the shared device analysis
 * tab rather than a tab named after itself, and shows the view through ShowPopupEx with the view
 * model as its data context.
 */
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Evlelia.Common.Model.Extensions;

namespace Evlelia.Maintenance.Manager
{
    [Export(typeof(IDeviceManageContextMenu))]
    public class AbRebootCheckContextMenu : IDeviceManageContextMenu
    {
        /// <summary>
        /// Resolved in the static initializer when the class is first used, so the service locator
        /// must already be set up by then.
        /// </summary>
        private static Evlelia.Common.ServicesExport.Interface.IUserRecordService iur = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Evlelia.Common.ServicesExport.Interface.IUserRecordService>();

        public string GetBusinessContentMenuName()
        {
            // A fixed label; unlike the routine inspection entry, it does not come from a shared
            // constant.
            return "异常重启检查";
        }

        public string GetBusinessContentMenuIconUrl()
        {
            string iconUrl = string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.Maintenance");
            return iconUrl;
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            // The same order value as AInspectionContextMenu.
            return 8;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            DeviceContextMenuAction action = new DeviceContextMenuAction(
                (devs =>
                 {
                     INotifyService notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
                     IShareDataService isdService = ServiceLocator.Current.GetInstance<IShareDataService>();
                     SwitchAbnormalRebootCheckViewModel sarv = ServiceLocator.Current.GetInstance<SwitchAbnormalRebootCheckViewModel>();
                     MaintenanceMainPageViewModel mm = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

                     // As in the routine inspection entry, only the first device's area is
                     // checked, and at least one device is assumed.
                     if (!devs[0].IsChildOfCurArea())
                     {
                         Messenger.Default.Send<RequestSwitchAreaMessage>(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));

                         // This second check shows whether the switch request took effect; if it
                         // did not, the view is not opened.
                         if (!devs[0].IsChildOfCurArea())
                         {
                             return;      /// 点打开设备时，如果问题分类树上的节点父区域不等于当前区域并且进行区域切换失败，就跳出方法，不打开连接设备界面
                         }
                     }

                     /// 如果有步骤正在执行，则不开启新的异常重启检查
                     if (sarv.GetRebootStatus())
                     {
                         // GetRebootStatus returning true means a step is running; the user gets a
                         // notice and nothing else changes.
                         notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_reboot_select_file_later"), "通知");
                         return;
                     }

                     bool isContinue = false;

                     // Null plus null concatenates to an empty string, so the prompt appears only
                     // when step two or three has text.
                     if (!string.IsNullOrWhiteSpace(sarv.StepTwoSummary + sarv.StepThreeSummary))
                     {
                         isContinue = notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_reboot_operation_clean_earlier_result"), Environment.NewLine), "请确认");
                         if (!isContinue)
                         {
                             return;
                         }
         
                     }

                     // Reached only after any confirmation, so a declined prompt keeps the old
                     // results.
                     sarv.CleanEarlierResults();

                     /// 得到已选中设备列表的选择树
                     ObservableCollection<DevSelectTreeDev> checkedDevs = sarv.CheckedDeviceListConvertToObservableCollection(devs);
                     /// 遍历已选中的设备列表字符串
                     sarv.SetCheckedDevChildrenCompositeNames(checkedDevs);

                     // If the selection produces no composite child names, there is nothing to
                     // check: step one stays unset and no view opens. The earlier results have
                     // already been cleared at this point.
                     if (sarv.CheckedDevChildrenCompositeNames == string.Empty)
                     {
                         return;
                     }

                     sarv.StepOneEnabled = true;
                     sarv.ShallExpandStepOne = true;
                     sarv.StepOneResult = StepResultEnum.Success;
                     // The summary is the "already checked" text, then the device count, then the
                     // device word; the tooltip shows the composite names.
                     sarv.StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + sarv.CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
                     sarv.StepOneSummaryToolTip = sarv.CheckedDevChildrenCompositeNames;
                     sarv.IsNextStepEnabled = true;

                     TabControl tc = mm.MainTableControl.NBTableControl;

                     foreach (var item in tc.Items)
                     {
                         var ti = item as TabItem;
                         if (ti != null)
                         {
                             // The tab matched here is the device analysis tab from Common's
                             // constants, not this menu's label.
                             if (ti.Header.ToString() == Evlelia.Common.Utils.Constants.SwitchDeviceAnalysis)
                             {
                                 ti.IsSelected = true;
                                 break;
                             }
                         }
                     }

                     // Keeps the main page's tab data in step with the selected TabItem, stopping
                     // at the first match.
                     foreach (var item in mm.TabItemDataList)
                     {
                         if (item.TabItemName == Evlelia.Common.Utils.Constants.SwitchDeviceAnalysis)
                         {
                             item.IsSelected = true;
                             break;
                         }
                     }

                     Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Util.Helper.MaintenanceIdentifyTag));

                     SwitchAbnormalRebootCheckView sarcv = new SwitchAbnormalRebootCheckView();
                     // DataContext is set explicitly, so the view shows the same view model
                     // instance the steps above filled in.
                     sarcv.DataContext = sarv;
                     // ShowPopupEx takes the view itself, with no window title or tag, unlike the
                     // routine inspection entry.
                     notifyService.ShowPopupEx(sarcv);
                 }));
            return action;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.DeviceGeneral;
        }

        /// <summary>
        /// 切换区域,标记菜单动作是否应用多台设备
        /// </summary>
        /// <returns></returns>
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
            // This group and the flags below restrict the entry to general devices.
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
