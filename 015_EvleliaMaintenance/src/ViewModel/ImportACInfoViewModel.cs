/*
 * Backs a modal dialog where the user picks one file path, held in ACInfoText, and then confirms
 * or cancels. InitParam must pass in the hosting Window first, because the confirm and close
 * commands only act when Win is set. ChooseACInfoCommand fills the path from a file dialog.
 * ConfirmCommand rejects an empty path with a localized notice, and both confirm and close report
 * the outcome through the window's DialogResult.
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
    public class ImportACInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so all instances share one service, and each new instance replaces the service
        /// used by all of them.
        /// </summary>
        private static INotifyService _notifyService;   //消息提示服务

        public ImportACInfoViewModel(INotifyService notifyService)
        {
            _notifyService = notifyService;
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        public void InitParam(Window window, string title = "")
        {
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
            // MvvmLight's Set raises PropertyChanged for "Title" only when the new value differs
            // from the stored one.
            set { Set("Title", ref _title, value); }
        }

        private string _acInfoText = string.Empty;
        /// <summary>
        /// ac主文件路径
        /// </summary>
        public string ACInfoText
        {
            get { return _acInfoText; }
            set { Set("ACInfoText", ref _acInfoText, value); }
        }

        private RelayCommand _confirmCommand;

        /// <summary>
        /// 确认
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                // Built on first read and then cached, so bindings always get the same
                // RelayCommand instance.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    // Only checks that a path is set, and treats null and empty alike; the file is
                    // neither checked for existence nor opened here, and the dialog stays open
                    // after the notice.
                    if (string.IsNullOrEmpty(ACInfoText))
                    {
                        _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_trackTraffic_ACTip"), "通知", null);
                        return;
                    }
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
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        CloseWindow(false);
                    }
                }));
            }
        }

        private RelayCommand _chooseACInfoCommand;
        /// <summary>
        /// 选择ACmain.log
        /// </summary>
        public RelayCommand ChooseACInfoCommand
        {
            get
            {
                return _chooseACInfoCommand ?? (_chooseACInfoCommand = new RelayCommand(() =>
                {
                    //引入对话框控件

                    OpenFileDialog openFileDialog = new OpenFileDialog();

                    //设置打开对话框

                    openFileDialog.Title = "选择文件";

                    // Entries are display-text/pattern pairs separated by '|', and FilterIndex is
                    // 1-based, so index 1 shows the .txt pattern first.
                    openFileDialog.Filter = "文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";

                    openFileDialog.FileName = string.Empty;

                    openFileDialog.FilterIndex = 1;

                    // Makes the dialog restore the process's current directory when it closes, so
                    // browsing elsewhere does not change how relative paths resolve.
                    openFileDialog.RestoreDirectory = true;



                    //执行打开文件操作

                    var result = openFileDialog.ShowDialog();
                    //判断对话框的执行结果

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    var filepath = openFileDialog.FileName;

                    this.ACInfoText = filepath;
                }));
            }
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void CloseWindow(bool value)
        {
            // On a window shown with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return this value: true from confirm, false from close.
            Win.DialogResult = value;
        }
    }
}
