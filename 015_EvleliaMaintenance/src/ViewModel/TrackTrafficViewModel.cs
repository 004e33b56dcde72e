/*
 * Runs a two-step import and then the analysis in the background. The Start command shows the MR
 * popup and then the AC popup, and cancelling either one ends it with nothing changed. It pairs
 * each chosen path with a fixed file name, marks the job as working and starts a worker thread.
 * Run copies the files into a new timestamped folder and calls the analysis service in order:
 * Initialize, SetGatherFilePath, Analysis, MakeChart. It reports progress through
 * StepOperateString and StepResult, and its finally block always clears the working flag and
 * re-enables Start.
 */
using System;
using System.IO;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.View;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Rail-transit traffic analysis: the user names the MR files (ImportMRInfoView) and the
    /// AC's AP list (ImportACInfoView); they go into a "采集信息" folder under the names
    /// TrackTrafficAnalysisService reads, which analyses them and writes the chart workbook into the
    /// "报告" folder beside it. MaintenanceLoad.CanCloseApplication reads isTrackTrafficWorking.
    /// </summary>
    public partial class TrackTrafficViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by Run's two catch blocks to record the exception before its text is shown to
        /// the user.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TrackTrafficViewModel));

        /// <summary>
        /// Shows the two import popups; ShowPopupEx returning false is read as the user cancelling.
        /// </summary>
        private readonly INotifyService _notifyService;
        /// <summary>
        /// Does the copying-independent work: analysis and chart generation over the gathered
        /// folder.
        /// </summary>
        private readonly ITrackTrafficAnalysisService _analysisService;

        /// <summary>True while an analysis runs.</summary>
        public bool isTrackTrafficWorking;

        public TrackTrafficViewModel(INotifyService notifyService, ITrackTrafficAnalysisService analysisService)
        {
            _notifyService = notifyService;
            _analysisService = analysisService;
        }

        /// <summary>
        /// Method form of the field; it is set on the calling thread just before the worker starts
        /// and cleared in Run's finally block.
        /// </summary>
        public bool IsTrackTrafficWorking()
        {
            return isTrackTrafficWorking;
        }

        /// <summary>
        /// Starts true, goes false when a run begins and goes back to true in Run's finally block,
        /// whether the run succeeded or threw.
        /// </summary>
        private bool _startEnabled = true;
        public bool StartEnabled
        {
            get { return _startEnabled; }
            set { Set(() => StartEnabled, ref _startEnabled, value); }
        }

        /// <summary>
        /// NotDesided until the first run; each run sets Run first and later Success or Fail.
        /// </summary>
        private StepTrackTrafficResultEnum _stepResult = StepTrackTrafficResultEnum.NotDesided;
        public StepTrackTrafficResultEnum StepResult
        {
            get { return _stepResult; }
            set { Set(() => StepResult, ref _stepResult, value); }
        }

        private string _stepOperateString = string.Empty;
        public string StepOperateString
        {
            get { return _stepOperateString; }
            set { Set(() => StepOperateString, ref _stepOperateString, value); }
        }

        /// <summary>
        /// Emptied at every start so an earlier run's path is not shown; set again only when
        /// MakeChart reports success.
        /// </summary>
        private string _reportFolder = string.Empty;
        /// <summary>Where the workbook was written.</summary>
        public string ReportFolder
        {
            get { return _reportFolder; }
            set { Set(() => ReportFolder, ref _reportFolder, value); }
        }

        private RelayCommand _startAnalysisCommand;
        public RelayCommand StartAnalysisCommand
        {
            get
            {
                // Built once on first read and then reused for every later read.
                return _startAnalysisCommand ?? (_startAnalysisCommand = new RelayCommand(() =>
                {
                    var mrView = new ImportMRInfoView();
                    var mr = (ImportMRInfoViewModel)mrView.DataContext;
                    mr.InitParam(mrView, "导入MR信息");
                    // The AC popup appears only after the MR popup is confirmed; a cancel at
                    // either popup returns before any state changes.
                    if (!_notifyService.ShowPopupEx(mrView))
                    {
                        return;
                    }
                    var acView = new ImportACInfoView();
                    var ac = (ImportACInfoViewModel)acView.DataContext;
                    ac.InitParam(acView, "导入AC信息");
                    if (!_notifyService.ShowPopupEx(acView))
                    {
                        return;
                    }
                    // Seven rows: column 0 is the path the user chose, column 1 the fixed name it
                    // is copied under in the gather folder.
                    string[,] files =
                    {
                        { mr.PingInfoText, "Fping.txt" },
                        { mr.MRInfoText, "日志信息.txt" },
                        { mr.MESHInfoText, "主链路信号信息.txt" },
                        { mr.LinkInfoText, "信道拥塞率.txt" },
                        { mr.MRMessageInfoText, "射频统计信息.txt" },
                        { mr.MRConfigureInfoText, "配置信息.txt" },
                        { ac.ACInfoText, "displayWlanApAllAddress.txt" }
                    };
                    // Set before the thread starts, so the flag already reads true while the
                    // worker is still starting up.
                    isTrackTrafficWorking = true;
                    StartEnabled = false;
                    ReportFolder = string.Empty;
                    // A background thread does not keep the process alive when the application
                    // exits.
                    new Thread(() => Run(files)) { IsBackground = true }.Start();
                }));
            }
        }

        /// <summary>
        /// Runs on the worker thread, so every property it sets changes off the UI thread.
        /// </summary>
        private void Run(string[,] files)
        {
            try
            {
                StepResult = StepTrackTrafficResultEnum.Run;
                StepOperateString = "正在导入采集信息...";
                // Fourteen digits with a resolution of one second, so two runs started in the same
                // second use the same folder, and the copy overwrites.
                string stamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                // Gives <current directory>/tempData/轨道交通/<stamp>/采集信息; it depends on the
                // process's current directory, not the executable's location.
                string gatherFolder = Path.Combine(Directory.GetCurrentDirectory(), "tempData", "轨道交通", stamp, "采集信息");
                Directory.CreateDirectory(gatherFolder);
                for (int i = 0; i < files.GetLength(0); i++)
                {
                    // Overwrite is true; a missing or unreadable source throws, which the generic
                    // catch turns into a Fail with the exception's message.
                    File.Copy(files[i, 0], Path.Combine(gatherFolder, files[i, 1]), true);
                }

                // The service needs this order: reset, then the folder, then Analysis, then
                // MakeChart.
                _analysisService.Initialize();
                _analysisService.SetGatherFilePath(gatherFolder);
                StepOperateString = "正在分析采集信息...";
                _analysisService.Analysis();
                // The status text advances only when the analysis reports success; MakeChart is
                // called either way.
                if (_analysisService.GetAnalysisState())
                {
                    StepOperateString = "正在生成图表...";
                }
                _analysisService.MakeChart();
                if (_analysisService.GetMakeChartState())
                {
                    // GetDirectoryName drops 采集信息, so the report lands at …/<stamp>/报告, beside the
                    // gathered files.
                    ReportFolder = Path.Combine(Path.GetDirectoryName(gatherFolder), "报告");
                    StepOperateString = "分析完成，报告已生成：" + ReportFolder;
                    StepResult = StepTrackTrafficResultEnum.Success;
                }
            }
            catch (EvleliaException ex)
            {
                // Application errors are shown through the localized text for their ErrorCode; any
                // other exception shows its raw Message.
                Lgr.Error(ex);
                StepOperateString = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                StepResult = StepTrackTrafficResultEnum.Fail;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                StepOperateString = ex.Message;
                StepResult = StepTrackTrafficResultEnum.Fail;
            }
            finally
            {
                // Runs after success, failure or an early exception, so Start is always
                // re-enabled.
                isTrackTrafficWorking = false;
                StartEnabled = true;
            }
        }
    }
}
