/*
 * Exported through MEF as a device-manager context-menu entry that connects the selected devices
 * to the console. Its handler checks the first device's area and caps open sessions at ten. It
 * then starts one background thread per accepted device, and that thread raises the static
 * SendConnectionInfoEvent. After that it activates the console module and records usage on a
 * further thread. Subscribers to the event do the actual connecting, and ConsoleConsts.SessionList
 * supplies the current session count.
 */
using System;
using System.Reflection;

using System.ComponentModel.Composition;
using Evlelia.Common.Model.DbMap;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.IFrame;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model;
using System.Threading;
using Evlelia.Console.Controls;
using Evlelia.Console.Model.CustomException;
using log4net;
using System.IO.Pipes;
using System.Reflection.Emit;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Utils;

namespace Evlelia.Console.Util
{
   [Export(typeof (IDeviceManageContextMenu))]
   public class ConnectToDeviceContextMenu : IDeviceManageContextMenu
   {
      /// <summary>
      /// Static, so every instance shares one set of subscribers; with none attached, a connect
      /// request does nothing.
      /// </summary>
      public static SendConnectionInfoEventHandler SendConnectionInfoEvent;

      ConsoleMessageService MessageService = new ConsoleMessageService ();

      private IConsoleDbService _iconsoleDbService = new ConsoleDbService ();

      
      #region IDeviceManageContextMenu Members

      public String GetBusinessContentMenuName ()
      {
         return "连接设备";
      }

      public String GetBusinessContentMenuIconUrl ()
      {
         return String.Format ("pack://application:,,,/{0};component/Resources/Images/ico_Examine.png", AssemblyHelper.AssemblyName);
      }
      
      public String GetBusinessContentMenuShortcutKey ()
      {
         return string.Empty;
      }

      public int GetBusinessContextMenuOrder ()
      {
         return 1;
      }

      public DeviceContextMenuAction GetBusinessContentMenuEventHandle ()
      {
         return (devs) =>
         {
            try
            {
               var _shareDataService = ServiceLocator.Current.GetInstance<IShareDataService>();
               var _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();

               // Only the first device's area is checked. If it lies outside the current area, a
               // switch is requested and checked again, and the whole action stops if the device
               // is still outside.
               if (!devs[0].IsChildOfCurArea())
               {
                  Messenger.Default.Send<RequestSwitchAreaMessage>
                  (
                     new RequestSwitchAreaMessage ((devs[0].ParentAreaNode()), "abc")
                  );

                  if (!devs[0].IsChildOfCurArea())
                  {
                     return;
                  }
               }

               // With ten or more sessions already open, no device is connected.
               if (ConsoleConsts.SessionList.Count >= ConsoleConsts.MaxSessionCount)
               {
                  MessageService.ShowInfo (LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_COUNT_OVERTAKE), "通知");
                  return;
               }

               int connectDevCount = 0;
               // Remaining slots: with 7 sessions open, max is 3, so of five eligible devices
               // three get threads and the notice shows on the fourth.
               int max = 10 - ConsoleConsts.SessionList.Count;
            
               foreach (var dev in devs)
               {
                  // Devices that are not on a console cable and have a proxy enabled are skipped
                  // with a notice and use no slot.
                  if (dev.ConnectionType != ConnectionType.ConsoleCable && dev.IsProxyEnable)
                  {
                     MessageService.ShowInfo (string.Format(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_DEVICE_NOT_SUPPORT_PROXY), dev.DeviceName), "通知");
                     continue;
                  }

                  if (connectDevCount == max)
                  {
                     MessageService.ShowInfo (LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONNECT_COUNT_OVERTAKE), "通知");
                     break;
                  }

                  // Each device gets its own thread, so the handler returns without waiting for
                  // any connection.
                  var task = new Thread(Connect);
                  task.Start(dev);
               
                  connectDevCount++;
               }

               if (connectDevCount > 0)
               {
                  // Module activation and usage recording happen only when at least one thread was
                  // started.
                  Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Helper.ConsoleIdentifyTag));

                  var taskerr = new Thread(UserDataRecordThread);
                  taskerr.Start();
               }
            }
            catch (Exception e)
            {
               // Errors in this handler are logged and not rethrown; errors on the started threads
               // are not caught here.
               var msg = "设备管理连接到控制台异常：" + e.Message;
               Lgr.Error(msg);
            }
         };
      }

      private void UserDataRecordThread()
      {
          iur.RecordUserData("module_data", 
              Constants.BiaoGanAccountName,
              Constants.BiaoGanAccountType, 
              iur.GetModuleID("控制台"), "null", 
              Constants.CURR_VERSION);
      }

      private static readonly ILog Lgr = LogManager.GetLogger(typeof(ConnectToDeviceContextMenu));

      /// <summary>
      /// Thread entry point: the device arrives as an object and is cast with as, so a value that
      /// is not a Device reaches subscribers as null.
      /// </summary>
      private void Connect(object obj)
      {
         var dev = obj as Device;
         SendConnectionInfo(dev);
      }

      /// <summary>
      /// Resolved once through the service locator when the type is initialized.
      /// </summary>
      private static IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();

      #region SendConnectionInfo

      public delegate void SendConnectionInfoEventHandler(Device dev);

      /// <summary>
      /// Invokes subscribers synchronously on the calling thread, which for menu actions is the
      /// per-device thread.
      /// </summary>
      public void SendConnectionInfo(Device dev)
      {
         if (SendConnectionInfoEvent != null) SendConnectionInfoEvent(dev);
      }

      #endregion

      public DeviceContextMenuType GetBusinessContextMenuType()
      {
         return DeviceContextMenuType.MenuItem; 
      }

      /// <summary>
      /// Together with the flags below, this tells the host the entry accepts multiple selection,
      /// fires on double-click and applies to every network kind.
      /// </summary>
      public bool GetBusinessIsApplyToMultipleDevices()
      {
         return true;
      }

      public bool GetBusinessIsTriggerByDoubleClick()
      {
         return true;
      }

      public string GetBusinessGroupName()
      {
         return "ConnectTroubleShooting";
      }

      public bool GetBusinessApplyToIsGeneral()
      {
         return true;
      }

      public bool GetBusinessApplyToIsVCFC()
      {
         return true;
      }

      public bool GetBusinessApplyToIsNewNet()
      {
          return true;
      }

      public bool GetBusinessApplyToIsCAS()
      {
         return true;
      }

      #endregion
   }
}
