/*
 * Adds a technical-announcement check entry to the device context menu, exported through MEF as an
 * IDeviceManageContextMenu. It applies to general, NewNet and CAS devices but not VCFC.
 * GetBusinessContentMenuEventHandle builds the action, which makes the first device's area current
 * and refuses to navigate while TechnologyAnnouncementViewModel reports it cannot close. Otherwise
 * it reinitializes that view model, clears its temporary flags and loads the chosen devices as
 * step one. It then selects the matching tab in the TabControl and the view model's tab list and
 * requests activation of the maintenance module.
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
    public class TechAnnoCheckContextMenu : IDeviceManageContextMenu
    {
        public string GetBusinessContentMenuName()
        {
            return Constants.TechAnnounce;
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
            // Sibling menus use 4, 5 and 7.
            return 3;
        }

        /// <summary>
        /// The field is static and shared; every call to GetBusinessContentMenuEventHandle stores
        /// and returns a new lambda.
        /// </summary>
        private static DeviceContextMenuAction _contentMenuEventHandle;
        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            _contentMenuEventHandle = (devs) =>
            {
                IShareDataService idts = ServiceLocator.Current.GetInstance<IShareDataService>();
                INotifyService ins = ServiceLocator.Current.GetInstance<INotifyService>();
                TechnologyAnnouncementViewModel tavm = ServiceLocator.Current.GetInstance<TechnologyAnnouncementViewModel>();
                MaintenanceMainPageViewModel mmpvm = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();

                // devs[0] alone decides the area, so at least one device is required. The test is
                // repeated after the switch request is sent, and the action stops if the area
                // still does not contain the device.
                if (!devs[0].IsChildOfCurArea())
                {
                    Messenger.Default.Send<RequestSwitchAreaMessage>(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));
                    if (!devs[0].IsChildOfCurArea())
                        return;
                }

                // A false close status blocks navigation with an info message, and the view model
                // is left untouched.
                if (tavm.GetCanCloseApplicationStatus() == false)
                {
                    ins.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_techAnnoCheck_joIsDoing_ForbidenNavigate"), "通知");
                    return;
                }

                // The view model is reinitialized and its temporary-device and temporary-CAS flags
                // are cleared before the chosen devices are converted and stored.
                tavm.InitDataForNavigateFromDeviceManagement();
                tavm.isTempDevice = false;
                tavm.isTempCas = false;
                ObservableCollection<DevSelectTreeDev> ovbcDevsTree = tavm.CheckedDeviceListConvertToObservableCollection(devs);
                tavm.SetCheckedDevChildrenCompositeNames(ovbcDevsTree);

                // Enables and expands step one and allows moving on to the next step.
                tavm.StepOneEnabled = true;
                tavm.ShallExpandStepOne = true;
                tavm.IsNextStepEnabled = true;

                // The tab whose header text equals Constants.TechAnnounce is selected; non-TabItem
                // entries are skipped, and only the first match counts.
                TabControl tc = mmpvm.MainTableControl.NBTableControl;
                foreach (object o in tc.Items)
                {
                    TabItem v = o as TabItem;
                    if (v != null && v.Header.ToString() == Constants.TechAnnounce)
                    {
                        v.IsSelected = true;
                        break;
                    }
                }
                // The view model's tab list is updated to match the TabControl selection.
                foreach (TabItemList item in mmpvm.TabItemDataList)
                {
                    if (item.TabItemName == Constants.TechAnnounce)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }

                // Activation is requested once the view model and tabs are prepared.
                Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));
            };
            return _contentMenuEventHandle;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.TechAnno;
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

        /// <summary>
        /// This entry reports true for NewNet and, below, for CAS, besides general devices.
        /// </summary>
        public bool GetBusinessApplyToIsNewNet()
        {
            return true;
        }

        public bool GetBusinessApplyToIsVCFC()
        {
            return false;
        }

        public bool GetBusinessApplyToIsCAS()
        {
            return true;
        }

        /// <summary>
        /// The static initializer needs ServiceLocator.Current set before the type is first
        /// initialized, or type initialization fails.
        /// </summary>
        private static IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();
    }
}
