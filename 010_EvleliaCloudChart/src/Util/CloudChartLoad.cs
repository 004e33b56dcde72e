/*
 * Publishes the chart module to a host through MEF: the Export attribute registers the class under
 * IBusinessLoad, so a composing host can pick it up without a direct reference. Init registers the
 * view models through ViewModelLocator.RegItems. The remaining members hand the host the page,
 * icons, display name, identifying tag and menu level, taking the assembly name and tag from
 * Helper. UnInit does nothing, and CanCloseApplication never blocks shutdown.
 */
using Evlelia.CloudChart.Controls;
using Evlelia.CloudChart.View;
using Evlelia.CloudChart.ViewModel;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Xml.XPath;
using System.Windows.Controls;


namespace Evlelia.CloudChart.Util
{
    /// <summary>
    /// 业务模块插件加载器
    /// </summary>
    [Export(typeof(IBusinessLoad))]
    public class CloudChartLoad : IBusinessLoad
    {
        #region IBusinessLoad 成员

        /// <summary>
        /// 初始化模块
        /// </summary>
        public void Init()
        {
            ViewModelLocator.RegItems();
        }

        /// <summary>
        /// 业务模块内容
        /// </summary>
        public UserControl Content
        {
            // Each read builds a new CloudChartMainPage, so every access gets a fresh page that
            // reloads the magnifier preference in its constructor.
            get { return new CloudChartMainPage(); }
        }

        /// <summary>
        /// 业务模块反初始化
        /// </summary>
        public void UnInit()
        {

        }

        public ModulePageType Type
        {
            get { return ModulePageType.CloudChart; }
        }

        public Assembly GetBusinessAssembly()
        {
            return System.Reflection.Assembly.GetExecutingAssembly();
        }

        public string GetBusinessName()
        {
            return "根叔云图";
        }

        /// <summary>
        /// 获取业务模块图标Url
        /// </summary>
        /// <returns></returns>
        public string GetBusinessIconUrl()
        {
            // Builds a WPF pack URI into this assembly's resources, with Helper.AssemblyName as
            // the component part.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/ico_PluginCleaner.png", Helper.AssemblyName);
        }

        /// <summary>
        /// 获取业务模块图标
        /// </summary>
        /// <returns></returns>
        public System.Windows.Controls.Image GetBusinessIcon()
        {
            return new CloudChartIcon();
        }
        public System.Windows.Controls.Image GetSelectedBusinessIcon()
        {
            return new CloudChartSelectedIcon();
        }

        /// <summary>
        /// 获取业务模块标识符
        /// </summary>
        /// <returns></returns>
        public object GetBusinessIdentifyTag()
        {
            // Returns the same static instance on every call, so it can be compared by reference.
            return Helper.CloudChartIdentifyTag;
        }

        /// <summary>
        /// 获取业务模块在菜单里的级别
        /// </summary>
        /// <returns>从1開始</returns>
        public int GetBusinessMeunLevel()
        {
            return 60;
        }

        #endregion
        #region ICanClose 成员

        public bool CanCloseApplication(ref string msg)
        {
            // Always allows the application to close and leaves msg unchanged.
            return true;
        }

        #endregion
    }
}
