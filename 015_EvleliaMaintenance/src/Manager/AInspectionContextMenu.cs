/*
 * Adds a maintenance entry to the device context menu that starts switch routine inspection on the
 * selected devices. The host finds it through the MEF export and calls the getters for name, icon,
 * order and applicability. The returned action makes the first device's area current, refuses
 * while an inspection step runs, and asks before clearing earlier step two or three results. It
 * then fills step one from the selection and selects the inspection tab in both the tab control
 * and the main page's tab data list. Finally it requests module activation and opens the
 * inspection view in a popup window.
 */
using Evlelia.Common.IFrame;
using Evlelia.Common.IFrame.Section.Docking;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.ServicesExport.Interface.NetworkConfiguration;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Common.ServicesExport;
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
    /// <summary>
    /// The MEF export is what makes the host list this entry; without it the class is never
    /// created.
    /// </summary>
    [Export(typeof(IDeviceManageContextMenu))]
    public class AInspectionContextMenu : IDeviceManageContextMenu
    {
        public string GetBusinessContentMenuName()
        {
            // The menu label and the tab header are the same string, which lets the handler find
            // the tab by its header text further down.
            return Evlelia.Common.Utils.Constants.SwitchDeviceRoutineInspectionTabItemName;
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
            // Position among the context menu entries; AbRebootCheckContextMenu also returns 8.
            return 8;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            DeviceContextMenuAction action = new DeviceContextMenuAction(
                (devs =>
                 {
                     // The same tag identifies the popup window and the module in the activation
                     // message.
                     object maIdentifyTags = Util.Helper.MaintenanceIdentifyTag;
                     string maTabItemName = Evlelia.Common.Utils.Constants.SwitchDeviceRoutineInspectionTabItemName;

                     INotifyService notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
                     IShareDataService isdService = ServiceLocator.Current.GetInstance<IShareDataService>();
                     IAreaLayoutService areaLayoutService = ServiceLocator.Current.GetInstance<IAreaLayoutService>();
                     IDockingStateService idsService = ServiceLocator.Current.GetInstance<IDockingStateService>();
                     UserRecordService userRecordService = ServiceLocator.Current.GetInstance<UserRecordService>();
                     SwitchRoutineInspectionViewModel srv = ServiceLocator.Current.GetInstance<SwitchRoutineInspectionViewModel>();
                     MaintenanceMainPageViewModel mm = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

                     // Only the first device decides the area, so the selection must hold at least
                     // one device.
                     if (!devs[0].IsChildOfCurArea())
                     {
                         // Sending the message returns nothing, so the second check below is what
                         // tells whether the area switch took effect.
                         Messenger.Default.Send<RequestSwitchAreaMessage>(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));

                         if (!devs[0].IsChildOfCurArea())
                         {
                             return;      /// 点打开设备时，如果问题分类树上的节点父区域不等于当前区域并且进行区域切换失败，就跳出方法，不打开连接设备界面
                         }
                     }

                     /// 如果有步骤正在执行，则不开启新的巡检
                     if (srv.GetRoutineInspectionEnabled())
                     {
                         // A running inspection is left untouched, and the user is told to pick a
                         // template later.
                         notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(Evlelia.Common.Utils.Constants.MessageRoutineInspection.MaintenanceRoutineInspectionSelectTplFileLater), "通知");
                         return;
                     }

                     bool isContinue = false;

                     // Concatenating both summaries tests them at once. Null plus null gives an
                     // empty string, so there is no prompt when neither step has results.
                     if (!string.IsNullOrWhiteSpace(srv.StepTwoSummary + srv.StepThreeSummary))
                     {
                         isContinue = notifyService.ShowConfirm(string.Format(LocalMessageManager.Instance.GetMessage(Evlelia.Common.Utils.Constants.MessageRoutineInspection.MaintenanceRoutineInspectionOperationCleanEarlierResult), Environment.NewLine), "请确认");
                         if (!isContinue)
                         {
                             return;
                         }

                     }

                     // Runs only after the running check and the optional confirmation, so a
                     // declined prompt keeps the earlier results.
                     srv.CleanEarlierResults();

                     /// 得到已选中设备列表的选择树
                     ObservableCollection<DevSelectTreeDev> checkedDevs = srv.CheckedDeviceListConvertToObservableCollection(devs);
                     /// 遍历已选中的设备列表字符串
                     srv.SetCheckedDevChildrenCompositeNames(checkedDevs);

                     // Marks step one as done. The summary is the "already checked" text, then the
                     // device count, then the device word (for example with 3 devices), and the
                     // tooltip lists the composite names built just above.
                     srv.StepOneEnabled = true;
                     srv.ShallExpandStepOne = true;
                     srv.StepOneResult = StepResultEnum.Success;
                     srv.StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + srv.CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
                     srv.StepOneSummaryToolTip = srv.CheckedDevChildrenCompositeNames;
                     srv.IsNextStepEnabled = true;

                     // The two loops keep the visible tab and the tab data list in step. Each loop
                     // stops at the first name match and does nothing if no name matches.
                     TabControl tc = mm.MainTableControl.NBTableControl;

                     foreach (var item in tc.Items)
                     {
                         var ti = item as TabItem;
                         if (ti != null)
                         {
                             if (ti.Header.ToString() == maTabItemName)
                             {
                                 ti.IsSelected = true;
                                 break;
                             }
                         }
                     }

                     foreach (var item in mm.TabItemDataList)
                     {
                         if (item.TabItemName == maTabItemName)
                         {
                             item.IsSelected = true;
                             break;
                         }
                     }

                     // Asks the host to activate the module identified by the maintenance tag.
                     Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Util.Helper.MaintenanceIdentifyTag));

                     SwitchRoutineInspectionView srcv = new SwitchRoutineInspectionView();
                     // Each call creates a fresh view. Its window carries the tab name as its
                     // title and the maintenance tag as its Tag.
                     notifyService.ShowPopup(new Window { Title = maTabItemName, Tag = maIdentifyTags, Content = srcv });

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
            // The action receives the whole selection, so several devices can be inspected in one
            // run.
            return true;
        }

        public bool GetBusinessIsTriggerByDoubleClick()
        {
            return false;
        }

        public string GetBusinessGroupName()
        {
            // This group and the flags below limit the entry to general devices, excluding VCFC,
            // new-network and CAS devices.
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
