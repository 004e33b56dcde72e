/*
 * Adds a troubleshooting entry to the device-management context menu for single, general devices,
 * and sends the clicked device into the troubleshooting module. The click handler first makes sure
 * the device lies in the current site, asking for a site switch if needed. It then either brings
 * the module forward when that device is already selected, or starts a fresh diagnosis on a worker
 * thread. Shared state lives in view models fetched from the service locator, and the module is
 * raised through the same identify tag that the loader exports.
 */
using System;
using System.ComponentModel.Composition;

using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.LocalResource;
using System.Threading;
using Evlelia.TroubleShooting.View;
using Evlelia.TroubleShooting.ViewModel;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;

namespace Evlelia.TroubleShooting.Util
{
    [Export(typeof(IDeviceManageContextMenu))]
    public class TroubleShootingContextMenu : IDeviceManageContextMenu
    {
        /// <summary>
        /// Resolved through the service locator when the class is first initialized, so the locator
        /// must already be set up by then.
        /// </summary>
        private static IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();

        #region IEvleliaPlugin成员

        public string GetBusinessContentMenuName()
        {
            return "故障排查";
        }

        public string GetBusinessContentMenuIconUrl()
        {
            // Pack URI to an image compiled as a resource into the named assembly.
            string businessUrl = String.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", "Evlelia.TroubleShooting");

            return businessUrl;
        }

        public string GetBusinessContentMenuShortcutKey()
        {
            string shortKey = string.Empty;
            return shortKey;
        }

        public int GetBusinessContextMenuOrder()
        {
            return 2;
        }

        public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
        {
            // Only the first device is used; the menu declares below that it does not apply to
            // several devices.
            DeviceContextMenuAction mm80ContentMenuAction = new DeviceContextMenuAction(devs =>
                {
                    var shareDataService = ServiceLocator.Current.GetInstance<IShareDataService>();
                    var _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
                    TroubleShootingViewModel _troubleShootVm = ServiceLocator.Current.GetInstance<TroubleShootingViewModel>();
                    if (devs[0].IsChildOfCurArea() == false)
                    {
                        // MVVM Light delivers the message synchronously, so the check right after
                        // it sees whether a handler actually switched the site; if not, the click
                        // does nothing.
                        Messenger.Default.Send(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "故障排查请求切换局点"));
                        if (!devs[0].IsChildOfCurArea())
                        {
                            return;
                        }
                    }
                    // A page that is not enabled gets a localized notice instead of a diagnosis.
                    if (!_troubleShootVm.IsPageEnable)
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("TroubleShoot_not_locater"));
                        return;
                    }
                    if (_troubleShootVm.SelectedDevice != null)
                    {
                        // Same device as the current selection: only show the first page and
                        // activate the module, with no new run.
                        if(devs[0].DeviceId == _troubleShootVm.SelectedDevice.DeviceId)
                        {
                            TroubleShootingMainPageViewModel _mainVm = ServiceLocator.Current.GetInstance<TroubleShootingMainPageViewModel>();
                            _mainVm.Index = 0;
                            Messenger.Default.Send(new ModuleActivateRequestMessage(Helper.TroubleShootingIdentifyTag));
                        }else
                        {
                            // While the view model reports gathering or analysis in progress, a
                            // click on a different device is ignored.
                            if (_troubleShootVm.IsGatherOrAnaylsis())
                            {
                                return;
                            }
                            TroubleShootingMainPageViewModel _mainVm2 = ServiceLocator.Current.GetInstance<TroubleShootingMainPageViewModel>();
                            // Delivered only to recipients registered as TroubleShootingView.
                            Messenger.Default.Send<string, TroubleShootingView>("ScrollToHome");
                            _mainVm2.Index = 0;
                            Messenger.Default.Send(new ModuleActivateRequestMessage(Helper.TroubleShootingIdentifyTag));
                            // The diagnosis runs on its own foreground thread so the menu handler
                            // returns at once; the device is passed as the thread's object
                            // argument.
                            Thread _massThread = new Thread(_troubleShootVm.ExecuteOneStep) { Priority = ThreadPriority.Normal };
                            _massThread.Start(devs[0]);
                        }
                    }else
                    {
                        // No device selected yet: same start-up path as above, but without the
                        // busy check.
                        TroubleShootingMainPageViewModel _mainVm = ServiceLocator.Current.GetInstance<TroubleShootingMainPageViewModel>();
                        Messenger.Default.Send<string, TroubleShootingView>("ScrollToHome");
                        _mainVm.Index = 0;
                        Messenger.Default.Send(new ModuleActivateRequestMessage(Helper.TroubleShootingIdentifyTag));
                        Thread _massThread = new Thread(_troubleShootVm.ExecuteOneStep) { Priority = ThreadPriority.Normal };
                        _massThread.Start(devs[0]);
                    }
                });
            return mm80ContentMenuAction;
        }


        public DeviceContextMenuType GetBusinessContextMenuType()
        {
            return DeviceContextMenuType.DeviceManageContextMenu;
        }

        public bool GetBusinessIsApplyToMultipleDevices()
        {
            // Matches the handler, which reads only devs[0].
            return false;
        }

        public bool GetBusinessIsTriggerByDoubleClick()
        {
            return false;
        }

        public string GetBusinessGroupName()
        {
            return "ConnectTroubleShooting";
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
