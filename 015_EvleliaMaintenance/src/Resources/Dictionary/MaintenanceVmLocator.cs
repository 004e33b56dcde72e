/*
 * Wires the maintenance module's services and view models into the MVVM Light SimpleIoc container,
 * and exposes each view model through an instance property that XAML can bind to.
 * RegisterVmAndServices must run before any getter is read, because every getter resolves through
 * ServiceLocator.Current, and that method points it at SimpleIoc.Default. SimpleIoc returns one
 * cached instance per type registered without a key, so every locator instance and every binding
 * that reads the same property share one view model. Six getters also record their view model in
 * the static Vms list and swallow resolution errors, and the static Cleanup walks that list to
 * release those view models.
 */
using System;
using System.Collections.Generic;
using Evlelia.Common.ServicesExport;
using Evlelia.Maintenance.Service;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.ViewModel;
using log4net;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;

using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.Resources.Dictionary
{
    /// <summary>
    /// ViewModel定位器,用来做依赖反转
    /// </summary>
    public class MaintenanceVmLocator
    {
        /// <summary>
        /// Receives the exceptions caught by the six tracked getters, which log here and then
        /// return null instead of rethrowing.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof (MaintenanceVmLocator));

        /// <summary>
        /// ViewModel缓存队列,回收时直接循环释放资源
        /// </summary>
        private static readonly List<ViewModelBase> Vms = new List<ViewModelBase>();

        /// <summary>
        /// 用来注册所有的VM或是对应依赖注入类
        /// </summary>
        public static void RegisterVmAndServices()
        {
            // Every getter below goes through ServiceLocator.Current, so this must run before the
            // first getter is read. After it, ServiceLocator and SimpleIoc.Default share the same
            // registrations and the same cached instances.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            //Service新的示例
            SimpleIoc.Default.Register<IGetDataService, GetDataService>();
            // Each interface registration maps a service contract to one implementation. SimpleIoc
            // builds the implementation lazily on first request and injects it into any view model
            // constructor that asks for that interface. The order of these lines therefore does
            // not matter, as long as all of them are in place before the first resolution.
            SimpleIoc.Default.Register<ILogModuleService, LogModuleService>();
            SimpleIoc.Default.Register<IAnalysisEchoService, AnalysisEchoService>();
            SimpleIoc.Default.Register<ICallPythonService, CallPythonService>();
            SimpleIoc.Default.Register<IPreContionService, PreContionService>();
            SimpleIoc.Default.Register<ICmdExtendService, CmdExtendService>();
            SimpleIoc.Default.Register<ISecurityCheckService, SecurityCheckService>();
            SimpleIoc.Default.Register<IMaintenanceBusinessService, MaintenanceBusinessService>();
            SimpleIoc.Default.Register<IDiagAnalysisService, DiagAnalysisService>();
            SimpleIoc.Default.Register<IVCFCAnalysisService, VCFCAnalysisService>();
            SimpleIoc.Default.Register<ITrackTrafficAnalysisService, TrackTrafficAnalysisService>();
            SimpleIoc.Default.Register<IRebootCheckService, RebootCheckService>();
            SimpleIoc.Default.Register<ICASInspectionService, CASInspectionService>();

            //主界面
            SimpleIoc.Default.Register<MaintenanceMainPageViewModel>();
            //日志下载界面
            SimpleIoc.Default.Register<LogDownloadViewModel>();
            //实时日志接收界面
            SimpleIoc.Default.Register<LogReceiveViewModel>();
            //技术通告界面
            SimpleIoc.Default.Register<TechnologyAnnouncementViewModel>();
            //设备安全检查界面
            SimpleIoc.Default.Register<DeviceSecurityCheckViewModel>();
            //显示具体安全命令界面
            SimpleIoc.Default.Register<ShowSecurityCommandViewModel>();
            
            //设备诊断分析界面
            SimpleIoc.Default.Register<DeviceDiagnosticAnalysisViewModel>();
            //设备诊断分析VCFC界面
            SimpleIoc.Default.Register<DiagAnalysisVCFCViewModel>();
            //设备诊断分析全屏显示
            SimpleIoc.Default.Register<DiagnosticAnalysisViewResultFullScreenDisplayViewModel>();
        //技术通告全屏
            SimpleIoc.Default.Register<TechnologyAnnouncementFullScreenDisplayViewModel>();
            //显示具体离线抓包命令
            SimpleIoc.Default.Register<ShowOffLineScanCommandViewModel>();
            //技术通告窗口选择
            SimpleIoc.Default.Register<TechAnnoChooseWindowViewModel>();
            //交换机常见故障分析配置文件样本
            SimpleIoc.Default.Register<ShowExampleViewModel>();
            //交换机可视化配置界面
            SimpleIoc.Default.Register<TrackTrafficViewModel>();
            //交换机常见故障分析界面
            SimpleIoc.Default.Register<SwitchCommonFailureAnalysisViewModel>();
            //快速收集界面
            SimpleIoc.Default.Register<IQuickCollectionService, QuickCollectionService>();
            //交换机异常重启检查
            SimpleIoc.Default.Register<SwitchAbnormalRebootCheckViewModel>();
            //交换机日常巡检
            SimpleIoc.Default.Register<SwitchRoutineInspectionViewModel>();
            //日常巡检菜单取用的使用记录服务（Common 注册的同一实例）
            SimpleIoc.Default.Register(() => (UserRecordService)SimpleIoc.Default.GetInstance<Evlelia.Common.ServicesExport.Interface.IUserRecordService>());
            //芯片工具之全屏显示
            SimpleIoc.Default.Register<ChipAnalysisFullScreenDisplayViewModel>();
            //IMC巡检
            SimpleIoc.Default.Register<IMCInspectionViewModel>();
            //芯片分析工具
            SimpleIoc.Default.Register<ChipAnalysisToolViewModel>();
            //日志收集配置
            SimpleIoc.Default.Register<LogCollectConfigViewModel>();
            //选择设备
            SimpleIoc.Default.Register<SelectDeviceListViewModel>();
            //新建TEMP设备
            SimpleIoc.Default.Register<NewTempDeviceViewModel>();
            // These view models have no comment of their own but follow the same pattern: each is
            // registered under its concrete type and fetched by a matching getter that does no
            // tracking.
            SimpleIoc.Default.Register<NewCasDeviceViewModel>();
            SimpleIoc.Default.Register<DevicePropertyViewModel>();
            SimpleIoc.Default.Register<NewVCFCViewModel>();
            //自动化下载-选择设备
            SimpleIoc.Default.Register<SelectDeviceViewModel>();
            //自动下载之导入管理矩阵
            SimpleIoc.Default.Register<ImportMRInfoViewModel>();
            //ImportACInfo
            SimpleIoc.Default.Register<ImportACInfoViewModel>();
            //自动化下载-CAS自动化巡检界面
            SimpleIoc.Default.Register<CASAutomaticInspectionViewModel>();
            //自动化下载-CAS自动化配置查询界面
            SimpleIoc.Default.Register<CASAutomaticConfigurationQueryViewModel>();
            //自动化下载-CAS自动化配置查询详细界面
            SimpleIoc.Default.Register<DetailsViewModel>();
            //自动化下载-CAS自动化配置查询后的链路诊断界面
            SimpleIoc.Default.Register<LinkCheckViewModel>();
            //VCFC技术通告界面VM
            SimpleIoc.Default.Register<VCFCTechAnnoViewModel>();
            //显示产品列表
            SimpleIoc.Default.Register<ShowProductListViewModel>();
            //策略合并相关界面VM
            SimpleIoc.Default.Register<PolicyMergeViewModel>();
            //交换机信息快速收集VM
            SimpleIoc.Default.Register<SwitchInfoQuickCollectionViewModel>();
            //交换机热启动冻结点监测VM
            SimpleIoc.Default.Register<CheckFrozenScriptViewModel>();
            //服务器巡检VM
            SimpleIoc.Default.Register<ServerInspectionViewModel>();
            // The server inspection dialogs are registered next to the main server inspection view
            // model. Each has its own getter that does no tracking, so none of them is reached by
            // Cleanup.
            SimpleIoc.Default.Register<ServerInspectionCheckLogViewModel>();
            SimpleIoc.Default.Register<ServerInspectionExportAllResultViewModel>();
            SimpleIoc.Default.Register<ServerInspectionDeviceListViewModel>();
        }

        /// <summary>
        /// 定位器初始化函数
        /// </summary>
        public MaintenanceVmLocator()
        {
            
        }

        #region VM定位的属性

        /// <summary>
        /// Tracked getter. It resolves the shared main-page view model, records it once in Vms so
        /// Cleanup can reach it, and on any resolution failure logs the exception and returns null
        /// instead of throwing into the binding.
        /// </summary>
        public MaintenanceMainPageViewModel MaintenanceMainPageVM
        {
            get
            {
                try
                {
                    // Returns the same instance on every call for this type, because it was
                    // registered without a key. The first call constructs it, together with any
                    // services its constructor requires.
                    var vm = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();
                    // Bindings may read this property many times and always get the same object
                    // back. This check keeps Vms at one entry per view model, so Cleanup does not
                    // call Cleanup twice on the same object.
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    // Catches failures raised while building the view model, for example a
                    // constructor that throws or a dependency that was never registered. The
                    // failure is only logged here.
                    Lgr.Error(ex);
                    // A null result leaves the consuming binding without a data context instead of
                    // surfacing the exception to the view.
                    return null;
                }
            }
        }

        /// <summary>
        /// 显示产品列表
        /// </summary>
        public ShowProductListViewModel ShowProductListVM
        {
            get
            {
                // Getter without tracking. It has no try/catch, so a resolution failure propagates
                // to whoever reads the property, and the instance is never added to Vms, so
                // Cleanup does not reach it.
                return ServiceLocator.Current.GetInstance<ShowProductListViewModel>();
            }
        }
        /// <summary>
        /// Uses the same tracked pattern as the main page: one shared instance, added to Vms on the
        /// first successful read.
        /// </summary>
        public LogDownloadViewModel LogDownloadVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<LogDownloadViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// The property name differs from the type, so bindings use RealtimeLogRecvVM to reach the
        /// single LogReceiveViewModel instance.
        /// </summary>
        public LogReceiveViewModel RealtimeLogRecvVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<LogReceiveViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Tracked like the main page, so the log collection configuration view model is included
        /// when Cleanup runs.
        /// </summary>
        public LogCollectConfigViewModel LogCollectConfigVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<LogCollectConfigViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Exposed as ChipAnalysisViewResultFullScreenDisplayVM, although it resolves
        /// ChipAnalysisFullScreenDisplayViewModel. Bindings must use this exact property name.
        /// </summary>
        public ChipAnalysisFullScreenDisplayViewModel ChipAnalysisViewResultFullScreenDisplayVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ChipAnalysisFullScreenDisplayViewModel>();
            }
        }

        /// <summary>
        /// Getter without tracking. Any view bound to it shares one
        /// TechnologyAnnouncementViewModel, so state set in one place is visible everywhere it is
        /// bound.
        /// </summary>
        public TechnologyAnnouncementViewModel TechnologyAnnouncementVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TechnologyAnnouncementViewModel>();
            }
        }

        public ChipAnalysisToolViewModel ChipAnalysisToolVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ChipAnalysisToolViewModel>();
            }
        }

        /// <summary>
        /// Getter without tracking. If the view model's constructor fails, the exception reaches
        /// the binding engine instead of being logged here.
        /// </summary>
        public TrackTrafficViewModel TrackTrafficVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TrackTrafficViewModel>();
            }
        }

        /// <summary>
        /// Resolves the device selection view model for automated downloads. This is a different
        /// type from the one returned by SelectDeviceListVM, so the two keep separate state.
        /// </summary>
        public SelectDeviceViewModel SelectDeviceVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SelectDeviceViewModel>();
            }
        }

        public ImportMRInfoViewModel ImportMRInfoVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ImportMRInfoViewModel>();
            }
        }
        public ImportACInfoViewModel ImportACInfoVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ImportACInfoViewModel>();
            }
        }


        /// <summary>
        /// 选择设备GetDataFromECMC
        /// </summary>
        public SelectDeviceListViewModel SelectDeviceListVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SelectDeviceListViewModel>();
            }
        }
        /// <summary>
        /// 选择设备之TempDevice
        /// </summary>
        public NewTempDeviceViewModel NewTempDeviceVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NewTempDeviceViewModel>();
            }
        }

        /// <summary>
        /// 选择设备之CAS Device
        /// </summary>
        public NewCasDeviceViewModel NewCasDeviceVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NewCasDeviceViewModel>();
            }
        }

        /// <summary>
        /// Getter without tracking for NewVCFCViewModel, which was registered without a comment
        /// among the device-creation view models.
        /// </summary>
        public NewVCFCViewModel NewVCFCVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<NewVCFCViewModel>();
            }
        }

        public DeviceSecurityCheckViewModel DeviceSecurityCheckVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DeviceSecurityCheckViewModel>();
            }
        }

        public DeviceDiagnosticAnalysisViewModel DeviceDiagnosticAnalysisVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DeviceDiagnosticAnalysisViewModel>();
            }
        }

        public DiagAnalysisVCFCViewModel DiagAnalysisVCFCVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DiagAnalysisVCFCViewModel>();
            }
        }
        /// <summary>
        /// The same full-screen view model instance is returned on every read, so reopening the
        /// full-screen display reuses the previous state unless the view model resets itself.
        /// </summary>
        public DiagnosticAnalysisViewResultFullScreenDisplayViewModel DiagnosticAnalysisViewResultFullScreenDisplayVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DiagnosticAnalysisViewResultFullScreenDisplayViewModel>();
            }
        }

        public TechnologyAnnouncementFullScreenDisplayViewModel TechnologyAnnouncementFullScreenDisplayVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TechnologyAnnouncementFullScreenDisplayViewModel>();
            }
        }

        /// <summary>
        /// Bound as ShowOffLineCanCommandVM, which differs from the type name
        /// ShowOffLineScanCommandViewModel. Bindings must use this exact spelling.
        /// </summary>
        public ShowOffLineScanCommandViewModel ShowOffLineCanCommandVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ShowOffLineScanCommandViewModel>();
            }
        }

        public TechAnnoChooseWindowViewModel TechAnnoChooseWindowVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TechAnnoChooseWindowViewModel>();
            }
        }

        /// <summary>
        /// Exposed as TechAnnoShowSample although it returns ShowExampleViewModel. Bindings to this
        /// name reach the same shared instance as any other resolution of that type.
        /// </summary>
        public ShowExampleViewModel TechAnnoShowSample
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ShowExampleViewModel>();
            }
        }

        /// <summary>
        /// Tracked getter. The security command view model is added to Vms once and released by
        /// Cleanup, unlike DeviceSecurityCheckVM above, which does no tracking.
        /// </summary>
        public ShowSecurityCommandViewModel ShowSecurityCommandVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<ShowSecurityCommandViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Getter without tracking. It resolves SwitchCommonFailureAnalysisViewModel, which shares
        /// the configuration sample view model type with TechAnnoShowSample only through the
        /// container and not through this property.
        /// </summary>
        public SwitchCommonFailureAnalysisViewModel SwitchCommonFailureAnalysisVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SwitchCommonFailureAnalysisViewModel>();
            }
        }

        public SwitchAbnormalRebootCheckViewModel SwitchAbnormalRebootCheckVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SwitchAbnormalRebootCheckViewModel>();
            }
        }

        public CASAutomaticInspectionViewModel CASAutomaticInspectionVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CASAutomaticInspectionViewModel>();
            }
        }

        public CASAutomaticConfigurationQueryViewModel CASAutomaticConfigurationQueryVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CASAutomaticConfigurationQueryViewModel>();
            }
        }

        public PolicyMergeViewModel PolicyMergeVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PolicyMergeViewModel>();
            }
        }

        /// <summary>
        /// DetailsVM and LinkCheckVM each resolve a single shared instance. If several detail views
        /// are open at once, they bind to the same object.
        /// </summary>
        public DetailsViewModel DetailsVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DetailsViewModel>();
            }
        }

        public LinkCheckViewModel LinkCheckVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<LinkCheckViewModel>();
            }
        }

        public DevicePropertyViewModel DevicePropertyVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DevicePropertyViewModel>();
            }
        }

        public VCFCTechAnnoViewModel VCFCTechAnnoVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<VCFCTechAnnoViewModel>();
            }
        }

        /// <summary>
        /// Getter without tracking for IMC inspection. Any exception during construction propagates
        /// to the reader.
        /// </summary>
        public IMCInspectionViewModel IMCInspectionVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<IMCInspectionViewModel>();
            }
        }

        public SwitchInfoQuickCollectionViewModel SwitchInfoQuickCollectionVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SwitchInfoQuickCollectionViewModel>();
            }
        }

        /// <summary>
        /// The last tracked getter. Like the others, it logs and returns null on failure and keeps
        /// a single Vms entry however often it is read.
        /// </summary>
        public CheckFrozenScriptViewModel CheckFrozenScriptVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<CheckFrozenScriptViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// This getter and the three server inspection getters after it do no tracking, so all four
        /// view models stay outside Cleanup.
        /// </summary>
        public ServerInspectionViewModel ServerInspectionVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ServerInspectionViewModel>();
            }
        }

        public ServerInspectionCheckLogViewModel ServerInspectionCheckLogVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ServerInspectionCheckLogViewModel>();
            }
        }

        public ServerInspectionExportAllResultViewModel ServerInspectionExportAllResultVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ServerInspectionExportAllResultViewModel>();
            }
        }

        public ServerInspectionDeviceListViewModel ServerInspectionDeviceListVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ServerInspectionDeviceListViewModel>();
            }
        }
        #endregion VM定位的属性

        /// <summary>
        /// 回收资源
        /// </summary>
        public static void Cleanup()
        {
            // Calls ViewModelBase.Cleanup on each tracked view model in the order it was first
            // read; in MVVM Light this unregisters the view model from the default Messenger. The
            // list is not cleared and the container still holds the instances, so a later getter
            // returns the same object and a second call runs Cleanup on it again. A tracked getter
            // that was never read contributes nothing.
            Vms.ForEach(item => item.Cleanup());
        }
    }
}
