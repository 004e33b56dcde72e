/*
 * Backs the home screen's navigation menu with nine commands. Each command, when executed,
 * broadcasts a ModuleActivateRequestMessageEx carrying one ModulePageType through the default MVVM
 * Light messenger. Whatever recipient has registered for that message type decides how to open the
 * module, so the page type sent is the only contract between this view model and the shell.
 * Commands are built lazily on the first read of their property and then cached. None of them has
 * a can-execute check, so bound controls stay enabled. The constructor also resolves a notify
 * service from the service locator.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Threading;

namespace Evlelia.ViewModel
{
    public class HomeViewModel : ViewModelBase
    {
        #region

        /// <summary>
        /// Static, so one reference is shared by every HomeViewModel, and each constructor call
        /// overwrites it with whatever the locator returns at that moment.
        /// </summary>
        private static INotifyService _notifyService;
        public HomeViewModel()
        {
            // ServiceLocator.Current must have its provider set before the first instance is
            // created, and GetInstance throws when the type cannot be resolved, which aborts
            // construction of the view model.
            _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
        }
        #endregion

        #region 导航菜单

        /// <summary>
        /// Backing field for the lazily created command; it stays null until the property is first
        /// read.
        /// </summary>
        private RelayCommand _showDeviceManageCommand;

        /// <summary>
        /// Gets the ShowDeviceManageCommand.
        /// </summary>
        public RelayCommand ShowDeviceManageCommand
        {
            get
            {
                // The ?? hands back the cached command after the first read, so every binding to
                // this property gets the same RelayCommand instance rather than a new one per
                // access.
                return _showDeviceManageCommand
                    ?? (_showDeviceManageCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Send delivers the message to every recipient
                                              // registered for ModuleActivateRequestMessageEx on
                                              // Messenger.Default; with no recipient registered
                                              // the call does nothing, and the command never
                                              // learns whether a module opened.
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.Device));
                                          }));
            }
        }

        private RelayCommand _showDocumentResearchCommand;
        /// <summary>
        /// Gets the ShowDocumentResearchCommand.
        /// </summary>
        public RelayCommand ShowDocumentResearchCommand
        {
            get
            {
                return _showDocumentResearchCommand
                    ?? (_showDocumentResearchCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Sends the Document page type; ShowEvleliaCommand
                                              // further down sends this same value.
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.Document));
                                          }));
            }
        }

        private RelayCommand _showTroubleShootingCommand;
        /// <summary>
        /// Gets the ShowTroubleShootingCommand.
        /// </summary>
        public RelayCommand ShowTroubleShootingCommand
        {
            get
            {
                return _showTroubleShootingCommand
                    ?? (_showTroubleShootingCommand = new RelayCommand(
                                          () =>
                                          {
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.TroubleShooting));
                                          }));
            }
        }

        private RelayCommand _showConsoleCommand;

        /// <summary>
        /// Gets the ShowConsoleCommand.
        /// </summary>
        public RelayCommand ShowConsoleCommand
        {
            get
            {
                return _showConsoleCommand
                    ?? (_showConsoleCommand = new RelayCommand(
                                          () =>
                                          {
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.Console));
                                          }));
            }
        }

        private RelayCommand _showPilotDeploymentCommand;

        /// <summary>
        /// Gets the ShowPilotDeploymentCommand.
        /// </summary>
        public RelayCommand ShowPilotDeploymentCommand
        {
            get
            {
                return _showPilotDeploymentCommand
                    ?? (_showPilotDeploymentCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The commands differ only in the ModulePageType
                                              // they pass, so this argument alone selects which
                                              // module is requested.
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.PilotDeployment));
                                          }));
            }
        }


        private RelayCommand _showMaintenanceCommand;
        /// <summary>
        /// Gets the ShowMaintenanceCommand.
        /// </summary>
        public RelayCommand ShowMaintenanceCommand
        {
            get
            {
                return _showMaintenanceCommand
                    ?? (_showMaintenanceCommand = new RelayCommand(
                                          () =>
                                          {
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.Maintenance));
                                          }));
            }
        }

        private RelayCommand _showEvleliaCommand;
        /// <summary>
        /// Gets the ShowEvleliaCommand.
        /// </summary>
        public RelayCommand ShowEvleliaCommand
        {
            get
            {
                return _showEvleliaCommand
                    ?? (_showEvleliaCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Sends ModulePageType.Document, the same request
                                              // ShowDocumentResearchCommand sends, so both
                                              // commands ask for the same module.
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.Document));
                                          }));
            }
        }

        private RelayCommand _showCommonToolsCommand;
        /// <summary>
        /// Gets the ShowCommonToolsCommand.
        /// </summary>
        public RelayCommand ShowCommonToolsCommand
        {
            get
            {
                return _showCommonToolsCommand
                    ?? (_showCommonToolsCommand = new RelayCommand(
                                          () =>
                                          {
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.CommonTools));
                                          }));
            }
        }

        private RelayCommand _showCloudChartCommand;
        /// <summary>
        /// Gets the ShowCloudChartCommand.
        /// </summary>
        public RelayCommand ShowCloudChartCommand
        {
            get
            {
                return _showCloudChartCommand
                    ?? (_showCloudChartCommand = new RelayCommand(
                                          () =>
                                          {
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.CloudChart));
                                          }));
            }
        }

        private RelayCommand _showCloudSyncCommand;
        /// <summary>
        /// Gets the ShowCloudSyncCommand.
        /// </summary>
        public RelayCommand ShowCloudSyncCommand
        {
            get
            {
                return _showCloudSyncCommand
                    ?? (_showCloudSyncCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Like the other commands, this returns as soon as
                                              // the message is sent and keeps no state of its own.
                                              Messenger.Default.Send<ModuleActivateRequestMessageEx>(new ModuleActivateRequestMessageEx(ModulePageType.CloudSync));
                                          }));
            }
        }
        #endregion


    }
}
