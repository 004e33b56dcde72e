/*
 * Registers the pilot deployment module with the host shell through MEF as an IBusinessLoad. The
 * host asks it for its name, icons, menu level and page content. It calls Init to register the
 * view model locator and load the XML settings, and UnInit to clean up. Before the application
 * closes, CanCloseApplication scans the business service's reboot, backup and upgrade lists and
 * refuses while any job is still active.
 */
using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using Evlelia.Common.Model.LocalResource;
using Evlelia.PilotDeployment.Controls;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Resources.Dictionary;
using Evlelia.PilotDeployment.Service;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.View;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Controls;
using System;

namespace Evlelia.PilotDeployment
{
    [Export(typeof(IBusinessLoad))]
    public class PilotDeploymentLoad : IBusinessLoad
    {

        #region  IBusinessLoad接口

        /// <summary>
        /// Checks the reboot, backup and upgrade lists in that order and returns at the first
        /// active item, so msg describes only the first kind of job found. msg is left unchanged
        /// when the result is true, and empty lists give true.
        /// </summary>
        public bool CanCloseApplication(ref string msg)
        {
            var pilotDeploymentBusinessService = ServiceLocator.Current.GetInstance<IPilotDeploymentBusinessService>();
            var deviceSettingList = pilotDeploymentBusinessService.GetDeviceRebootList();
            foreach (long key in deviceSettingList.Keys)
            {
                DataGridItemDeviceRebootDevice datagriditem = deviceSettingList[key];
                if (datagriditem.RebootState == RebootState.Starting || datagriditem.RebootState == RebootState.Running)
                {
                    // The text comes from LocalMessageManager by numeric id, and each kind of job
                    // has its own id.
                    msg = LocalMessageManager.Instance.GetMessage(220030002);
                    return false;
                }
            }
            var deviceBackUpSettingList = pilotDeploymentBusinessService.GetDeviceBackupList();
            foreach (long key in deviceBackUpSettingList.Keys)
            {
                DataGridItemDeviceBackupUpload datagriditem = deviceBackUpSettingList[key];
                if (datagriditem.RunningState == DeviceBackupState.Starting || datagriditem.RunningState == DeviceBackupState.Running)
                {
                    msg = LocalMessageManager.Instance.GetMessage(220000036);
                    return false;
                }
            }
            var deviceUploadList = pilotDeploymentBusinessService.GetDeviceUploadList();
            foreach (long key in deviceUploadList.Keys)
            {
                DataGridItemDeviceVersionUpload datagriditem = deviceUploadList[key];
                // Unlike reboots and backups, an upgrade in the Stoping state also blocks closing.
                if (datagriditem.RunningState == DeviceRunningState.Starting || datagriditem.RunningState == DeviceRunningState.Running || datagriditem.RunningState == DeviceRunningState.Stoping)
                {
                    msg = LocalMessageManager.Instance.GetMessage(220020007);
                    return false;
                }
            }

            return true;
        }

        public Assembly GetBusinessAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        public string GetBusinessName()
        {
            return "开局助手";
        }

        public string GetBusinessIconUrl()
        {
            // GetName().Name yields the same simple name that the context menus take from
            // FullName.
            return string.Format("pack://application:,,,/{0};component/Resources/Images/360AntiVirus.png", Assembly.GetExecutingAssembly().GetName().Name);
        }
        public Image GetBusinessIcon()
        {
            return new PilotDeploymentIcon();
        }

        public Image GetSelectedBusinessIcon()
        {
            return new PilotDeploymentSelectedIcon();
        }

        public object GetBusinessIdentifyTag()
        {
            return Util.Helper.PilotDeploymentIdentifyTag;
        }

        public int GetBusinessMeunLevel()
        {
            return 40;
        }

        public void Init()
        {
            try
            {
                // The locator is registered before the business service is resolved and asked to
                // load its XML settings.
                PilotDeploymentVmLocator.RegestPilotDeploymentVmLocator();
                var pilotDeploymentBusinessService = ServiceLocator.Current.GetInstance<IPilotDeploymentBusinessService>();
                pilotDeploymentBusinessService.InitXml();
            }
            catch (Exception e)
            {
                // A failure in either step is logged and swallowed, so Init never throws to the
                // host.
                Lgr.Error(e);
            }
        }

        public void UnInit()
        {
            // Counterpart of the registration done in Init.
            PilotDeploymentVmLocator.CleanUp();
        }

        public UserControl Content
        {
            get
            {
                // Each read builds a new page instance rather than returning a cached one.
                return new PilotDeploymentMainPage();
            }
        }

        public ModulePageType Type
        {
            get
            {
                return ModulePageType.ContentFrame;
            }
        }
        #endregion
        /// <summary>
        /// Static logger shared by all instances; as a static field it is initialised before Init
        /// can use it.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(PilotDeploymentLoad));
   }
}
