/*
 * Adds a diagnostic-analysis entry to the device context menu, exported through MEF as an
 * IDeviceManageContextMenu. The getters describe the entry: its label, icon, order, group, and
 * which device kinds it applies to. GetBusinessContentMenuEventHandle builds the action that runs
 * on the chosen devices. That action makes the first device's area current, refuses to run while a
 * diagnosis is in progress, and asks before discarding earlier step results. It then loads the
 * devices into DeviceDiagnosticAnalysisViewModel as step one. Finally it selects the matching tab
 * in both the TabControl and the view model's tab list and requests activation of the maintenance
 * module.
 */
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
    public class DeviceDiagAnalysisContextMenu : IDeviceManageContextMenu
    {
        public string GetBusinessContentMenuName()
        {
            return Constants.DiagAnalysis;
        }

        public string GetBusinessContentMenuIconUrl()
        {
            // The pack URI names an image resource compiled into the Evlelia.Maintenance assembly,
            // which is the value substituted for the {0} placeholder.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.Maintenance");
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        /// <summary>
        /// The sibling menus in this folder return 3, 4 and 7.
        /// </summary>
        public int GetBusinessContextMenuOrder()
        {
            return 5;
        }

        /// <summary>
        /// The field is static, so every instance shares it; each call to
        /// GetBusinessContentMenuEventHandle overwrites it with a new lambda and returns that
        /// lambda.
        /// </summary>
        private static DeviceContextMenuAction _contentMenuEventHandle;
        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            _contentMenuEventHandle = (devs) =>
            {
                // Services and view models are resolved each time the action runs, so it works on
                // whatever instances the locator supplies at click time.
                INotifyService ins = ServiceLocator.Current.GetInstance<INotifyService>();
                IShareDataService idts = ServiceLocator.Current.GetInstance<IShareDataService>();
                DeviceDiagnosticAnalysisViewModel ddavm = ServiceLocator.Current.GetInstance<DeviceDiagnosticAnalysisViewModel>();
                MaintenanceMainPageViewModel mmpvm = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

                // Only the first device decides the area, so devs must hold at least one element.
                // The switch request goes out on the default Messenger and the test is repeated
                // afterwards. If the area still does not contain the device, the action stops
                // before touching the view model.
                if (!devs[0].IsChildOfCurArea())
                {
                    Messenger.Default.Send<RequestSwitchAreaMessage>(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));
                    if (!devs[0].IsChildOfCurArea())
                        return;
                }

                // While a diagnosis is running, the user gets an info message and nothing is
                // reset.
                if (ddavm.GetDiagnosticStatus())
                {
                    ins.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_select_later"), "通知");
                    return;
                }

                bool bUserConfirm = false;
                // Concatenation treats null as empty, so the prompt appears only when either
                // summary holds visible text. For example, null + "  " is whitespace and skips the
                // prompt.
                if (!string.IsNullOrWhiteSpace(ddavm.StepTwoSummary + ddavm.StepThreeSummary))
                {
                    string strMsgFormat = LocalMessageManager.Instance.GetMessage("maintenance_diag_select_file_clean_earlier_result");
                    // The template's {0} placeholder receives a CRLF, which splits the
                    // confirmation text across lines.
                    string strMsg = string.Format(strMsgFormat, "\r\n");

                    bUserConfirm = ins.ShowConfirm(strMsg, "请确认");
                    if (bUserConfirm == false)
                        return;
                }

                // Earlier results are cleared before the composite names are computed, so the
                // empty-name exit below still leaves them cleared.
                ddavm.CleanEarlierResults();

                ObservableCollection<DevSelectTreeDev> ovbcDevsTree = ddavm.CheckedDeviceListConvertToObservableCollection(devs);
                ddavm.SetCheckedDevChildrenCompositeNames(ovbcDevsTree);
                // An empty composite-name string ends the action before step one is marked done or
                // any tab is switched.
                if (ddavm.CheckedDevChildrenCompositeNames == string.Empty)
                    return;

                ddavm.StepOneEnabled = true;
                ddavm.ShallExpandStepOne = true;
                ddavm.StepOneResult = StepResultEnum.Success;
                // The summary is a localized prefix, then the checked-device count, then a
                // localized suffix; for example, three checked devices insert "3" between the two
                // texts.
                ddavm.StepOneSummary = LocalMessageManager.Instance.GetMessage("maintenance_check_alreadyCheck") + ddavm.CheckedDevices.Count + LocalMessageManager.Instance.GetMessage("maintenance_check_device");
                ddavm.StepOneSummaryToolTip = ddavm.CheckedDevChildrenCompositeNames;
                ddavm.IsRealTimeDiagInfoV = true;
                ddavm.IsSelectedExistedDiagInfoV = false;
                ddavm.IsNextStepEnabled = true;

                // The tab is found by comparing each TabItem header's text with
                // Constants.DiagAnalysis. Non-TabItem entries are skipped, and only the first
                // match is selected.
                TabControl tc = mmpvm.MainTableControl.NBTableControl;
                foreach (object o in tc.Items)
                {
                    TabItem v = o as TabItem;
                    if (v != null && v.Header.ToString() == Constants.DiagAnalysis)
                    {
                        v.IsSelected = true;
                        break;
                    }
                }
                // The view model's own tab list is updated too, so its selection agrees with the
                // TabControl.
                foreach (TabItemList item in mmpvm.TabItemDataList)
                {
                    if (item.TabItemName == Constants.DiagAnalysis)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }

                // Activation is requested last, once the view model and both tab selections are
                // prepared.
                Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));
            };
            return _contentMenuEventHandle;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.Diagnostic;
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

        /// <summary>
        /// The static initializer resolves the service when the type is first initialized, so
        /// ServiceLocator.Current must already be configured by then or type initialization fails.
        /// </summary>
        private static IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();
    }
}
