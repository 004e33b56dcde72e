/*
 * Holds one device's row in a configuration inspection list as an MVVM Light observable object, so
 * a WPF view can bind to its link state, inspection state, time, progress and result text. The
 * link and inspection states are stored as plain ints that take the values of the two nested
 * enums. Setting InspectionResultDecription also copies the text into InspectionDetails, and that
 * setter raises SendMessageEvent for any subscriber before it notifies the view. The three
 * commands work from the shared paths and notifier: OpenFileCommand opens htmlPath in Internet
 * Explorer, SaveCommand copies that file to a location the user picks, and TestCommand shows the
 * details in a popup built from DetailsView.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.DbMap;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Evlelia.Maintenance.View;
using Evlelia.Maintenance.ViewModel;
namespace Evlelia.Maintenance.Model
{
    public class CASInspection : ObservableObject
    {

        /// <summary>
        /// 设备与串口通信连接状态(枚举:设备连接中、设备连接成功、设备连接失败、未连接)
        /// </summary>
        public enum DeviceLinkStateEnum
        {
            /// <summary>
            /// These numbers matter because InspectionDeviceLinkState stores them as bare ints, so
            /// a bound view sees 0 to 3 rather than enum names.
            /// </summary>
            Linking = 0,
            LinkSuccess = 1,
            LinkFailed = 2,
            NoLink = 3
        }
        /// <summary>
        /// Starts at 3 (NoLink). Nothing in this class keeps it in step with the description text
        /// below, so callers must set both.
        /// </summary>
        private int _inspectionDeviceLinkState = (int)DeviceLinkStateEnum.NoLink;

        /// <summary>
        /// 设备与串口通信连接状态描述
        /// </summary>
        private string _inspectionDeviceLinkStateDecription = "未连接";

        /// <summary>
        /// Static, so one notifier is shared by every instance; SaveCommand or TestCommand creates
        /// it on first use.
        /// </summary>
        private static Evlelia.Common.ServicesExport.Interface.INotifyService _notifyService;
        /// <summary>
        /// 巡检设备名称
        /// </summary>
        private string _inspectionDeviceName;
        /// <summary>
        /// 巡检设备Ip地址
        /// </summary>
        private string _inspectionDeviceIp;
        /// <summary>
        /// 巡检时间
        /// </summary>
        private string _inspectionTime = "--";
        /// <summary>
        /// 配置巡检状态(枚举:巡检中、巡检成功、巡检失败、未巡检、警告)
        /// </summary>
        public enum InspectionStateEnum
        {
            /// <summary>
            /// InspectionState stores these as ints; a new item starts at 3 (NoCheck), and 4 marks
            /// a warning.
            /// </summary>
            Checking = 0,
            CheckSuccess = 1,
            CheckFailed = 2,
            NoCheck = 3,
            CheckWarning = 4
        }
        private int _inspectionState = (int)InspectionStateEnum.NoCheck;
        /// <summary>
        /// 配置巡检描述
        /// </summary>
        private string _inspectionResultDecription = "未扫描";

        /// <summary>
        /// Only written through InspectionDetails, so every real change also passes through
        /// SendMessageEvent.
        /// </summary>
        private string _inspectionDetails = string.Empty;



         /// <summary>
         /// 采集进度条
         /// </summary>
        private double _gatherInfoProgress = double.Epsilon;

        /// <summary>
        /// 查看巡检详情点亮
        /// </summary>
        private bool _isChoosed;
        /// <summary>
        /// 巡检详情界面中的详情
        /// </summary>
        public string xmlPath = string.Empty;
        /// <summary>
        /// 巡检详情界面中的详情
        /// </summary>
        public string htmlPath = string.Empty;
        private bool _isSelected;

        /// <summary>
        /// One logger is shared by all instances of this type.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(CASInspection));
        #region Constructor
        /// <summary>
        /// All initial state comes from the field initializers; the link and inspection values,
        /// texts and paths are assigned later through the properties and public fields.
        /// </summary>
        public CASInspection()
        {

        }
        #endregion

        #region Property
        /// <summary>
        /// 查看巡检详情界面中的详情点亮
        /// </summary>
        public bool IsChoosed
        {
            get { return this._isChoosed; }
            set
            {
                // MVVM Light's Set writes the field and raises PropertyChanged only when the new
                // value differs, so assigning the same value again raises no notification.
                this.Set<bool>(() => IsChoosed, ref this._isChoosed, value);
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                Set<bool>(() => IsSelected, ref this._isSelected, value);
            }
        }

        /// <summary>
        /// 该实体对应的串口设备资源
        /// </summary>
        public Common.Model.DbMap.Device TargetDevice
        {
            // Unlike the other properties, this one raises no PropertyChanged, so a bound view
            // will not notice when it is replaced.
            get;
            set;
        }
        /// <summary>
        /// 巡检设备名称
        /// </summary>
        public string InspectionDeviceName
        {
            get { return this._inspectionDeviceName; }
            set
            {
                this.Set<string>(() => InspectionDeviceName, ref this._inspectionDeviceName, value);
            }
        }
        /// <summary>
        /// 巡检设备Ip地址
        /// </summary>
        public string InspectionDeviceIp
        {
            get { return _inspectionDeviceIp; }
            set
            {
                // Written out by hand to do what Set does: leave early when the value is
                // unchanged, so no redundant notification is raised.
                if (_inspectionDeviceIp == value)
                {
                    return;
                }
                _inspectionDeviceIp = value;
                RaisePropertyChanged("InspectionDeviceIp");
            }
        }
        /// <summary>
        /// 设备与串口通信连接状态(枚举:设备连接中、设备连接成功、设备连接失败、未连接)
        /// </summary>
        public int InspectionDeviceLinkState
        {
            get { return this._inspectionDeviceLinkState; }
            set
            {
                this.Set<int>(() => InspectionDeviceLinkState, ref this._inspectionDeviceLinkState, value);

            }
        }

        /// <summary>
        /// 设备与串口通信连接状态描述
        /// </summary>
        public string InspectionDeviceLinkStateDecription
        {
            get { return _inspectionDeviceLinkStateDecription; }
            set
            {
                if (_inspectionDeviceLinkStateDecription == value)
                {
                    return;
                }
                _inspectionDeviceLinkStateDecription = value;
                RaisePropertyChanged("InspectionDeviceLinkStateDecription");
            }
        }

        /// <summary>
        /// 巡检时间
        /// </summary>
        public string InspectionTime
        {
            get { return this._inspectionTime; }
            set
            {
                this.Set<string>(() => InspectionTime, ref this._inspectionTime, value);
            }
        }

        /// <summary>
        /// 配置巡检状态(枚举:巡检中、巡检成功、巡检失败、未巡检、警告)
        /// </summary>
        public int InspectionState
        {
            get { return this._inspectionState; }
            set
            {
                this.Set<int>(() => InspectionState, ref this._inspectionState, value);
            }
        }

        /// <summary>
        /// 配置巡检描述
        /// </summary>
        public string InspectionResultDecription
        {
            get { return _inspectionResultDecription; }
            set
            {
                if (_inspectionResultDecription == value)
                {
                    return;
                }
                _inspectionResultDecription = value;
                // Copies the result text into InspectionDetails first, and that setter fires
                // SendMessageEvent. This property's own change is raised only afterwards. If the
                // details already hold the same text, no event fires.
                InspectionDetails = value;
                RaisePropertyChanged("InspectionResultDecription");
            }
        }

        /// <summary>
        /// 采集进度条
        /// </summary>
        public double GatherInfoProgress
        {
            get { return this._gatherInfoProgress; }
            set
            {
                // Uses the string overload of Set, so the literal must be kept in step if the
                // property is renamed.
                this.Set<double>("GatherInfoProgress", ref this._gatherInfoProgress, value);
            }
        }

        /// <summary>
        /// 配置巡检时打开巡检结果文件执行的命令
        /// </summary>
        public RelayCommand _openFileCommand;
        /// <summary>
        /// 配置巡检时保存文件执行的命令
        /// </summary>
        public RelayCommand _saveCommand;
        /// <summary>
        /// 配置巡检时打开巡检结果文件执行的命令
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                // Built on the first get and cached in the public field, so every later get
                // returns the same command instance.
                return _openFileCommand
                    ?? (_openFileCommand = new RelayCommand(
                    () =>
                    {
                        Lgr.DebugFormat("执行打开文件命令,文件路径为:{0}", htmlPath);                       
                       // Quoting htmlPath keeps a path that contains spaces as a single argument
                       // for IExplore.exe; htmlPath must be set before the command runs.
                       System.Diagnostics.Process.Start("IExplore.exe", "\"" + htmlPath + "\"");                      
                        return;
                    }));
            }
        }
        /// <summary>
        /// 配置巡检时保存文件执行的命令
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand
                    ?? (_saveCommand = new RelayCommand(
                  () =>
                  {
                      Lgr.Debug("执行保存文件命令");
                      // stream is assigned from the dialog only after the user confirms, and the
                      // using block below disposes it.
                      Stream stream = null;
                      SaveFileDialog fileDialog = new SaveFileDialog();
                      fileDialog.Filter = "html files   (*.html)|*.html";
                      fileDialog.FilterIndex = 2;
                      fileDialog.RestoreDirectory = true;
                      // If the user cancels, nothing is read or written and no notice is shown.
                      if (fileDialog.ShowDialog() == DialogResult.OK)
                      {
                          if ((stream = fileDialog.OpenFile()) != null)
                          using (stream)
                          {
                              StringBuilder sb = new StringBuilder();
                              // Reads htmlPath line by line as GB2312 and joins the lines with
                              // CRLF, so "a\nb" becomes "a\r\nb\r\n": every line, including the
                              // last, ends in CRLF. A missing file makes the StreamReader throw.
                              using (StreamReader sr = new StreamReader(htmlPath, Encoding.GetEncoding("GB2312")))
                              {
                                  string text;
                                  while ((text = sr.ReadLine()) != null)
                                  {
                                      sb.Append(text);
                                      sb.Append("\r\n");
                                      
                                  }
                                  Lgr.DebugFormat("读入的文件为空吗:{0}", sb.ToString() == "");
                              }
                              // Writes with the same GB2312 encoding, so characters are not
                              // re-encoded; disposing the writer also closes the dialog's stream.
                              using (StreamWriter sw = new StreamWriter(stream, Encoding.GetEncoding("GB2312")))
                              {
                                  sw.Write(sb);
                              }
                              stream.Close();
                          }
                          // Created lazily, then reused by every instance because the field is
                          // static.
                          if (_notifyService == null)
                          {
                              _notifyService = new Evlelia.Common.ServicesExport.NotifyService();
                          }
                          _notifyService.ShowInfo("保存成功!", "通知");
                      }

                      return;
                  }));
            }
        }
        /// <summary>
        /// 配置巡检是否可以点击打开文件
        /// </summary>
        private bool _openFileEnabled;

        /// <summary>
        /// 配置巡检是否可以点击保存文件
        /// </summary>
        private bool _saveEnabled;
        /// <summary>
        /// 配置巡检是否可以点击打开文件
        /// </summary>
        public bool OpenFileEnabled
        {
            get
            {
                return this._openFileEnabled;
            }
            set
            {
                // This flag is only stored and announced; the commands above do not check it, so
                // enabling or disabling a button is left to the bound view.
                this.Set<bool>("OpenFileEnabled", ref this._openFileEnabled, value);
            }
        }
        /// <summary>
        /// 配置巡检是否可以点击保存文件
        /// </summary>
        public bool SaveEnabled
        {
            get
            {
                return this._saveEnabled;
            }
            set
            {
                this.Set<bool>("SaveEnabled", ref this._saveEnabled, value);
            }
        }
        /// <summary>
        /// 配置巡检时执行巡检发送消息的事件
        /// </summary>
         public string InspectionDetails
        {
            get{
                return _inspectionDetails;
            }
            set {              
                // The early return means SendMessageEvent fires only for text that differs from
                // the current value.
                if(_inspectionDetails == value)
                {
                    return;
                }
                _inspectionDetails = value;
                // Subscribers receive the new text before PropertyChanged is raised for this
                // property.
                SendMessageAction(_inspectionDetails);
                RaisePropertyChanged("InspectionDetails");
            }
           
        }

        public delegate void SendMessageEventHandler(string msg);

        // 定义事件
        public event SendMessageEventHandler SendMessageEvent;
        /// <summary>
        /// Forwards msg to every subscriber; when none are attached the message is simply dropped.
        /// </summary>
        public void SendMessageAction(string msg)
        {
            if (SendMessageEvent != null)
                SendMessageEvent(msg);
        }
       #endregion


        /// <summary>
        /// Backing field for TestCommand, filled on its first get.
        /// </summary>
        public RelayCommand<System.Windows.Input.MouseButtonEventArgs> _test;
       public RelayCommand<System.Windows.Input.MouseButtonEventArgs> TestCommand
       {
           get
           {
               // Created lazily like the other commands; the mouse event argument p is not used.
               return _test
                   ?? (_test = new RelayCommand<System.Windows.Input.MouseButtonEventArgs>(
                   p =>
                   {
                       // Builds a new DetailsView on every execution and passes in this item and
                       // its current details. The view's DataContext is taken as a
                       // DetailsViewModel, and InitParam fills it with the view, the device name
                       // and the details text.
                       DetailsView infoContent = new DetailsView(this, this.InspectionDetails);                
                       //动态设置DataConText的值
                       DetailsViewModel infoContentViewModel = infoContent.DataContext as DetailsViewModel;
                       infoContentViewModel.InitParam(infoContent,this.InspectionDeviceName,this.InspectionDetails);
                       if (infoContent == null)
                       {
                           return;
                       }
                       if (_notifyService == null)
                       {
                           _notifyService = new Evlelia.Common.ServicesExport.NotifyService();
                       }
                       // Shows the view as a popup through the shared notifier, creating the
                       // notifier first if needed.
                       _notifyService.ShowPopupEx(infoContent);
                   }));
           }
       }
    }
}
