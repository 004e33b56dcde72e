/*
 * A singleton that sets up the module once. It registers view models and services, and composes
 * itself with MEF over Evlelia.Common.dll to fill ShareDataService. It then passes the shared
 * global node to the IGetDataService resolved from the service locator. ShareDataService is only
 * set by ComposeParts, so the steps in Init must keep this order.
 */
using Microsoft.Practices.ServiceLocation;

using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Resources.Dictionary;

namespace Evlelia.Maintenance.Util
{
    /// <summary>
    /// 业务初始化类
    /// </summary>
    public class MaintenanceInit
    {
       /// <summary>
       /// The private constructor makes Instance the only object of this class.
       /// </summary>
       private MaintenanceInit()
       {
       }

       static IGetDataService _dataService;

       public static readonly MaintenanceInit Instance= new MaintenanceInit();

       /// <summary>
       /// Filled by ComposeParts in Init; null until Init has run.
       /// </summary>
       [Import(typeof(IShareDataService))]
       public IShareDataService ShareDataService { get; set; }

       public void Init()
       {
          //注入ViewModel
          MaintenanceVmLocator.RegisterVmAndServices();

          var catalog = new AggregateCatalog();
          // Only Evlelia.Common.dll is scanned, so the IShareDataService export must come from
          // that assembly.
          catalog.Catalogs.Add(new AssemblyCatalog("Evlelia.Common.dll"));
          var container = new CompositionContainer(catalog);
          container.ComposeParts(this);

          _dataService = ServiceLocator.Current.GetInstance<IGetDataService>();
          // 将node传入dataService内
          _dataService.GlobalNode = ShareDataService.GlobalNode;
       }
    }
}
