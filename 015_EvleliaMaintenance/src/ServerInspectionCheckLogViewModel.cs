/*
 * Backs a dialog that shows one server inspection check log in five panes. A caller runs InitParam
 * with the window, the log, a title and whether the check succeeded. InitParam picks which panes
 * are visible, points two lists at the log's fast and status logs, and refills the error, Hapi and
 * message lists with one entry each through the dispatcher. The stored window is what the minimize
 * and close commands act on, so those commands do nothing until InitParam has run.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using Evlelia.Maintenance.Model;
using log4net;

namespace Evlelia.Maintenance
{
    public class ServerInspectionCheckLogViewModel : ViewModelBase
    {
        /// <summary>
        /// Logger for this class; only CloseView writes to it.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ServerInspectionCheckLogViewModel));

        /// <summary>
        /// Starts null and is replaced as a whole by InitParam rather than filled item by item.
        /// </summary>
        private ObservableCollection<ServerInspectionCheckFastLog> _checkLogList;
        public ObservableCollection<ServerInspectionCheckFastLog> CheckLogList
        {
            get { return _checkLogList; }
            // MvvmLight's Set stores the value and raises PropertyChanged only when it differs
            // from the current one.
            set { Set(() => CheckLogList, ref _checkLogList, value); }
        }

        private ObservableCollection<ServerInspectionCheckStatusLog> _statusLogList;
        public ObservableCollection<ServerInspectionCheckStatusLog> StatusLogList
        {
            get { return _statusLogList; }
            set { Set(() => StatusLogList, ref _statusLogList, value); }
        }

        /// <summary>
        /// Created empty so InitParam can clear it and add to it; this class never assigns a new
        /// collection to it.
        /// </summary>
        private ObservableCollection<ErrorContent> _errorLogList = new ObservableCollection<ErrorContent>();
        public ObservableCollection<ErrorContent> ErrorLogList
        {
            get { return _errorLogList; }
            set { Set(()=>ErrorLogList,ref _errorLogList,value);}
        }

        private ObservableCollection<ServerInspectionCheckLogHapi> _hapiLogList = new ObservableCollection<ServerInspectionCheckLogHapi>();
        public ObservableCollection<ServerInspectionCheckLogHapi> HapiLogList
        {
            get { return _hapiLogList; }
            set { Set(() => HapiLogList,ref _hapiLogList,value);}
        }

        private ObservableCollection<MessageContent> _messageLogList = new ObservableCollection<MessageContent>();
        public ObservableCollection<MessageContent> MessageLogList
        {
            get { return _messageLogList; }
            set { Set(() => MessageLogList, ref _messageLogList,value);}
        }

        /// <summary>
        /// These three flags start at the Visibility default, Visible, and the Hapi and message
        /// flags start Collapsed. That already matches the success layout before InitParam runs.
        /// </summary>
        private Visibility _isFastLogVisibile;
        public Visibility IsFastLogVisibile
        {
            get { return _isFastLogVisibile; }
            set { Set("IsFastLogVisibile",ref _isFastLogVisibile, value); }
        }

        private Visibility _isStatusLogVisible;
        public Visibility IsStatusLogVisible
        {
            get { return _isStatusLogVisible; }
            set { Set("IsStatusLogVisible",ref _isStatusLogVisible, value); }
        }

        private Visibility _isErrorLogVisible;
        public Visibility IsErrorLogVisible
        {
            get { return _isErrorLogVisible; }
            set { Set("IsErrorLogVisible",ref _isErrorLogVisible, value); }
        }

        private Visibility _isHapiLogVisible = Visibility.Collapsed;
        public Visibility IsHapiLogVisible
        {
            get { return _isHapiLogVisible; }
            set { Set("IsHapiLogVisible", ref _isHapiLogVisible, value); }
        }

        private Visibility _isMessageLogVisible = Visibility.Collapsed;
        public Visibility IsMessageLogVisible
        {
            get { return _isMessageLogVisible; }
            set { Set("IsMessageLogVisible",ref _isMessageLogVisible , value); }
        }

        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            set { Set("Title",ref _title ,value); }
        }

        public Window Win { get; private set; }


        /// <summary>
        /// Either branch shows exactly three panes and hides two. A successful check shows the
        /// fast, status and error logs; a failed one shows only the Hapi and message logs.
        /// </summary>
        private void SetLogVisibleStatus(bool isSuccess)
        {
            if (isSuccess)
            {
                IsFastLogVisibile = Visibility.Visible;
                IsStatusLogVisible = Visibility.Visible;
                IsErrorLogVisible = Visibility.Visible;
                IsHapiLogVisible = Visibility.Collapsed;
                IsMessageLogVisible = Visibility.Collapsed;
            }
            else
            {
                IsFastLogVisibile = Visibility.Collapsed;
                IsStatusLogVisible = Visibility.Collapsed;
                IsErrorLogVisible = Visibility.Collapsed;
                IsHapiLogVisible = Visibility.Visible;
                IsMessageLogVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// checkLog must not be null, because its FastLog is read straight away.
        /// </summary>
        public void InitParam(Window window,ServerInspectionCheckLog checkLog,string title,bool isSuccess)
        {
            SetLogVisibleStatus(isSuccess);

            Win = window;
            Title = title;

            // The two lists take whatever collections checkLog.FastLog and StatusLog return at
            // this moment.
            CheckLogList = checkLog.FastLog;
            StatusLogList = checkLog.StatusLog;
            // The clears run now, on the caller's thread, while the adds below are only queued.
            // Right after InitParam returns, these three lists are empty; each gets its one entry
            // when the dispatcher runs the queued action.
            if (ErrorLogList != null)
            {
                ErrorLogList.Clear();
            }
            if (HapiLogList != null)
            {
                HapiLogList.Clear();
            }
            if (MessageLogList != null)
            {
                MessageLogList.Clear();
            }

            // BeginInvoke queues the action on the application dispatcher and returns without
            // waiting. checkLog is captured, so its ErrorLog, Hapi and Message are read when the
            // action runs, not at the call.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // Wrapping the two strings gives each list a row object with a named property
                // instead of a bare string.
                ErrorContent error = new ErrorContent();
                MessageContent message = new MessageContent();

                error.ErrorLog = checkLog.ErrorLog;

                ErrorLogList.Add(error);

                HapiLogList.Add(checkLog.Hapi);

                message.Message = checkLog.Message;

                MessageLogList.Add(message);
            }));
        }


        /// <summary>
        /// Setting DialogResult on a window opened with ShowDialog closes it and makes ShowDialog
        /// return re. With no window stored, only the log line is written.
        /// </summary>
        private void CloseView(bool re)
        {
            Lgr.Debug("closing view");
            if (Win != null)
            {
                Win.DialogResult = re;
            }
        }


        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Built on first read and cached, so every read returns the same command instance.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        System.Windows.SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }


        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                // Closing always reports false as the dialog result.
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    CloseView(false);
                }));
            }
        }
    }

    /// <summary>
    /// Carries one error log string so it can be a row in ErrorLogList.
    /// </summary>
    public class ErrorContent
    {
        public string ErrorLog { get; set; }
    }

    /// <summary>
    /// Carries one message string so it can be a row in MessageLogList.
    /// </summary>
    public class MessageContent
    {
        public string Message { get; set; }
    }
}
