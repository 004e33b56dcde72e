/*
 * Terminal view model that exposes one console-property command, created lazily, and holds a
 * ConsoleMessageService for its dialogs.
 */
#region

using System;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Console.Util;
using Dart.Emulation;
using Evlelia.Console.Model;
using System.Windows.Forms;
#endregion

namespace Evlelia.Console.ViewModel
{
    /// <summary>
    /// 仿真终端VM
    /// </summary>
    public class ConsoleVTViewModel : ViewModelBase
    {

        public ConsoleVTViewModel()
        {
        }
     

        /// <summary>
        /// Stays null until ConsolePropertyCommand is first read; the ?? assignment then caches one
        /// RelayCommand for every later read.
        /// </summary>
        private RelayCommand _consolePropertyCommand;
        /// <summary>
        /// Constructed together with the view model, so the service locator must already provide
        /// INotifyService when this view model is created.
        /// </summary>
        private ConsoleMessageService MessageService = new ConsoleMessageService();

        /// <summary>
        ///     控制台属性设置命令
        /// </summary>
        public RelayCommand ConsolePropertyCommand
        {
            get
            {
                return _consolePropertyCommand ?? (_consolePropertyCommand = new RelayCommand(() =>
                {
                }));
            }
        }

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(ConsoleVTViewModel));
    }
}
