/*
 * Backs the dialog that sets the output folder. InitParam supplies the window, the current path
 * and the notification service. The user can type the path or pick it with the Windows Forms
 * folder browser. Confirm passes the path to SetSavePathEvent subscribers only when the folder
 * exists; otherwise it shows a notice and the dialog stays open.
 */
#region

using System.IO;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using Microsoft.Windows.Shell;
using Button = System.Windows.Controls.Button;
using DataFormats = System.Windows.Forms.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

#endregion

namespace Evlelia.CommonTools.ConfigTranslationTool.ViewModel
{
    public class SetSavePathViewModel : ViewModelBase
    {
        /// <summary>
        /// Receives the confirmed folder path.
        /// </summary>
        public delegate void SetSavePathEventHandler(string newSavePath);

        /// <summary>
        /// Static, so every instance shares the service passed to the most recent InitParam call.
        /// </summary>
        private static INotifyService _notifyService;

        public event SetSavePathEventHandler SetSavePathEvent;

        public SetSavePathViewModel()
        {
            Title = "设置输出目录";
        }

        /// <summary>
        /// Must run before Confirm, which uses both Win and the notification service.
        /// </summary>
        public void InitParam(Window win, string savePath, INotifyService notifyService)
        {
            Win = win;
            SavePath = savePath;
            _notifyService = notifyService;
        }

        public Window Win { get; private set; }

        public string Title { get; private set; }

        private static readonly ILog Lgr = LogManager.GetLogger(typeof (SetSavePathViewModel));
        private string _savePath = string.Empty;

        /// <summary>
        /// SavePath
        /// </summary>
        public string SavePath
        {
            get { return _savePath; }
            set
            {
                // Raises PropertyChanged only when the value actually changes.
                if (_savePath == value) return;
                _savePath = value;
                RaisePropertyChanged(() => SavePath);
            }
        } // SavePath

        #region OperationCommand

        private RelayCommand _browsePathCommand;

        public RelayCommand BrowsePathCommand
        {
            get
            {
                return _browsePathCommand ?? (_browsePathCommand = new RelayCommand(() =>
                {
                    using (var fbd = new FolderBrowserDialog())
                    {
                        // If the user cancels the browser, the current path is kept.
                        if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            SavePath = fbd.SelectedPath;
                        }
                    }
                }));
            }
        }

        private RelayCommand _confirmCommand;

        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        // Empty, whitespace-only or nonexistent folders are rejected, so a path to
                        // a deleted folder shows the notice. Subscribers receive the path before
                        // the dialog closes.
                        if (!string.IsNullOrWhiteSpace(SavePath) && Directory.Exists(SavePath))
                        {
                            SetSavePathEvent(SavePath);
                            Win.DialogResult = true;
                        }
                        else
                        {
                            _notifyService.ShowInfo("输出目录错误！", "通知", null);
                        }
                    }
                }));
            }
        }

        private RelayCommand _closeCommand;

        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    // A false result closes the dialog without raising SetSavePathEvent, so
                    // subscribers never see a path typed before the cancel.
                    if (Win != null) Win.DialogResult = false;
                }));
            }
        }

        /// <summary>
        ///MinimizeCommand
        /// </summary>
        private RelayCommand _minimizeCommand;

        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null) SystemCommands.MinimizeWindow(Win);
                }));
            }
        }
        #endregion
    }
}
