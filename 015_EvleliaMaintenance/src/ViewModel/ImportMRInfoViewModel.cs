/*
 * Backs a modal dialog that collects six file paths (ping, MR, mesh, link, MR message and MR
 * configuration files), each filled by its own file-picker command and shown through a bindable
 * string property. InitParam must supply the hosting Window before confirming or closing can end
 * the dialog, since both commands only act when Win is set. ConfirmCommand checks the six paths in
 * a fixed order and stops at the first empty one with a localized notice. Once all six are set, it
 * closes the window with DialogResult true, and the caller reads the paths back from the
 * properties.
 */
using System.ComponentModel.Composition;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.LocalResource;
using System.Windows.Forms;

namespace Evlelia.Maintenance.ViewModel
{
    public class ImportMRInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so all instances share one notification service, and constructing another
        /// instance replaces the one the earlier instances use.
        /// </summary>
        private static INotifyService _notifyService;   //消息提示服务

        public ImportMRInfoViewModel(INotifyService notifyService)
        {
            _notifyService = notifyService;
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        public void InitParam(Window window, string title = "")
        {
            // Win stays null until this runs, and while it is null the confirm and close commands
            // do nothing visible. The title defaults to an empty string when omitted.
            Win = window;
            Title = title;

        }

        /// <summary>
        /// 窗体对象
        /// </summary>
        public Window Win { get; private set; }

        private string _title = string.Empty;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            // MvvmLight's Set stores the value and raises PropertyChanged only when it actually
            // changes. Each path property below follows the same pattern with its own property
            // name string, which must match the property name for bindings to refresh.
            set { Set("Title", ref _title, value); }
        }

        private string _pingInfoText = string.Empty;
        /// <summary>
        /// ping.log路径
        /// </summary>
        public string PingInfoText
        {
            get { return _pingInfoText; }
            // Written by ChoosePingInfoCommand and checked first by ConfirmCommand.
            set { Set("PingInfoText", ref _pingInfoText, value); }
        }

        private string _mRInfoText = string.Empty;
        /// <summary>
        /// mr.log路径
        /// </summary>
        public string MRInfoText
        {
            get { return _mRInfoText; }
            // Written by ChooseMRInfoCommand and checked second by ConfirmCommand.
            set { Set("MRInfoText", ref _mRInfoText, value); }
        }

        private string _mESHInfoText = string.Empty;
        /// <summary>
        /// mesh.log路径
        /// </summary>
        public string MESHInfoText
        {
            get { return _mESHInfoText; }
            // Written by ChooseMESHInfoCommand and checked third by ConfirmCommand.
            set { Set("MESHInfoText", ref _mESHInfoText, value); }
        }

        private string _linkInfoText = string.Empty; 
        /// <summary>
        /// Link.txt路径
        /// </summary>
        public string LinkInfoText
        {
            get { return _linkInfoText; }
            // Written by ChooseLinkInfoCommand and checked fourth by ConfirmCommand.
            set { Set("LinkInfoText", ref _linkInfoText, value); }
        }

        private string _mRMessageInfoText = string.Empty;
        /// <summary>
        /// MRMessage.TXT路径
        /// </summary>
        public string MRMessageInfoText
        {
            get { return _mRMessageInfoText; }
            // Written by ChooseMRMessageInfoCommand and checked fifth by ConfirmCommand.
            set { Set("MRMessageInfoText", ref _mRMessageInfoText, value); }
        }


        private string _mConfigureInfoText = string.Empty;
        /// <summary>
        /// MRconfigue.xml路径
        /// </summary>
        public string MRConfigureInfoText
        {
            get { return _mConfigureInfoText; }
            // Written by ChooseMRConfigureInfoCommand, whose picker offers XML files first, and
            // checked last by ConfirmCommand.
            set { Set("MRConfigureInfoText", ref _mConfigureInfoText, value); }
        }

        private RelayCommand _confirmCommand;

        /// <summary>
        /// 确认
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding shares one
                // instance.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    // Checks stop at the first missing path, so only one notice is shown per
                    // click. For example, if both the ping and link paths are empty, only the ping
                    // notice appears, and the link notice appears on the next click after a ping
                    // file is chosen. Null and empty strings are both treated as missing, and
                    // nothing checks that the files exist.
                    if (string.IsNullOrEmpty(PingInfoText))
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_PingMRTip"), "通知", null);
                        return;
                    }

                    if (string.IsNullOrEmpty(MRInfoText))
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_MRLogTip"), "通知", null);
                        return;
                    }

                    if (string.IsNullOrEmpty(MESHInfoText))
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_MESHTip"), "通知", null);
                        return;
                    }

                    if (string.IsNullOrEmpty(LinkInfoText))
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_LinkTip"), "通知", null);
                        return;
                    }

                    if (string.IsNullOrEmpty(MRMessageInfoText))
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_MRMessageTip"), "通知", null);
                        return;
                    }

                    if (string.IsNullOrEmpty(MRConfigureInfoText))
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_MRconfigureTip"), "通知", null);
                        return;
                    }

                    // Reached only when all six paths are non-empty; without a window, validation
                    // passes silently and nothing closes.
                    if (Win != null)
                    {
                        CloseWindow(true);
                    }
                }));
            }
        }

        private RelayCommand _closeCommand;

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                // Cancelling skips all path checks and leaves whatever paths were already chosen
                // in the properties.
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        CloseWindow(false);
                    }
                }));
            }
        }

        private RelayCommand _choosePingInfoCommand;
        /// <summary>
        /// 选择ping.log
        /// </summary>
        public RelayCommand ChoosePingInfoCommand
        {
            get
            {
                return _choosePingInfoCommand ?? (_choosePingInfoCommand = new RelayCommand(() =>
                {
                    //引入对话框控件
                    
                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    //设置打开对话框

                    openFileDialog.Title = "选择文件";

                    // The filter is display-text/pattern pairs separated by '|'. FilterIndex is
                    // 1-based, so 1 selects the .txt pair, and the user can switch to all files.
                    openFileDialog.Filter = "文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";

                    openFileDialog.FileName = string.Empty;

                    openFileDialog.FilterIndex = 1;

                    // Restores the process's current directory after the dialog closes, so
                    // browsing does not change how relative paths resolve elsewhere in the
                    // program.
                    openFileDialog.RestoreDirectory = true;



                    //执行打开文件操作

                    var result = openFileDialog.ShowDialog();
                    //判断对话框的执行结果

                    if (result == DialogResult.Cancel)
                    {
                        // Only Cancel is treated as no choice; any other result takes the dialog's
                        // FileName as the new path, replacing the previous one.
                        return;
                    }
                    var filepath = openFileDialog.FileName;

                    this.PingInfoText = filepath;
                }));
            }
        }

        private RelayCommand _chooseMRInfoCommand;
        /// <summary>
        /// 选择MR.log
        /// </summary>
        public RelayCommand ChooseMRInfoCommand
        {
            get
            {
                return _chooseMRInfoCommand ?? (_chooseMRInfoCommand = new RelayCommand(() =>
                {
                    //引入对话框控件

                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    //设置打开对话框

                    openFileDialog.Title = "选择文件";

                    // Same dialog setup as the ping picker; only the property that receives the
                    // path differs.
                    openFileDialog.Filter = "文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";

                    openFileDialog.FileName = string.Empty;

                    openFileDialog.FilterIndex = 1;

                    openFileDialog.RestoreDirectory = true;



                    //执行打开文件操作

                    var result = openFileDialog.ShowDialog();
                    //判断对话框的执行结果

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    var filepath = openFileDialog.FileName;

                    this.MRInfoText = filepath;
                }));
            }
        }

        private RelayCommand _chooseMESHInfoCommand;
        /// <summary>
        /// 选择MESH.txt
        /// </summary>
        public RelayCommand ChooseMESHInfoCommand
        {
            get
            {
                return _chooseMESHInfoCommand ?? (_chooseMESHInfoCommand = new RelayCommand(() =>
                {
                    //引入对话框控件

                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    //设置打开对话框

                    openFileDialog.Title = "选择文件";

                    // Same text-first filter as the other log pickers; the chosen path goes to
                    // MESHInfoText.
                    openFileDialog.Filter = "文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";

                    openFileDialog.FileName = string.Empty;

                    openFileDialog.FilterIndex = 1;

                    openFileDialog.RestoreDirectory = true;



                    //执行打开文件操作

                    var result = openFileDialog.ShowDialog();
                    //判断对话框的执行结果

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    var filepath = openFileDialog.FileName;

                    this.MESHInfoText = filepath;
                }));
            }
        }

        private RelayCommand _chooseLinkInfoCommand;
        /// <summary>
        /// 选择link.txt
        /// </summary>
        public RelayCommand ChooseLinkInfoCommand
        {
            get
            {
                return _chooseLinkInfoCommand ?? (_chooseLinkInfoCommand = new RelayCommand(() =>
                {
                    //引入对话框控件

                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    //设置打开对话框

                    openFileDialog.Title = "选择文件";

                    // Same text-first filter; the chosen path goes to LinkInfoText.
                    openFileDialog.Filter = "文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";

                    openFileDialog.FileName = string.Empty;

                    openFileDialog.FilterIndex = 1;

                    openFileDialog.RestoreDirectory = true;



                    //执行打开文件操作

                    var result = openFileDialog.ShowDialog();
                    //判断对话框的执行结果

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    var filepath = openFileDialog.FileName;

                    this.LinkInfoText = filepath;
                }));
            }
        }

        private RelayCommand _chooseMRMessageInfoCommand;
        /// <summary>
        /// 选择MRMessage.TXT
        /// </summary>
        public RelayCommand ChooseMRMessageInfoCommand
        {
            get
            {
                return _chooseMRMessageInfoCommand ?? (_chooseMRMessageInfoCommand = new RelayCommand(() =>
                {
                    //引入对话框控件

                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    //设置打开对话框

                    openFileDialog.Title = "选择文件";

                    // Same text-first filter; the chosen path goes to MRMessageInfoText.
                    openFileDialog.Filter = "文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";

                    openFileDialog.FileName = string.Empty;

                    openFileDialog.FilterIndex = 1;

                    openFileDialog.RestoreDirectory = true;



                    //执行打开文件操作

                    var result = openFileDialog.ShowDialog();
                    //判断对话框的执行结果

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    var filepath = openFileDialog.FileName;

                    this.MRMessageInfoText = filepath;
                }));
            }
        }

        private RelayCommand _chooseMRConfigureInfoCommand;
        /// <summary>
        /// 选择MRconfigue.xml
        /// </summary>
        public RelayCommand ChooseMRConfigureInfoCommand
        {
            get
            {
                return _chooseMRConfigureInfoCommand ?? (_chooseMRConfigureInfoCommand = new RelayCommand(() =>
                {
                    //引入对话框控件

                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    //设置打开对话框

                    openFileDialog.Title = "选择文件";

                    // Unlike the other pickers, this filter lists XML files first, so FilterIndex
                    // 1 pre-selects the .xml pattern.
                    openFileDialog.Filter = "XML文件(*.xml)|*.xml|所有文件(*.*)|*.*";

                    openFileDialog.FileName = string.Empty;

                    openFileDialog.FilterIndex = 1;

                    openFileDialog.RestoreDirectory = true;



                    //执行打开文件操作

                    var result = openFileDialog.ShowDialog();
                    //判断对话框的执行结果

                    if (result == DialogResult.Cancel)
                    {
                        // Cancelling keeps the previously chosen configuration path unchanged.
                        return;
                    }
                    var filepath = openFileDialog.FileName;

                    this.MRConfigureInfoText = filepath;
                }));
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void CloseWindow(bool value)
        {
            // For a window opened with ShowDialog, assigning DialogResult closes it and becomes
            // ShowDialog's return value. Callers check Win for null before calling this.
            Win.DialogResult = value;
        }
    }
}
