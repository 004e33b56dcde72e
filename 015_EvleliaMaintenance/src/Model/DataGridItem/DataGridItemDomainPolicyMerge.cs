/*
 * Each instance is one data-grid row describing a local merge of an archive's policy logs. It
 * holds file names, progress as both a number and text, merge time, an int merge state with its
 * text, and a result description. It also holds two output paths opened by two commands. The
 * commands are created lazily on first access. Each checks that its path is non-empty and the file
 * exists, then starts the file on a separate thread and pauses the calling thread for one second.
 * Nothing here updates the fields; other code assigns them and the setters raise change
 * notifications.
 */
using System;
using System.IO;
using System.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Utils;

namespace Evlelia.Maintenance.Model.DataGridItem
{
    public class DataGridItemDomainPolicyMerge : DataGridItemBase
    {
        #region 合并的结果枚举
        /// <summary>
        /// Values run 0 to 3 in declaration order; for example, MergeFail is 3. Inside this class
        /// the name ProcessState refers to this nested enum, not to any same-named type from the
        /// imported namespaces.
        /// </summary>
        public enum ProcessState//日志信息的本地合并流程流程
        {
            MergeDefault = 0, //默认
            MergeGoing, //开始合并
            MergeSucess, //合并策略成功
            MergeFail, //合并策略失败
        }
        #endregion
        #region 日志信息的本地合并 -- constructors

        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(DataGridItemDeviceDiagCollect));

        #endregion
        #region Properties

        /// <summary>
        /// Both open flags start false and are only stored here. The commands below do not read
        /// them.
        /// </summary>
        private bool _openResultFileEnabled = false;
        /// <summary>
        /// 打开合并结果文件是否有效
        /// </summary>
        public bool OpenResultFileEnabled
        {
            get { return _openResultFileEnabled; }
            set { Set("OpenResultFileEnabled", ref _openResultFileEnabled, value); }
        }
        private bool _openDetailFileEnable = false;
        /// <summary>
        /// 打开详情文件是否有效
        /// </summary>
        public bool OpenDetailFileEnable
        {
            get { return _openDetailFileEnable; }
            set { Set("OpenDetailFileEnable", ref _openDetailFileEnable, value); }
        }

        private string _fileName = string.Empty;
        /// <summary>
        /// 压缩包Name
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { Set("FileName", ref _fileName, value); }
        }

        private string _safeFileName = string.Empty;
        /// <summary>
        /// 安全压缩包name
        /// </summary>
        public string SafeFileName
        {
            get { return _safeFileName; }
            set { Set("SafeFileName", ref _safeFileName, value); }
        }

        /// <summary>
        /// Starts at double.Epsilon, the smallest positive double, rather than zero.
        /// ProgressValueDesc starts as "0%" on its own, so the number and the text are updated
        /// separately.
        /// </summary>
        private double _progressValue = double.Epsilon;
        /// <summary>
        /// 合并进度值
        /// </summary>
        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                Set("ProgressValue", ref _progressValue, value);
            }
        }

        private string _progressValueDesc = "0%";
        /// <summary>
        /// 进度条数据显示
        /// </summary>
        public string ProgressValueDesc
        {
            get { return _progressValueDesc; }
            set
            {
                Set("ProgressValueDesc", ref _progressValueDesc, value);
            }
        }

        /// <summary>
        /// Text placeholder until a merge time is assigned.
        /// </summary>
        private string _mergeTime = "--";
        /// <summary>
        /// 合并时间（ms）
        /// </summary>
        public string MergeTime
        {
            get { return _mergeTime; }
            set
            {
                Set(() => MergeTime, ref _mergeTime, value);
            }
        }

        /// <summary>
        /// Starts at 0, the same number as the nested enum's MergeDefault.
        /// </summary>
        private int _mergeState;
        /// <summary>
        ///  合并状态
        /// </summary>
        public int MergeState
        {
            get { return _mergeState; }
            set { Set(() => MergeState, ref _mergeState, value); }
        }

        /// <summary>
        /// The status and result descriptions start as fixed Chinese strings, not localized message
        /// lookups.
        /// </summary>
        private string _mergeStateDest = "未合并";
        /// <summary>
        /// 合并状态描述--文字
        /// </summary>
        public string MergeStateDesc
        {
            get { return _mergeStateDest; }
            set
            {
                Set(() => MergeStateDesc, ref _mergeStateDest, value);
            }
        }

        private string _mergeResultDecription = "等待合并";
        /// <summary>
        /// 合并结果描述
        /// </summary>
        public string MergeResultDecription
        {
            get { return _mergeResultDecription; }
            set
            {
                // Unlike the other setters, this one assigns and raises PropertyChanged on every
                // set, even when the value is unchanged.
                _mergeResultDecription = value;
                RaisePropertyChanged("MergeResultDecription");
            }
        }
        //合并结果文本文档
        public string MergeFileResultTxt = "";
        //合并详情文件输出路径
        public string MergeFileDetailDoc = "";

        /// <summary>
        /// Backing field for the lazily created command; null until the first get.
        /// </summary>
        private RelayCommand _openResultFileCommand;
        public RelayCommand OpenResultFileCommand
        {
            get
            {
                // Created on first get and cached, so all bindings share one instance. No
                // CanExecute delegate is passed, so the command always reports executable and the
                // path check inside does the filtering.
                return _openResultFileCommand
                       ?? (_openResultFileCommand = new RelayCommand(
                                                            () =>
                                                            {
                                                                try
                                                                {
                                                                    // An empty path or a missing file ends the command
                                                                    // silently, without logging.
                                                                    if (MergeFileResultTxt == "" || !File.Exists(MergeFileResultTxt))
                                                                    {
                                                                        return;
                                                                    }
                                                                    // Process.Start runs on a separate thread, and its
                                                                    // exceptions are caught there. The surrounding try
                                                                    // does not see exceptions thrown on another thread.
                                                                    var thread = new Thread(() =>
                                                                                            {
                                                                                                try { System.Diagnostics.Process.Start(MergeFileResultTxt); } catch (Exception threadEx) { Lgr.Error(threadEx); }
                                                                                            });
                                                                    thread.Start();
                                                                    // Blocks the thread that executed the command for
                                                                    // one second. The helper thread is not joined, so
                                                                    // Process.Start may still be running when the
                                                                    // command returns.
                                                                    Thread.Sleep(1000);
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    Lgr.Error(ex);
                                                                }
                                                            }));
            }
        }

        /// <summary>
        /// Backing field for the detail-file command, created on first access like the result-file
        /// command.
        /// </summary>
        private RelayCommand _openDetailFileCommand;
        public RelayCommand OpenDetailFileCommand
        {
            get
            {
                // Same pattern as OpenResultFileCommand, using MergeFileDetailDoc as the path.
                return _openDetailFileCommand
                       ?? (_openDetailFileCommand = new RelayCommand(
                                                            () =>
                                                            {
                                                                try
                                                                {
                                                                    // Returns without logging when the detail path is
                                                                    // empty or the file does not exist.
                                                                    if (MergeFileDetailDoc == ""||!File.Exists(MergeFileDetailDoc))
                                                                    {
                                                                        return;
                                                                    }
                                                                    // Starts the detail file on its own thread with its
                                                                    // own catch and log, for the same reason as the
                                                                    // result command.
                                                                    var thread = new Thread(() =>
                                                                    {
                                                                        try { System.Diagnostics.Process.Start(MergeFileDetailDoc); } catch (Exception threadEx) { Lgr.Error(threadEx); }
                                                                    });
                                                                    thread.Start();
                                                                    Thread.Sleep(1000);
                                                                }
                                                                catch(Exception ex )
                                                                {
                                                                    Lgr.Error(ex);
                                                                }
                                                            }));
            }
        }

        #endregion
    }
}
