/*
 * Supplies the configuration-backup entry for the device-management context menu and is exported
 * through MEF as an IDeviceManageContextMenu. The host reads the caption, icon, order and
 * applicability flags from the getters. It then calls the delegate from
 * GetBusinessContentMenuEventHandle with the chosen devices. That delegate moves to the first
 * device's area if needed, loads the backup view model for the devices' parent node, marks the
 * matching grid rows as selected and asks the shell to activate the pilot deployment module.
 */
using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Model.Extensions;

namespace Evlelia.PilotDeployment.Util
{
    //全部配置备份
    [Export(typeof(IDeviceManageContextMenu))]

    public class BackupConfigContextMenu : IDeviceManageContextMenu
    {
        /// <summary>
        /// Resolved once during type initialisation, so ServiceLocator.Current must be configured
        /// before this class is first touched.
        /// </summary>
        private static readonly IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();
        private static IPilotDeploymentBusinessService _pilotDeploymentBusinessService;
        //业务菜单
        private static DeviceContextMenuAction BackupConfigContextmenu;

        #region IDeviceManageContextMenu 接口
        public string GetBusinessContentMenuName()
        {
            return "配置备份";
        }

        public string GetBusinessContentMenuIconUrl()
        {
            // Builds a pack URI from the executing assembly's simple name, which is the part of
            // FullName before the first comma.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png",
                System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(',')[0]);
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            // The version-upgrade entry uses 10, so this entry's value is one lower.
            return 9;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            // The delegate is built lazily on the first call and then reused, but the services
            // inside it are still resolved on every invocation.
            if (BackupConfigContextmenu == null)
            {
                BackupConfigContextmenu = (devs =>
                {
                   
                    var pilotDeploymentBusinessService = ServiceLocator.Current.GetInstance<IPilotDeploymentBusinessService>();
                    var notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
                    var shareDataService = ServiceLocator.Current.GetInstance<IShareDataService>();
                    var bc = ServiceLocator.Current.GetInstance<CfgBackupUploadViewModel>();
                    var mainPageVm = ServiceLocator.Current.GetInstance<PilotDeploymentMainPageViewModel>();

                    var runDevice = pilotDeploymentBusinessService.GetRunDeviceID();

                    // Only devs[0] is checked, so the selection must hold at least one device, and
                    // all devices are treated as sharing its area.
                    if (!ModelExtensions.IsChildOfCurArea(devs[0]))
                    {
                        var reqSwitchAreaMsg = new RequestSwitchAreaMessage(ModelExtensions.ParentAreaNode(devs[0]), "abc");
                        // Messenger.Default.Send delivers synchronously, so the recipient must
                        // have switched the area before the check below runs; if it still has not,
                        // the handler returns without opening the module.
                        Messenger.Default.Send(reqSwitchAreaMsg);
                        if (!ModelExtensions.IsChildOfCurArea(devs[0]))
                        {
                            return;
                        }
                    }

                    // Records the first device's parent node with the business service before the
                    // view model is switched to it.
                    pilotDeploymentBusinessService.GetNode().Add(devs.First().ParentNode);
                    // Loads the backup view model's DeviceItems for that parent node, and the
                    // selection loops below work on that list.
                    bc.SwitchDataContext(devs.First().ParentNode);
                    // Passes "0" to the main page view model, where the version-upgrade entry
                    // passes "1".
                    mainPageVm.getSelectItem("0");
                    // Clears every row first, so that only the devices in this request end up
                    // selected.
                    foreach (DataGridItemDeviceBackupUpload i in bc.DeviceItems)
                    {
                        i.IsSelected = false;
                    }
                    // Rows match on both name and address, and each match overwrites
                    // SelectedDataGridItem; with matching rows at positions 2 and 5, for example,
                    // it ends on row 5.
                    foreach (DataGridItemDeviceBackupUpload b in bc.DeviceItems)
                    {
                        foreach (Device d in devs)
                        {
                            if (b.TargetDevice.DeviceName == d.DeviceName && b.TargetDevice.DeviceAddress == d.DeviceAddress)
                            {
                                b.IsSelected = true;
                                bc.SelectedDataGridItem = b;
                            }
                        }
                    }
                    // Sent last, once the rows are prepared, so the module comes forward already
                    // showing the selection.
                    Messenger.Default.Send(new ModuleActivateRequestMessage(
                                                   Helper.PilotDeploymentIdentifyTag));
                });

            }

            return BackupConfigContextmenu;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            // The BatchManage type and the multi-device flag below let the action receive several
            // devices at once, and the selection loop handles all of them.
            return DeviceContextMenuType.BatchManage;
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
            return "PilotDeployment";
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

        #endregion
    }
}
