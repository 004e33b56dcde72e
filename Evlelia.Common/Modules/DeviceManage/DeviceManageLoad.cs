/*
 * The device manager as a shell module ([Export(typeof(IBusinessLoad))], ModulePageType.Device):
 * the home screen's device tile opens it. The shell's MEF container makes it and fills in the
 * modules' context-menu entries ([ImportMany] IDeviceManageContextMenu).
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Common.Modules.DeviceManage
{
    [Export(typeof(IBusinessLoad))]
    public class DeviceManageLoad : IBusinessLoad
    {
        /// <summary>
        /// Holds the view built on the first read of Content; every later read returns this same
        /// view and its view model.
        /// </summary>
        private UserControl _content;

        /// <summary>
        /// The view model gets this sequence as it stands on the first read of Content; a later
        /// recomposition that sets the property to a new sequence does not reach the view model
        /// already built.
        /// </summary>
        [ImportMany(typeof(IDeviceManageContextMenu), AllowRecomposition = true)]
        public IEnumerable<IDeviceManageContextMenu> ContextMenus { get; set; }

        public void Init()
        {
            CommonServices.Register();
        }

        public void UnInit()
        {
        }

        public UserControl Content
        {
            get
            {
                if (_content == null)
                {
                    var locator = ServiceLocator.Current;
                    var vm = new DeviceManageViewModel(locator.GetInstance<INodeService>(), locator.GetInstance<IPlatDataService>(),
                        locator.GetInstance<IValidateService>(), locator.GetInstance<INotifyService>(),
                        ContextMenus ?? Enumerable.Empty<IDeviceManageContextMenu>());
                    _content = new DeviceManageView { DataContext = vm };
                }
                return _content;
            }
        }

        public ModulePageType Type
        {
            get { return ModulePageType.Device; }
        }

        public bool CanCloseApplication(ref string msg)
        {
            // Never holds the application open and leaves msg unchanged.
            return true;
        }

        public Assembly GetBusinessAssembly()
        {
            return typeof(DeviceManageLoad).Assembly;
        }

        public string GetBusinessName()
        {
            return "设备管理";
        }

        public string GetBusinessIconUrl()
        {
            return string.Empty;
        }

        public Image GetBusinessIcon()
        {
            return null;
        }

        public Image GetSelectedBusinessIcon()
        {
            return null;
        }

        public object GetBusinessIdentifyTag()
        {
            // Same value as Type, so a ModuleActivateRequestMessage whose tag is
            // ModulePageType.Device names this module.
            return ModulePageType.Device;
        }

        public int GetBusinessMeunLevel()
        {
            return 0;
        }
    }
}
