/*
 * Exported through MEF as a device context-menu entry. The host reads the entry's name, icon,
 * order, menu type and applicability flags from the getters, and calls the returned delegate with
 * the selected devices. The delegate first makes sure the first device is in the current area. It
 * then hands that device to the file-system view model and activates this module by message.
 */
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Evlelia.PilotDeployment.Util
{
    [Export(typeof(IDeviceManageContextMenu))]
    public class FileSystemContextMenu : IDeviceManageContextMenu
    {
        private static IPilotDeploymentBusinessService _pilotDeploymentBusinessService;
        private static IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();

        public string GetBusinessContentMenuName()
        {
            return "文件管理";
        }

        public string GetBusinessContentMenuIconUrl()
        {
            // The pack URI loads the icon from the Resources/Images folder of the
            // Evlelia.PilotDeployment assembly, so the image must be compiled into that assembly as
            // a resource.
            return String.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.PilotDeployment");
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            return string.Empty;
        }

        public Int32 GetBusinessContextMenuOrder()
        {
            return 11;
        }



        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            // Only devs[0] is used for the area check and the file view.
            // GetBusinessIsApplyToMultipleDevices returns false, so one device is expected, and an
            // empty list would throw on the index.
            return delegate(List<Device> devs)
            {
                if (!devs[0].IsChildOfCurArea())
                {
                    // The area switch is requested by message, and the second check reads the
                    // current area again. If the device is still outside it after Send returns,
                    // the action stops without opening anything.
                    Messenger.Default.Send(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));
                    if (!devs[0].IsChildOfCurArea())
                    {
                        return;
                    }
                }
                var businessService = ServiceLocator.Current.GetInstance<IPilotDeploymentBusinessService>();

                var vm = ServiceLocator.Current.GetInstance<FileSystemManagementViewModel>();
                var mainPageVm = ServiceLocator.Current.GetInstance<PilotDeploymentMainPageViewModel>();
         
                businessService.GetRunDeviceID();
                // The device's parent node is added to the collection GetNode returns before the
                // view model loads the device's file system.
                businessService.GetNode().Add(devs.First().ParentNode);
                // The view model is switched and loaded for this device first; only then does the
                // main page select item "3" and the module get activated by its tag.
                vm.SwitchDataContext();
                vm.GetFileSys(devs[0]);
                mainPageVm.getSelectItem("3");
                Messenger.Default.Send(new ModuleActivateRequestMessage(Helper.PilotDeploymentIdentifyTag));
            };
        }

        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            // The flags are combined with bitwise OR, so the entry is offered under both the Edit
            // and the Task menu types.
            return DeviceContextMenuType.Edit|DeviceContextMenuType.Task;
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
            return ("PilotDeployment");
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
    }
}
