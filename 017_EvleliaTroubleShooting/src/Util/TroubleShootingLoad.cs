/*
 * Registers the troubleshooting module with the host through MEF as a business module. Init sets
 * up its view models and services, UnInit clears them, and the getters supply the page, names,
 * icons, menu level and identify tag the host needs. The identify tag is the same one the context
 * menu sends to activate this module, so the two must stay equal.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.TroubleShooting.View;
using Evlelia.TroubleShooting.Resources.Dictionary;
using Evlelia.TroubleShooting.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;
using Evlelia.TroubleShooting.Controls;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Util
{
    /// <summary>
    /// Discovered by MEF as an IBusinessLoad export; it needs no constructor arguments.
    /// </summary>
    [Export(typeof(IBusinessLoad))]
    public class TroubleShootingLoad : IBusinessLoad
    {
        
        /// <summary>
        /// 业务自身的初始化工作
        /// </summary>
        public void Init()
        {
            //全局资源进行初始化
            TroubleShootingVmLocator.RegisterVmAndServices();
        }
        
        /// <summary>
        /// 业务自身的反初始化工作
        /// </summary>
        public void UnInit()
        {
            //所有实例清除 因为开启了缓存
            TroubleShootingVmLocator.Cleanup();
        }

        /// <summary>
        /// 业务内容页面
        /// </summary>
        public UserControl Content
        {
            get
            {
                // Every read creates a new main page, so two reads return two different page
                // instances.
                return new TroubleShootingMainPage();
            }
        }
        
        /// <summary>
        /// 业务类型
        /// </summary>
        public ModulePageType Type
        {
            get
            {
                return ModulePageType.DataCollector;
            }
        }

        /// <summary>
        /// 是否可以退出应用程序
        /// </summary>
        /// <param name="msg">提示信息</param>
        /// <returns>是否可以退出应用程序</returns>
        public bool CanCloseApplication(ref string msg)
        {
            // Never blocks closing and leaves msg unchanged.
            return true;
        }

        /// <summary>
        /// 获取业务对应的程序集
        /// </summary>
        /// <returns> 业务对应的程序集</returns>
        public Assembly GetBusinessAssembly()
        {
            // Same assembly the cloud-sync XML is read from, since both use GetExecutingAssembly.
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// 获取业务名称
        /// </summary>
        /// <returns>业务名称</returns>
        public string GetBusinessName()
        {
            return "故障排查";
        }

        /// <summary>
        /// 获取业务 ICON 的 URL 字符窜
        /// </summary>
        /// <returns>业务 ICON 的 URL 字符窜</returns>
        public string GetBusinessIconUrl()
        {
            // Same pack URI pattern as the context menu, pointing at a different image in the
            // module's resource folder.
            string businessUrl = String.Format("pack://application:,,,/{0};component/Resources/Images/ico_PluginCleaner.png", "Evlelia.TroubleShooting");

            return businessUrl;
        }

        /// <summary>
        /// 获取业务菜单图标
        /// </summary>
        /// <returns>业务菜单图标</returns>
        public System.Windows.Controls.Image GetBusinessIcon()
        {
            // A fresh control on every call; a WPF element can sit under only one parent at a
            // time.
            return (new TroubleShootingIcon());
        }

        /// <summary>
        /// 获取业务菜单选中后的图标
        /// </summary>
        /// <returns>业务菜单选中后的图标</returns>
        public System.Windows.Controls.Image GetSelectedBusinessIcon()
        {
            return (new TroubleShootingSelectedIcon());
        }

        /// <summary>
        /// 获取业务模块的识别Tag
        /// </summary>
        /// <returns>业务模块的识别Tag</returns>
        public object GetBusinessIdentifyTag()
        {
            return Helper.TroubleShootingIdentifyTag;
        }

        /// <summary>
        /// 获取业务菜单级别
        /// </summary>
        /// <returns>业务菜单级别</returns>
        public int GetBusinessMeunLevel()
        {
            return 20;
        }
    }
}
