/*
 * Backs the dialog for naming a new script group. The caller passes the dialog window to InitParam
 * before showing it, and the user then types a name. Confirm asks the script manager service
 * whether the name is acceptable: if so, the dialog closes with a true result; otherwise a
 * localized notice is shown and the dialog stays open. Close and minimize act on the same window.
 */
using Evlelia.TroubleShooting.Service.Interface;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using Microsoft.Windows.Shell;
using GalaSoft.MvvmLight;
using log4net;
using Evlelia.Common.Model.LocalResource;
using Evlelia.TroubleShooting.Model;

namespace Evlelia.TroubleShooting.ViewModel
{
    /// <summary>
    /// 新建节点页面数据
    /// </summary>
    public class AddScriptNodeViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(AddScriptNodeViewModel));

        private readonly INotifyService _notifyService;
        private readonly IScriptManagerService _scriptManagerService;

        /// <summary>
        /// 方法：初始化
        /// </summary>
        /// <param name="notifyService"></param>
        public AddScriptNodeViewModel(INotifyService notifyService, IScriptManagerService scriptManagerService)
        {
            _notifyService = notifyService;
            _scriptManagerService = scriptManagerService;
        }
        /// <summary>
        /// 方法：初始化参数
        /// </summary>
        /// <param name="win"></param>
        /// <param name="title"></param>
        public void InitParam(Window win, string title = "")
        {
            // Cleared on each initialization so a reused instance does not carry the previous
            // name; this also leaves Confirm disabled until a name is typed.
            OutName = string.Empty;
            Win = win;
            Title = title;
        }
        /// <summary>
        /// 属性：当前窗体
        /// </summary>
        public Window Win { get; private set; }
        /// <summary>
        /// 属性：标题
        /// </summary>
        public string Title { get; private set; }

        private string _outName = string.Empty;
        /// <summary>
        /// 属性：新名称
        /// </summary>
        public string OutName
        {
            get
            {
                return _outName;
            }
            set
            {
                // An unchanged value sends no change notice and no command re-query.
                if (_outName == value)
                {
                    return;
                }
                // After the name is stored, the confirm command is told to recheck, so its button
                // enables or disables as the text moves between empty and non-empty.
                _outName = value;
                RaisePropertyChanged(() => OutName);
                //修改用户请求状态
                ConfirmCommand.RaiseCanExecuteChanged();
            }
        }

        private RelayCommand _minimizeCommand;
        /// <summary>
        /// 命令：最小化
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Created on first read and then cached; while Win is null, before InitParam runs,
                // the command does nothing.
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
        /// 命令：关闭窗口
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        // Setting DialogResult on a dialog opened with ShowDialog closes it and
                        // makes ShowDialog return false.
                        Win.DialogResult = false;
                    }
                }));
            }
        }
        private RelayCommand _confirmCommand;
        /// <summary>
        /// 命令：确认命令
        /// </summary>

        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        // The name is accepted only when checkGroupName returns true; the dialog
                        // result then becomes true and the caller can read OutName.
                        if (_scriptManagerService.checkGroupName(OutName))
                        {
                            Win.DialogResult = true;
                        }
                        else {
                            // A rejected name leaves the dialog open and shows a localized
                            // message.
                            _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GROUP_NAME_NOT_LEGAL));
                        }
                    }
                },
                () =>{
                    // Whitespace-only names pass this check, since only null and empty are ruled
                    // out.
                    return !string.IsNullOrEmpty(OutName);
                }
                ));
            }
        }
    }
}
