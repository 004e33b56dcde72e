/*
 * Supplies the firmware version-upgrade entry for the device-management context menu and is
 * exported through MEF as an IDeviceManageContextMenu. The host reads the caption, icon, order and
 * applicability from the getters and invokes the delegate from GetBusinessContentMenuEventHandle.
 * The delegate flags an upload with the business service and moves to the device's area if needed.
 * It then loads the upgrade view model for the parent node, points its selected row at the first
 * device and activates the pilot deployment module.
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
    //全部版本升级
    [Export(typeof(IDeviceManageContextMenu))]

    public class VersionUploadContextMenu : IDeviceManageContextMenu
    {
        /// <summary>
        /// Resolved during type initialisation, so the service locator must be ready before this
        /// class is first used.
        /// </summary>
        private static readonly IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();
        //业务菜单
        private static DeviceContextMenuAction VersionUploadContextmenu;

        #region IDeviceManageContextMenu 接口
        public string GetBusinessContentMenuName()
        {
            return "版本升级";
        }

        public string GetBusinessContentMenuIconUrl()
        {
            // The pack URI is built from the assembly's simple name and points at the same image
            // as the backup entry.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png",
                System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(',')[0]);
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public int GetBusinessContextMenuOrder()
        {
            // One above the backup entry's 9.
            return 10;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            // Created once and kept in a static field shared by all instances; the services are
            // resolved again on each invocation.
            if (VersionUploadContextmenu == null)
            {
                VersionUploadContextmenu = (devs =>
                {
                    var pilotDeploymentBusinessService = ServiceLocator.Current.GetInstance<IPilotDeploymentBusinessService>();
                    var notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
                    var shareDataService = ServiceLocator.Current.GetInstance<IShareDataService>();
                    // Runs before the area check, so a true entry is added to the upload item list
                    // even when the handler returns early below.
                    pilotDeploymentBusinessService.GetUploadItem().Add(true);
                    var runDevice = pilotDeploymentBusinessService.GetRunDeviceID();

                    // Only devs[0] is used here, so at least one device must be present.
                    if (!ModelExtensions.IsChildOfCurArea(devs[0]))
                    {
                        var reqSwitchAreaMsg = new RequestSwitchAreaMessage(ModelExtensions.ParentAreaNode(devs[0]), "abc");
                        // The message is handled synchronously and the area is checked again right
                        // after; if the switch did not happen, the handler stops here.
                        Messenger.Default.Send(reqSwitchAreaMsg);
                        if (!ModelExtensions.IsChildOfCurArea(devs[0]))
                        {
                            return;
                        }
                    }
                    pilotDeploymentBusinessService.GetNode().Add(devs.First().ParentNode);
                    var bv = ServiceLocator.Current.GetInstance<DeviceVersionUploadViewModel>();
                    var mainPageVm = ServiceLocator.Current.GetInstance<PilotDeploymentMainPageViewModel>();
                    // Fills DeviceItems for the parent node, which the matching loop below depends
                    // on.
                    bv.SwitchDataContext(devs.First().ParentNode);
                    // "1" is passed here, where the backup entry passes "0".
                    mainPageVm.getSelectItem("1");
                    // Rows match the first device on both name and address. No row's IsSelected
                    // flag is touched, only SelectedDataGridItem, and with duplicate matches the
                    // last row wins.
                    foreach (DataGridItemDeviceVersionUpload b in bv.DeviceItems)
                    {
                        if (b.TargetDevice.DeviceName == devs.First().DeviceName && b.TargetDevice.DeviceAddress == devs.First().DeviceAddress)
                        {
                            bv.SelectedDataGridItem = b;
                        }
                    }
                    Messenger.Default.Send(new ModuleActivateRequestMessage(
                                                   Helper.PilotDeploymentIdentifyTag));
                });

            }

            return VersionUploadContextmenu;
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            // Registered as Multi, but the flag below excludes several devices, and the delegate
            // only ever uses the first device in any case.
            return DeviceContextMenuType.Multi;
        }

        public bool GetBusinessIsApplyToMultipleDevices()
        {
            return false;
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
