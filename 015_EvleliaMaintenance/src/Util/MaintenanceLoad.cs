/*
 * The host finds this class through MEF as IBusinessLoad and uses it as the module's entry point.
 * Init and UnInit pass to module setup and view-model cleanup. The other members supply the main
 * page, the name, icons, identity tag and menu level. CanCloseApplication asks the module's
 * long-running jobs one by one, through view models and services resolved from the service
 * locator. It stops at the first busy job and returns false with that job's localized message in
 * msg. Only when every check passes does it return true and leave msg unchanged.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Controls;

using Microsoft.Practices.ServiceLocation;

using Evlelia.Common.Model;
using Evlelia.Common.IFrame;
using Evlelia.Maintenance.Resources.Dictionary;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Maintenance.Controls;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.Model.LocalResource;
using System.Collections.Generic;
using Evlelia.Maintenance.Model.DataGridItem;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.Util
{
    /// <summary>
    /// 业务初始化实现类
    /// </summary>
    [Export(typeof(IBusinessLoad))]    
    public class MaintenanceLoad : IBusinessLoad
    {
       /// <summary>
       /// 初始化
       /// </summary>
       public void Init()
       {
          // All setup lives in the MaintenanceInit singleton, so this entry point keeps no state
          // of its own.
          MaintenanceInit.Instance.Init();
       }

       /// <summary>
       /// Resolved inside CanCloseApplication; null until that method reaches the log checks.
       /// </summary>
       private ILogModuleService _logModuleService;

       private LocalMessageManager _messageManager = LocalMessageManager.Instance;


       /// <summary>
       /// 反初始化
       /// </summary>
       public void UnInit()
       {
          // Cleans up view models registered during Init, so UnInit is meant to pair with an
          // earlier Init.
          MaintenanceVmLocator.Cleanup();
       }

       /// <summary>
       /// 业务显示界面
       /// </summary>
       public UserControl Content
       {
          get 
          {
             // Each read builds a new MaintenanceMainPage, so callers should keep the instance
             // they get rather than read the property again.
             return new MaintenanceMainPage();
          }
       }

       /// <summary>
       /// 页面类型
       /// </summary>
       public ModulePageType Type
       {
          get { return ModulePageType.SubPageData; }
       }


       /// <summary>
       /// 获取当前正在运行的业务
       /// </summary>
       /// <param name="msg">业务忙时所提示的错误信息</param>
       /// <returns>true表示业务空闲，false表示业务繁忙</returns>
       public bool CanCloseApplication(ref string msg)
       {
          // The order of the checks decides which message the user sees when several jobs are
          // busy: track traffic, diagnosis, reboot check, automatic inspection, configuration
          // query, log receiving, log downloading, security check, then technology announcements.
          TrackTrafficViewModel trackTrafficVM = ServiceLocator.Current.GetInstance<TrackTrafficViewModel>();
          if (trackTrafficVM.IsTrackTrafficWorking())
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_is_busying");
             return false;
          }
          DeviceDiagnosticAnalysisViewModel ddaVM = ServiceLocator.Current.GetInstance<DeviceDiagnosticAnalysisViewModel>();
          if (ddaVM.GetDiagnosticStatus())
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_diag_job_is_busying");
             return false;
          }
          SwitchAbnormalRebootCheckViewModel sarcVM = ServiceLocator.Current.GetInstance<SwitchAbnormalRebootCheckViewModel>();
          if (sarcVM.GetRebootStatus())
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_reboot_job_is_busying");
             return false;
          }
          CASAutomaticInspectionViewModel casAIVM = ServiceLocator.Current.GetInstance<CASAutomaticInspectionViewModel>();
          if (casAIVM.GetAutoInsptStatus())
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_autoinspt_job_is_busying");
             return false;
          }
          CASAutomaticConfigurationQueryViewModel cacQueryVM = ServiceLocator.Current.GetInstance<CASAutomaticConfigurationQueryViewModel>();
          if (cacQueryVM.GetConfigQueryStatus())
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_cfgquery_job_is_busying");
             return false;
          }
          _logModuleService = ServiceLocator.Current.GetInstance<ILogModuleService>();
          Dictionary<long, DataGridItemDeviceLogRecveive> receives = _logModuleService.GetRecveives();
          foreach (long key in receives.Keys)
          {
             // Processing and Starting both count as receiving. Stopping gets its own message, and
             // any other state lets the loop go on to the next device.
             if (receives[key].ReceiveState == ProcessState.Processing || receives[key].ReceiveState == ProcessState.Starting)
             {
                msg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.NOW_HAVE_DEV_IS_RECEIVING);
                return false;
             }
             else if (receives[key].ReceiveState == ProcessState.Stopping)
             {
                msg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.NOW_HAVE_DEV_IS_STOPPING);
                return false;
             }
          }
          Dictionary<long, DataGridItemDeviceLogDownload> downloads = _logModuleService.GetDownloads();
          foreach (long key in downloads.Keys)
          {
             // A window in InitStopping is checked before the download state, so its message wins
             // even if that device is also downloading.
             if (downloads[key].WindowLoadState == WindowLoadState.InitStopping)
             {
                msg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.NOW_HAVE_DEV_IS_STOPPINGCOLLECTCONFIG);
                return false;
             }
             else if (downloads[key].DownloadState == ProcessState.Processing || downloads[key].DownloadState == ProcessState.Starting)
             {
                msg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.NOW_HAVE_DEV_IS_DOWNLOADING);
                return false;
             }
             else if (downloads[key].DownloadState == ProcessState.Stopping)
             {
                msg = _messageManager.GetMessage(EvleliaMaintenanceErrorCode.NOW_HAVE_DEV_IS_STOPPINGDOWNLOAD);
                return false;
             }
          }
          ISecurityCheckService service = ServiceLocator.Current.GetInstance<ISecurityCheckService>();
          DeviceSecurityCheckViewModel securityCheck = ServiceLocator.Current.GetInstance<DeviceSecurityCheckViewModel>();
          
          // The three security-check flags are tested in this order, and the first one set decides
          // the message.
          if (securityCheck.isNextStep)
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_check_nexting");
             return false;
          }
          else if (securityCheck.isChecking)
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_check_checking");
             return false;
          }
          else if (securityCheck.isExporting)
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_check_exporting");
             return false;
          }
          Evlelia.Maintenance.ViewModel.TechnologyAnnouncementViewModel techViewModel = ServiceLocator.Current.GetInstance<Evlelia.Maintenance.ViewModel.TechnologyAnnouncementViewModel>();
          // Here the call returns true when closing is allowed, the opposite sense of the checks
          // above.
          if (!techViewModel.GetCanCloseApplicationStatus())
          {
             msg = LocalMessageManager.Instance.GetMessage("maintenance_techAnnoCheck_job_is_busying");
             return false;
          }
          return true;
       }

       /// <summary>
       /// 获取程序集
       /// </summary>
       public Assembly GetBusinessAssembly()
       {
          return Assembly.GetExecutingAssembly();
       }

       /// <summary>
       /// 获取业务名称
       /// </summary>
       public string GetBusinessName()
       {
          // The display name returned to the host for this module.
          return "维护大全";
       }

       /// <summary>
       /// 获取业务图标链接
       /// </summary>
       public string GetBusinessIconUrl()
       {
          // A pack URI pointing at an image resource compiled into the assembly named by
          // Helper.AssemblyName.
          return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_PluginCleaner.png", Helper.AssemblyName);
       }

       /// <summary>
       /// 获取业务一般状态图标
       /// </summary>
       public Image GetBusinessIcon()
       {
          return new MaintenanceIcon();
       }

       /// <summary>
       /// 获取业务选中状态图标
       /// </summary>
       public Image GetSelectedBusinessIcon()
       {
          return new MaintenanceSelectedIcon();
       }

       /// <summary>
       /// 获取业务标识
       /// </summary>
       public object GetBusinessIdentifyTag()
       {
          // The same object sent in ModuleActivateRequestMessage, so the host can match activation
          // requests to this module by reference.
          return Helper.MaintenanceIdentifyTag;
       }

       /// <summary>
       /// 获取业务的Menu级别
       /// </summary>
       public int GetBusinessMeunLevel()
       {
          // Menu level reported to the host for placing this module.
          return 30;
       }
    }
}
