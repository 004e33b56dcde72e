/*
 * Lets the user pick devices from an inspection result list and export a Word report for each
 * selected device's check logs into a chosen folder. InitParam supplies the result list, log list,
 * title and window. The selection command keeps IsAllSelect in step with the rows. The confirm
 * command checks that something is selected, asks for a folder, matches selected rows to logs by
 * IP address and writes one report per match. It then reports full or partial success and may open
 * the folder; exceptions inside the commands are logged rather than thrown.
 */
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Maintenance.Model;
using log4net;
using System.IO;
using Evlelia.Maintenance.Util;
using System.Windows.Forms;
using Evlelia.Common.ServicesExport.Interface;
using System.Diagnostics;
using System.Threading;

namespace Evlelia.Maintenance.ViewModel
{
    public class ServerInspectionExportAllResultViewModel:ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ServerInspectionExportAllResultViewModel));
        /// <summary>
        /// Static, so every instance shares the service passed to the most recent constructor call.
        /// </summary>
        private static INotifyService _notifyService;

        private ObservableCollection<ServerInspectionCheckItem> _serverInspectionAllCheckResultList;
        private ObservableCollection<ServerInspectionCheckLog> _serverInspectionCheckLogList;

        private string _title;
        private bool _isAllSelect;

        /// <summary>
        /// Holds the chosen export folder; it is reassigned for each matching log.
        /// </summary>
        private string serverCheckLogExportReportPath = string.Empty;

        public ServerInspectionExportAllResultViewModel(INotifyService notifyService)
        {
            _notifyService = notifyService;
        }

        public ObservableCollection<ServerInspectionCheckItem> ServerInspectionAllCheckResultList
        {
            get
            {
                return _serverInspectionAllCheckResultList;
            }
            set
            {
                Set(() => ServerInspectionAllCheckResultList, ref _serverInspectionAllCheckResultList, value);
            }
        }
        public ObservableCollection<ServerInspectionCheckLog> ServerInspectionCheckLogList
        {
            get
            {
                return _serverInspectionCheckLogList;
            }
            set
            {
                Set(() => ServerInspectionCheckLogList, ref _serverInspectionCheckLogList, value);
            }
        }

        public string Title
        {
            get { return _title; }
            set { Set(()=>Title,ref _title,value);}
        }

        public bool IsAllSelect
        {
            get { return _isAllSelect; }
            set { Set("IsAllSelect",ref _isAllSelect,value);}
        }

        public Window Win { get; private set; }


        /// <summary>
        /// The log list is taken only when resultList is non-null; with a null resultList, both
        /// lists keep their earlier values.
        /// </summary>
        public void InitParam(Window window, ObservableCollection<ServerInspectionCheckItem> resultList,ObservableCollection<ServerInspectionCheckLog> logList,string title)
        {
            Title = title;

            Win = window;
            if (resultList != null)
            {
                ServerInspectionAllCheckResultList = resultList;
                ServerInspectionCheckLogList = logList;
            }
        }

        /// <summary>
        /// Maps a Hapi code to the success flag WordHelper takes. 0 gives true, and any other
        /// value, such as 3 or -1, gives false.
        /// </summary>
        private bool GetCurrentRowCheckIsSucceed(int code)
        {
            bool re=false;
            if (code == 0)
            {
                re = true;
            }
            else
            {
                re = false;
            }
            return re;                          
        }

        /// <summary>
        /// Returns true as soon as one row is selected; an empty list gives false.
        /// </summary>
        private bool ConfirmIsChooseDevice()
        {
            bool re = false;
            foreach (var item in ServerInspectionAllCheckResultList)
            {
                if (item.IsSelectedDevice)
                {
                    re = true;
                    break;
                }
            }
            return re;
        }

        private RelayCommand _checkResultSelectionChangedCommand;
        public RelayCommand CheckResultSelectionChangedCommand
        {
            get
            {
                return _checkResultSelectionChangedCommand ?? (_checkResultSelectionChangedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Stops at the first unselected row and clears IsAllSelect. IsAllSelect is
                        // set true only when every row is selected or the list is empty. For rows
                        // selected, unselected, selected, it ends false after the second row.
                        foreach (var item in ServerInspectionAllCheckResultList)
                        {
                            if (!item.IsSelectedDevice)
                            {
                                IsAllSelect = false;
                                return;
                            }
                        }
                        IsAllSelect = true;
                    }
                    catch (System.Exception ex)
                    {
                        Lgr.Error(ex.Message);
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
                    try
                    {
                        // With nothing selected, an error notice is shown and no folder dialog
                        // opens.
                        if (!ConfirmIsChooseDevice())
                        {
                            _notifyService.ShowError("请至少选择一台设备！", "错误", null);
                            return;
                        }

                        // Starts true, and only a failed report turns it false. If no selected row
                        // matches any log, no report is written and the full-success message still
                        // appears.
                        bool flag = true;//导出成功标识，默认导出成功

                        var dialog = new FolderBrowserDialog();
                        dialog.Description = "选择导出目录";
                        // Cancelling the folder dialog returns before any report is written or any
                        // message is shown.
                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            foreach (var item in ServerInspectionAllCheckResultList)
                            {
                                if (item.IsSelectedDevice)
                                {
                                    // Every log whose AddressIP equals the row's IpAddress gets
                                    // its own report, so two logs for one IP produce two reports.
                                    // A selected row with no matching log adds nothing.
                                    foreach (var step in ServerInspectionCheckLogList)
                                    {
                                        if (item.IpAddress == step.AddressIP)
                                        {
                                            serverCheckLogExportReportPath = dialog.SelectedPath;
                                            // The chosen folder is created if it does not exist.
                                            DirectoryInfo di = new DirectoryInfo(serverCheckLogExportReportPath);
                                            if (!di.Exists)
                                            {
                                                di.Create();
                                            }                                                
                                            // WordHelper returns false for a failed report; the
                                            // success flag it receives comes from the log's Hapi
                                            // code.
                                            var result = Evlelia.Maintenance.Util.WordHelper.CreateWordReportWithCheckLog(step, serverCheckLogExportReportPath, GetCurrentRowCheckIsSucceed(step.Hapi.Code));
                                            if (!result)
                                            {
                                                flag = false;
                                            }
                                        }
                                    }
                                }
                            }                           
                        }
                        else//单击取消停止继续执行
                        {
                            return;
                        }

                        string strMessage=string.Empty;

                        // One failure among, say, three reports is enough to pick the
                        // partial-success wording.
                        if (flag)//全部导出成功
                        {
                            strMessage = "巡检结果全部导出成功，是否打开目录查看相关内容？";
                        }
                        else//部分导出失败
                        {
                            strMessage = "巡检结果部分导出成功，是否打开目录查看相关内容？";
                        }

                        // The folder is opened only if the user confirms.
                        if (_notifyService.ShowConfirm(strMessage, "请确认", null))
                        {
                            try
                            {
                                // Process.Start with a folder path opens it through the shell. It
                                // runs on a separate thread, and this command then sleeps one
                                // second before returning.
                                Thread openThread = new Thread(() => { Process.Start(dialog.SelectedPath); });   
                                openThread.Start();

                                Thread.Sleep(1000);
                            }
                            catch (System.Exception ex)
                            {
                                // A failure opening the folder is logged with the full exception
                                // and leaves the export result unchanged.
                                Lgr.Error(ex);
                            }
                        }
                        
                    }
                    catch (System.Exception ex)
                    {
                        // Any other exception is logged by message only. Reports already written
                        // stay in place, and no summary is shown.
                        Lgr.Error(ex.Message);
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
                    try
                    {
                        if (Win != null)
                        {
                            // Setting DialogResult to false closes a window shown with ShowDialog;
                            // any exception it throws is logged.
                            Win.DialogResult = false;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Created once and cached; minimizing needs the window stored by InitParam.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        System.Windows.SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }
    }
}
