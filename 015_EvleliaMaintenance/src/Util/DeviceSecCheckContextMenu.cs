/*
 * Adds a security-check entry to the device context menu, exported through MEF as an
 * IDeviceManageContextMenu. The getters describe the entry, and GetBusinessContentMenuEventHandle
 * builds the action run on the selected devices. The action makes the first device's area current,
 * then refuses to start while DeviceSecurityCheckViewModel reports a per-device check, a step
 * transition, a check, an export or a step-three run in progress. Otherwise it loads the devices
 * as step one and resets steps two and three to not started. It then selects the security-check
 * tab in both the TabControl and the view model's tab list and requests activation of the
 * maintenance module.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Evlelia.Common.IFrame;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Message;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Extensions;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DevSelectTree;
using Evlelia.Common.Utils;
using Evlelia.Maintenance;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Maintenance.Util
{
    [Export(typeof(IDeviceManageContextMenu))]
    public class DeviceSecCheckContextMenu : IDeviceManageContextMenu
    {
        public string GetBusinessContentMenuName()
        {
            return Constants.SecCheck;
        }

        public string GetBusinessContentMenuIconUrl()
        {
            // Same image resource as the other maintenance menus, addressed by pack URI inside the
            // Evlelia.Maintenance assembly.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.Maintenance");
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            // Sibling menus use 3, 5 and 7.
            return 4;
        }

        /// <summary>
        /// The field is static and shared by all instances; each call to
        /// GetBusinessContentMenuEventHandle replaces it with a new lambda and returns it.
        /// </summary>
        private static DeviceContextMenuAction _contentMenuEventHandle;
        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            _contentMenuEventHandle = (devs) =>
            {
                IShareDataService idts = ServiceLocator.Current.GetInstance<IShareDataService>();
                INotifyService ins = ServiceLocator.Current.GetInstance<INotifyService>();
                DeviceSecurityCheckViewModel dscvm = ServiceLocator.Current.GetInstance<DeviceSecurityCheckViewModel>();
                MaintenanceMainPageViewModel mmpvm = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

                // Only devs[0] decides the area, so at least one device is required. After the
                // switch request is sent, the test is repeated, and the action ends if the area
                // still does not contain the device.
                if (!devs[0].IsChildOfCurArea())
                {
                    Messenger.Default.Send<RequestSwitchAreaMessage>(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));
                    if (!devs[0].IsChildOfCurArea())
                        return;
                }

                // This guard runs only when CheckedDevices is non-null and non-empty. Any entry in
                // SecurityCheckDeviceList with SecurityCheckState 0 stops the action with the
                // "checking" message.
                if (dscvm.CheckedDevices != null)
                {
                    if (dscvm.CheckedDevices.Count > 0)
                    {
                        foreach (SecurityCheck v in dscvm.SecurityCheckDeviceList)
                        {
                            if (v.SecurityCheckState == 0)
                            {
                                string strMsg = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                                // Only the text after the first comma is shown. For example,
                                // "E1,busy" shows "busy"; with no comma, IndexOf returns -1, the
                                // start index becomes 0, and the whole string is shown.
                                ins.ShowInfo(strMsg.Substring(strMsg.IndexOf(",") + 1), "通知");
                                return;
                            }
                        }
                    }
                }

                // These view-model-wide flags give the same message as the per-device guard, even
                // when no devices are checked.
                if (dscvm.isNextStep || dscvm.isChecking || dscvm.isExporting)
                {
                    string strMsg2 = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                    ins.ShowInfo(strMsg2.Substring(strMsg2.IndexOf(",") + 1), "通知");
                    return;
                }

                // A step-three run gets its own export-report message, shortened the same way at
                // the first comma.
                if (dscvm.StepThreeState == StepThreeStateEnum.Running)
                {
                    string strMsg3 = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                    ins.ShowInfo(strMsg3.Substring(strMsg3.IndexOf(",") + 1), "通知");
                    return;
                }

                ObservableCollection<DevSelectTreeDev> ovbcDevsTree = dscvm.CheckedDeviceListConvertToObservableCollection(devs);
                dscvm.SetCheckedDevChildrenCompositeNames(ovbcDevsTree);

                // Empty composite names end the action before any step state is reset, so the
                // current steps stay as they were.
                if (dscvm.CheckedDevChildrenCompositeNames == "")
                    return;

                // This resets the wizard to step one. Step one takes the composite names and their
                // tooltip and is expanded. Steps two and three are disabled, collapsed, cleared
                // and set to NoStart, and the source switches to real-time information instead of
                // an existing file.
                dscvm.NewTempDeviceCompositeName = "";
                dscvm.StepOneSuccessString = dscvm.CheckedDevChildrenCompositeNames;
                dscvm.StepOneSuccessStringToolTip = dscvm.CheckedDevChildrenCompositeNamesTooltip;
                dscvm.StepTwoEnabled = false;
                dscvm.StepOneEnabled = true;
                dscvm.IsNextStepEnabled = true;
                dscvm.ShallExpandStepOne = true;
                dscvm.ShallExpandStepTwo = false;
                dscvm.ShallExpandStepThree = false;
                dscvm.StepThreeEnabled = false;
                dscvm.StepTwoSuccessString = "";
                dscvm.StepThreeSuccessString = "";
                dscvm.StepTwoState = StepTwoStateEnum.NoStart;
                dscvm.StepThreeState = StepThreeStateEnum.NoStart;
                dscvm.IsRealTimeSecurityInfoV = true;
                dscvm.IsSelectedExistedSecurityInfoV = false;
                dscvm.isTempSecurityFile = false;

                // The tab whose header text equals Constants.SecCheck is selected; non-TabItem
                // entries are skipped, and the search stops at the first match.
                TabControl tc = mmpvm.MainTableControl.NBTableControl;
                foreach (object o in tc.Items)
                {
                    TabItem v = o as TabItem;
                    if (v != null && v.Header.ToString() == Constants.SecCheck)
                    {
                        v.IsSelected = true;
                        break;
                    }
                }
                // The view model's tab list is kept in step with the TabControl selection.
                foreach (TabItemList item in mmpvm.TabItemDataList)
                {
                    if (item.TabItemName == Constants.SecCheck)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }

                // This flag is cleared after the tabs are selected and before the activation
                // message is sent.
                dscvm.isTempDevice = false;

                Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));
            };
            return _contentMenuEventHandle;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.SecCheck;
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

        /// <summary>
        /// The static initializer needs ServiceLocator.Current configured before the type is first
        /// initialized; otherwise type initialization fails.
        /// </summary>
        private static IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();
    }
}
