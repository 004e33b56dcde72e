/*
 * Holds the bindable state of one device row in a configuration query list, along with the
 * commands that row offers. The link state and query state are stored as ints taken from the two
 * nested enums, each with a matching text field, plus a query time and a progress value. Assigning
 * a result description also copies it into ConfigQueryDetails. That setter passes the text to
 * SendMessageEvent subscribers before it notifies the view. The open and save commands both read
 * the file named in txtPath. The save and details commands share one static notify service,
 * created the first time either needs it.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.ServicesExport;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Controls;
using Evlelia.Maintenance.View;
using System.Windows.Forms;
using Evlelia.Maintenance.ViewModel;
using System.Windows.Input;

namespace Evlelia.Maintenance.Model
{
    public class CASConfigQuery : ObservableObject
    {
        /// <summary>
        /// Static, so one logger serves every instance; the commands write their debug lines
        /// through it.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(CASConfigQuery));

        #region 停止配置查询设备类型
        /// <summary>
        /// Stored in ConfigQueryDeviceLinkState as its int ordinal: Linking is 0, LinkSuccess 1,
        /// LinkFailed 2 and NoLink 3. Reordering the members would change what the stored ints
        /// mean.
        /// </summary>
        public enum DeviceLinkStateEnum
        {
            Linking,
            LinkSuccess,
            LinkFailed,
            NoLink
        }
        /// <summary>
        /// Also stored as an int ordinal, in ConfigQueryState, from Checking as 0 up to
        /// CheckWarning as 4; NoCheck, the default, is 3.
        /// </summary>
        public enum ConfigQueryStateEnum
        {
            Checking,
            CheckSuccess,
            CheckFailed,
            NoCheck,
            CheckWarning
        }
        #endregion

        /// <summary>
        /// Static, so a single instance is shared by every CASConfigQuery; it stays null until the
        /// save or details command first creates it.
        /// </summary>
        private static INotifyService _notifyService;
        /// <summary>
        /// 选中
        /// </summary>
        private bool _isChoosed;
        /// <summary>
        /// 被聚焦
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// 设备信息集合
        /// </summary>
        public Device TargetDevice { get; set; }

        public bool IsChoosed
        {
            get { return _isChoosed; }
            set
            {
                // MvvmLight's Set stores the value and raises PropertyChanged only when it differs
                // from the current one; the other Set-based properties here behave the same way.
                Set(() => IsChoosed, ref _isChoosed, value);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }
        private string _configQueryDeviceName;
        public string ConfigQueryDeviceName
        {
            get { return _configQueryDeviceName; }
            set
            {
                Set(() => ConfigQueryDeviceName, ref _configQueryDeviceName, value);
            }
        }
        private string _configQueryDeviceIp;
        public string ConfigQueryDeviceIp
        {
            get { return _configQueryDeviceIp; }
            set
            {
                // Same effect as Set: an equal value is neither stored nor announced.
                if (_configQueryDeviceIp == value)
                {
                    return;
                }
                _configQueryDeviceIp = value;
                RaisePropertyChanged(() => ConfigQueryDeviceIp);
            }
        }

        private UserControlInfo _dataInfo = new UserControlInfo();
        /// <summary>
        /// set传入msg
        /// </summary>
        public UserControlInfo DataInfo
        {
            get { return _dataInfo; }
            set
            {
                if (_dataInfo == value)
                {
                    return;
                }
                _dataInfo = value;
                RaisePropertyChanged(() => DataInfo);
                // Runs on the newly assigned object after notification, so any value given here
                // must be non-null and carry a usable ShowInfoTextBox.
                DataInfo.ShowInfoTextBox.ScrollToEnd();
            }
        }

        /// <summary>
        /// Starts at NoLink, stored as 3, alongside the 未连接 text below.
        /// </summary>
        private int _configQueryDeviceLinkState = (int)DeviceLinkStateEnum.NoLink;
        public int ConfigQueryDeviceLinkState
        {
            get { return _configQueryDeviceLinkState; }
            set
            {
                Set(() => ConfigQueryDeviceLinkState, ref _configQueryDeviceLinkState, value);
            }
        }

        private string _configQueryDeviceLinkStateDecription = "未连接";
        public string ConfigQueryDeviceLinkStateDecription
        {
            get { return _configQueryDeviceLinkStateDecription; }
            set
            {
                if (_configQueryDeviceLinkStateDecription == value)
                {
                    return;
                }
                _configQueryDeviceLinkStateDecription = value;
                RaisePropertyChanged(() => ConfigQueryDeviceLinkStateDecription);
            }
        }

        private string _configQueryTime = "--";
        public string ConfigQueryTime
        {
            get { return _configQueryTime; }
            set
            {
                Set(() => ConfigQueryTime, ref _configQueryTime, value);
            }
        }

        /// <summary>
        /// Starts at NoCheck, stored as 3, alongside the 未扫描 text below.
        /// </summary>
        private int _configQueryState = (int)ConfigQueryStateEnum.NoCheck;
        public int ConfigQueryState
        {
            get { return _configQueryState; }
            set
            {
                Set(() => ConfigQueryState, ref _configQueryState, value);
            }
        }

        private string _configQueryResultDecription = "未扫描";
        public string ConfigQueryResultDecription
        {
            get
            {
                return _configQueryResultDecription;
            }
            set
            {
                if (_configQueryResultDecription == value)
                {
                    return;
                }
                _configQueryResultDecription = value;

                // Copies the description into the details text before this property's own
                // notification, so event subscribers and details bindings get the text first.
                // ConfigQueryDetails has its own equality check, so text it already holds is not
                // sent to subscribers again.
                ConfigQueryDetails = value;
                RaisePropertyChanged(() => ConfigQueryResultDecription);
            }
        }

        /// <summary>
        /// Starts at the smallest positive double rather than at zero.
        /// </summary>
        private double _gatherInfoProgress = double.Epsilon;
        /// <summary>
        /// 获取进度
        /// </summary>
        public double GatherInfoProgress
        {
            get { return _gatherInfoProgress; }
            set
            {
                Set("GatherInfoProgress", ref _gatherInfoProgress, value);
            }
        }

        #region 扫描详细,打开查看和保存文件
        /// <summary>
        /// Created on first read of OpenFileCommand and reused on every later read.
        /// </summary>
        public RelayCommand _openFileCommand;
        /// <summary>
        /// Path of the text file that both the open and save commands read; it stays empty until
        /// assigned.
        /// </summary>
        public string txtPath = string.Empty;

        public RelayCommand _saveCommand;
        public RelayCommand OpenFileCommand
        {
            get
            {
                return _openFileCommand ?? (_openFileCommand = new RelayCommand(() =>
                {
                    Lgr.Debug("执行打开文件命令");

                    // Starts Notepad with txtPath passed as its command-line argument.
                    Process.Start("notepad.exe", txtPath);     //使用记事本打开指定的文件
                }));
            }
        }

        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand(() =>
                {
                    Lgr.Debug("执行保存文件命令");

                    Stream myStream;
                    // Offers only the .txt filter; RestoreDirectory makes the dialog restore the
                    // current directory after it closes.
                    var saveFileDialog1 = new SaveFileDialog
                    {
                        Filter = @"txt files   (*.txt)|*.txt"
                        ,
                        FilterIndex = 2,
                        RestoreDirectory = true
                    };
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if ((myStream = saveFileDialog1.OpenFile()) != null)
                        using (myStream)
                        {
                            var sb = new StringBuilder();
                            // Reads the source file line by line and appends CRLF after each line,
                            // so the copy always uses CRLF endings and ends with a line break. For
                            // example, a file with lines "a" and "b" becomes "a\r\nb\r\n".
                            using (var sr = new StreamReader(txtPath))
                            {
                                string content;
                                while ((content = sr.ReadLine()) != null)
                                {
                                    sb.Append(content);
                                    sb.Append("\r\n");
                                }

                                Lgr.DebugFormat("读入的文件为空吗:{0}", sb.ToString() == "");
                            }
                            // Disposing the writer flushes the collected text into the chosen file
                            // and closes myStream with it.
                            using (var sw = new StreamWriter(myStream))
                            {
                                sw.Write(sb);
                            }
                            myStream.Close();
                        }
                        // Created on first use and then kept in the static field for all
                        // instances.
                        if (_notifyService == null)
                        {
                            _notifyService = new NotifyService();
                        }
                        _notifyService.ShowInfo("保存成功!", "通知");
                    }
                }));
            }
        }

        private bool _openFileEnabled;

        public bool OpenFileEnabled
        {
            get { return _openFileEnabled; }
            set
            {
                Set("OpenFileEnabled", ref _openFileEnabled, value);
            }
        }

        private bool _saveEnabled;

        public bool SaveEnabled
        {
            get { return _saveEnabled; }
            set
            {
                Set("SaveEnabled", ref _saveEnabled, value);
            }
        }
        #endregion

        #region 在状态框显示日志信息

        /// <summary>
        /// Signature for SendMessageEvent: it receives the text just stored in ConfigQueryDetails.
        /// </summary>
        public delegate void SendMessageEventHandler(string msg);

        /// <summary>
        /// 定义事件
        /// </summary>
        public event SendMessageEventHandler SendMessageEvent;

        /// <summary>
        /// 触发事件的方法
        /// </summary>
        /// <param name="msg"></param>
        public void SendMessageAction(string msg)
        {
            // With no subscribers the event is null and the message is simply dropped.
            if (SendMessageEvent != null)
            {
                SendMessageEvent(msg);
            }
        }

        private string _configQueryDetails = string.Empty;
        public string ConfigQueryDetails
        {
            get { return _configQueryDetails; }
            set
            {
                if (_configQueryDetails == value)
                {
                    return;
                }
                _configQueryDetails = value;
                // Subscribers hear the new text before PropertyChanged is raised for this
                // property.
                SendMessageAction(_configQueryDetails);
                RaisePropertyChanged(() => ConfigQueryDetails);
            }
        }
        #endregion

        #region 展开详情
        /// <summary>
        /// Cached the same way as the other commands, on first read of TestCommand.
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> _test;

        public RelayCommand<MouseButtonEventArgs> TestCommand
        {
            get
            {
                return _test ?? (_test = new RelayCommand<MouseButtonEventArgs>(p =>
                {
                    // Builds a details window from this row and its current details text. The
                    // window's DataContext must be a DetailsViewModel, because the as-cast result
                    // is used directly for InitParam. After that the window is shown as a popup
                    // through the shared notify service.
                    var configDetailsWin = new DetailsView(this, ConfigQueryDetails);
                    var detailsViewModel = configDetailsWin.DataContext as DetailsViewModel;
                    detailsViewModel.InitParam(
                        configDetailsWin,
                        ConfigQueryDeviceName, ConfigQueryDetails);
                    if (configDetailsWin == null)
                    {
                        return;
                    }
                    if ( _notifyService == null )
                    {
                        _notifyService = new NotifyService();
                    }
                    _notifyService.ShowPopupEx(configDetailsWin);
                }));
            }
        }
        #endregion
    }
}
