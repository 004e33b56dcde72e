/*
 * The host finds this class through MEF as a device context-menu entry that starts quick
 * information collection for selected switches. Its getters supply the menu name, icon, order,
 * group and the network types it applies to. The delegate from GetBusinessContentMenuEventHandle
 * does the work. It makes sure the first device is in the current area and loads the selected
 * devices into SwitchInfoQuickCollectionViewModel. It then selects the device analysis tab,
 * activates this module and shows the collection popup.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;

using System.Windows.Controls;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.Practices.ServiceLocation;

using Evlelia.Common.IFrame;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Maintenance.View;
using Evlelia.Common.Model.Extensions;
using Evlelia.Maintenance.Model.DevSelectTree;
using System.Collections.ObjectModel;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.Util
{
   [Export(typeof(IDeviceManageContextMenu))]
   class SwitchInfoQuickCollectionContextMenu : IDeviceManageContextMenu
   {
      #region IDeviceManageContextMenu Members

      /// <summary>
      /// 获得右键菜单名称
      /// </summary>
      /// <returns>返回菜单名称</returns>
      public string GetBusinessContentMenuName()
      {
         return "信息快速收集";
      }

      /// <summary>
      /// 获得右键菜单Icon
      /// </summary>
      /// <returns>返回IconUrl</returns>
      public string GetBusinessContentMenuIconUrl()
      {
         // Pack URI for the menu icon inside this module's assembly.
         return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_dsmain.png", Helper.AssemblyName);
      }

      /// <summary>
      /// 获得菜单快捷方式
      /// </summary>
      /// <returns></returns>
      public string GetBusinessContentMenuShortcutKey()
      {
         return string.Empty;
      }

      /// <summary>
      /// 获得右键菜单项优先排序
      /// </summary>
      /// <returns>数值14</returns>
      public int GetBusinessContextMenuOrder()
      {
         // Position of this entry relative to the host's other context-menu entries.
         return 14;
      }

      /// <summary>
      /// 获得菜单项
      /// </summary>
      /// <returns>菜单处理流程</returns>
      public DeviceContextMenuAction GetBusinessContentMenuEventHandle()
      {
         // The returned delegate runs on each click and resolves its services and view models from
         // the locator every time.
         return delegate(List<Device> devs)
         {
            var dataService = ServiceLocator.Current.GetInstance<IShareDataService>();
            var notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
            SwitchInfoQuickCollectionViewModel viewModel = ServiceLocator.Current.GetInstance<SwitchInfoQuickCollectionViewModel>();
            MaintenanceMainPageViewModel mainVM = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();
            // Only the first selected device is checked. If it is outside the current area, an
            // area switch is requested and the check repeated; if the device is still outside, the
            // handler does nothing.
            if (!devs[0].IsChildOfCurArea())
            {
                Messenger.Default.Send<RequestSwitchAreaMessage>(new RequestSwitchAreaMessage(devs[0].ParentAreaNode(), "abc"));
                if (!devs[0].IsChildOfCurArea())
                {
                    return;
                }
            }

            // The handler stops here whenever the view model's status check returns false, before
            // any earlier results are cleared.
            if (!viewModel.GetInfoQuickCollectionStatus())
            {
               return;
            }
            // Earlier results are cleared before the new device tree is built from devs. Step
            // one's result and flags are then set, so the popup opens on step one.
            viewModel.isTempDevice = false;
            // 清空前一次结果记录
            viewModel.CleanEarlierResults();
            // 将选中设备设置成树结构
            ObservableCollection<DevSelectTreeDev> checkedDevs = viewModel.CheckedDeviceListConvertToObservableCollection(devs);
            // 设置子设备信息
            viewModel.SetCheckedDevChildrenCompositeNames(checkedDevs);
            // 更新本次执行结果
            viewModel.UpdateStepOneResult();
            viewModel.StepOneEnabled = true;
            viewModel.ShallExpandStepOne = true;
            // The tab is selected twice, in the visible TabControl and in the view model's tab
            // list, both matched by Constants.SwitchDeviceAnalysis; the TabControl header is
            // compared as text.
            var tabItems = mainVM.MainTableControl.NBTableControl;
            // 激活设备分析Tab页
            foreach (var obj in tabItems.Items)
            {
               TabItem tabItem = obj as TabItem;
               if (tabItem != null)
               {
                  if (tabItem.Header.ToString() == Constants.SwitchDeviceAnalysis)
                  {
                     tabItem.IsSelected = true;
                     break;
                  }
               }
            }
            foreach (TabItemList tab in mainVM.TabItemDataList)
            {
               if (tab.TabItemName == Constants.SwitchDeviceAnalysis)
               {
                  tab.IsSelected = true;
                  break;
               }
            }
            // 激活模块
            Messenger.Default.Send<ModuleActivateRequestMessage>(new ModuleActivateRequestMessage(Helper.MaintenanceIdentifyTag));

            // 显示弹出窗口
            var su = new SwitchInfoQuickCollectionView();
            // The popup binds to the view model prepared above, so it opens showing the devices
            // just selected.
            su.DataContext = viewModel;
            notifyService.ShowPopup(su);
         };
        }

      /// <summary>
      /// 菜单类型
      /// </summary>
      /// <returns>枚举类型</returns>
      public DeviceContextMenuType GetBusinessContextMenuType()
      {
         return DeviceContextMenuType.SwitchInfoQuickCollection;
      }

      /// <summary>
      /// 是否支持选择多个设备发生作用
      /// </summary>
      /// <returns>是</returns>
      public bool GetBusinessIsApplyToMultipleDevices()
      {
         // Tells the host the entry applies to several selected devices, and the handler passes
         // all of them into the device tree.
         return true;
      }

      /// <summary>
      /// 是否由鼠标双击触发
      /// </summary>
      /// <returns>否</returns>
      public bool GetBusinessIsTriggerByDoubleClick()
      {
         return (false);
      }

      /// <summary>
      /// 获得菜单组名称
      /// </summary>
      /// <returns>返回Maintenance</returns>
      public string GetBusinessGroupName()
      {
         return "Maintenance";
      }

      /// <summary>
      /// These four flags limit the entry to general networks: new-net, VCFC and CAS return false
      /// and general returns true.
      /// </summary>
      public bool GetBusinessApplyToIsNewNet()
      {
          return false;
      }

      public bool GetBusinessApplyToIsGeneral()
      {
          return true;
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
