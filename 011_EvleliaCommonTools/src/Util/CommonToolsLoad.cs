/*
 * Connects the toolbox module to the host through MEF. The class is exported as IBusinessLoad, and
 * the host uses it to start and stop the module and to get its page, name, icons, tag and menu
 * weight. The host also asks it whether the application may close. Init and UnInit pass the work
 * to CommonToolsInit and CommonToolsVmLocator. Closing is refused while any process held by the
 * shared IToolService is still running.
 */
using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using Evlelia.Common.Model.LocalResource;
using Evlelia.CommonTools.Control;
using Evlelia.CommonTools.Resources.Dictionary;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.CommonTools.View;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using log4net;

namespace Evlelia.CommonTools.Util
{
    [Export(typeof(IBusinessLoad))]
    public class CommonToolsLoad : IBusinessLoad
    {
        
        static readonly ILog Lgr = LogManager.GetLogger(typeof(CommonToolsLoad));
        LocalMessageManager _messageManager = LocalMessageManager.Instance;
        IToolService _toolService;

        public void Init()
        {
            CommonToolsInit.Instance.Init();
        }

        public void UnInit()
        {
            Lgr.Debug("common tools, un-init");

            CommonToolsVmLocator.CleanUp();
        }

        /// <summary>
        /// Builds a new CommonToolsMainPage on every read, so each access returns a fresh control.
        /// </summary>
        public UserControl Content
        {
            get
            {
                return new CommonToolsMainPage();
            }
        }

        public ModulePageType Type
        { get { return ModulePageType.CommonTools; } }

        /// <summary>
        /// Resolves IToolService on each call. The close is refused, with msg set to a localized
        /// text, as soon as one listed process has not exited; an empty list allows closing.
        /// </summary>
        public bool CanCloseApplication(ref string msg)
        {
            _toolService = ServiceLocator.Current.GetInstance<IToolService>();

            foreach (Process p in _toolService.GetProcessList())
            {
                if (!p.HasExited)
                {
                    msg = _messageManager.GetMessage(240010002);//关闭浏览器时有窗口打开
                    return false;
                }
            }
            return true;
        }

        public Assembly GetBusinessAssembly()//将此界面及相关逻辑代码所属的dll程序集返回，以提供框架加载展示。
        {
            return Assembly.GetExecutingAssembly();
        }

        public string GetBusinessName()//将此界面及相关逻辑代码名称返回
        {
            return "工具宝箱";
        }

        public string GetBusinessIconUrl()//将界面业务栏Icon资源路径返回
        {
            // Pack URI into the resources of the Evlelia.CommonTools assembly.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_VulRepair.png",
                    "Evlelia.CommonTools");
        }

        public Image GetBusinessIcon()//将界面业务栏Icon资源返回
        {
            return new CommonToolsIcon();
        }

        public Image GetSelectedBusinessIcon()
        {
            return new CommonToolsSelectedIcon();
        }

        public object GetBusinessIdentifyTag()//构成业务栏用HistroyPanel的key
        {
            return Helper.CommonToolsIdentifyTag;
        }

        public int GetBusinessMeunLevel()//标识当前view在业务栏中的权重
        {
            //工具小，放置于业务栏最后
            return 70;
        }

    }
}
