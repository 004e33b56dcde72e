/*
 * Backs a read-only dialog that shows one script's text. InitParams stores the window, copies the
 * script's content (or a placeholder when it has none) and sets the title; the minimize and close
 * commands then act on that window.
 */
using Evlelia.TroubleShooting.Model;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using Microsoft.Windows.Shell;
using GalaSoft.MvvmLight;
using Evlelia.TroubleShooting.Model.GatherScript;
using log4net;

namespace Evlelia.TroubleShooting.ViewModel
{
    public class CheckCustomScriptViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CheckCustomScriptViewModel));

        /// <summary>
        /// 方法：初始化
        /// </summary>
        /// <param name="win"></param>
        /// <param name="scriptDetail"></param>
        /// <param name="title"></param>
        public void InitParams(Window win, ScriptDetail scriptDetail, string title = "")
        {
            Win = win;
            // scriptDetail must not be null; a null or empty ScriptContent shows the literal "no
            // content" instead, so the view never gets empty text.
            ScriptContent = string.IsNullOrEmpty(scriptDetail.ScriptContent) ? "no content" : scriptDetail.ScriptContent;
            Title = title;
        }
        /// <summary>
        /// 属性：当前窗体
        /// </summary>
        public Window Win { get; private set; }
        private string _title = string.Empty;
        /// <summary>
        /// 属性：当前窗体标题
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            internal set
            {
                // Set raises PropertyChanged only when the value differs, so reopening with the
                // same title sends no notice.
                Set(() => Title, ref _title, value);
            }
        }

        private string _scriptContent = string.Empty;
        /// <summary>
        /// 属性：脚本内容
        /// </summary>
        public string ScriptContent
        {
            get
            {
                return _scriptContent;
            }
            internal set
            {
                // The setter is internal, so only code in this assembly, such as InitParams, can
                // change the text.
                Set(() => ScriptContent, ref _scriptContent, value);
            }
        }
        private RelayCommand _minimizeCommand;
        /// <summary>
        /// 命令：窗口最小化
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Created once on first read; minimizing is skipped while no window has been
                // passed in.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }

        private RelayCommand _closeCommand;
        /// <summary>
        /// 命令：窗口关闭
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        // Closes the modal dialog with a false result; Win must have been shown
                        // with ShowDialog.
                        Win.DialogResult = false;
                    }
                }));
            }
        }
    }
}
