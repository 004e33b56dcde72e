/*
 * Backs a read-only dialog that lists several scripts. InitParams hands in the window, the script
 * collection and a title; SciptDetails exposes the collection for display, and the minimize and
 * close commands act on the stored window.
 */
using Evlelia.TroubleShooting.Model;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using Microsoft.Windows.Shell;
using GalaSoft.MvvmLight;
using Evlelia.TroubleShooting.Model.GatherScript;
using System.Collections.ObjectModel;
using log4net;

namespace Evlelia.TroubleShooting.ViewModel
{
    /// <summary>
    /// 查看脚本页面数据
    /// </summary>
    public class CheckFrozenScriptViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof (CheckFrozenScriptViewModel));

        /// <summary>
        /// 方法：初始化
        /// </summary>
        /// <param name="win"></param>
        /// <param name="scriptDetails"></param>
        /// <param name="title"></param>
        public void InitParams(Window win,ObservableCollection<ScriptDetail> scriptDetails, string title = "")
        {
            Win = win;
            // Keeps the caller's collection itself, not a copy, so items the caller later adds or
            // removes show up in the dialog; a null argument replaces the default empty collection
            // with null.
            SciptDetails = scriptDetails;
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
                Set(() => Title, ref _title, value);
            }
        }
        /// <summary>
        /// Starts as an empty collection, so the property is not null before InitParams runs.
        /// </summary>
        private ObservableCollection<ScriptDetail> _scriptDetails = new ObservableCollection<ScriptDetail>();
        /// <summary>
        /// 属性：脚本集合
        /// </summary>
        public ObservableCollection<ScriptDetail> SciptDetails
        {
            get
            {
                return _scriptDetails;
            }
            internal set
            {
                // Set notifies only when a different collection instance is assigned; changes
                // inside the same collection are reported by the collection itself.
                Set(() => SciptDetails, ref _scriptDetails, value);
            }
        }
        private RelayCommand _minimizeCommand;

        /// <summary>
        /// 命令：窗体最小化
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Created on first read and then reused; it does nothing until InitParams has
                // supplied a window.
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
        /// 命令：关闭窗体
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        // Setting DialogResult closes the dialog and makes ShowDialog return
                        // false; this needs a window that was shown modally.
                        Win.DialogResult = false;
                    }
                }));
            }
        }
    }
}
