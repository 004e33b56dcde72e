/*
 * Backs the main diagram browser. It fills the category tree from DataBase, shows the selected
 * diagram with its notes parsed into a RichTextBox built in code, and hit-tests the pointer to
 * switch between notes. Export commands start background threads that build Aspose.Words documents
 * and save them as PDFs. These threads report through JobProgress, JobContent and ProgressVisible,
 * and stop at the next chart once isStopExportChart is set. Sharing exports a PDF, zips it,
 * uploads it in chunks checked by MD5, then asks the web service to mail it. IsExportWord keeps
 * exports, note clicks and sending apart, and Win is whichever window the busy overlays and
 * CloseView act on.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.CloudChart.Model;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using Aspose.Words;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evlelia.CloudChart.Model.CloudChartTree;
using Evlelia.CloudChart.View;
using System.Windows.Media;
using System.Windows.Interop;
using System.Drawing;
using Evlelia.CloudChart.EvleliaForCloudChartWS;
using Evlelia.CloudChart.Util;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Model.CustomException;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;


namespace Evlelia.CloudChart.ViewModel
{
    /// <summary>
    /// The constructor stores the three services in static fields, so every instance shares
    /// whichever services the most recent constructor received. Tree, viewer, export and share
    /// state all live on this one object. The background threads it starts read and write its
    /// fields directly, and IsExportWord and isStopExportChart are their only coordination.
    /// </summary>
    public class CloudChartMainPageViewModel : ViewModelBase
    {        
        //声明三个会用到的服务
        private static IValidateService _validateService;
        /// <summary>
        /// Static like the fields around it. It is assigned in the constructor and used by the
        /// recording threads, SendEmail, UploadFileWithWs, and the detail view model built in
        /// DetailImageCommand.
        /// </summary>
        private static IUserRecordService _userRecordService;
        private static INotifyService _notifyService;
        /// <summary>
        /// Win32 GetCursorPos fills POINT with the cursor position in screen pixels and returns
        /// false on failure. POINT must stay two sequential 32-bit ints so the marshaller maps it
        /// onto the native structure.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetCursorPos", CharSet = CharSet.Auto)]
        public static extern bool GetCursorPos(out POINT piet); 
        //系统窗体
        public Window Win { get; private set; }
        //服务器上传成功后返回的文件路径
        string serverAttachmentFullName = string.Empty;
        //附件大小控制(压缩后)
        private long attachMentSize = 5242880;
        //当前日志对象
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(CloudChartMainPageViewModel));

        //启动时获取所有云图信息列表,用来初始化界面
        public static List<CloudChartType> listCloudChartType = null;

        //树型结构
        private ObservableCollection<CloudChartTypeViewModel> _cloudChartTypes = new ObservableCollection<CloudChartTypeViewModel>();
        /// <summary>
        /// Root collection bound to the tree. SearchCloudChart and SwitchDataContext clear and
        /// refill this same instance, while ExpandAllCommand may replace it with
        /// tempCloudChartTypes. Set raises PropertyChanged only for a replacement; adds and clears
        /// are notified by the collection itself.
        /// </summary>
        public ObservableCollection<CloudChartTypeViewModel> CloudChartTypes
        {
            get
            {
                return _cloudChartTypes;
            }
            set
            {
                Set(() => CloudChartTypes, ref _cloudChartTypes, value);
            }
        }

        /// <summary>
        /// Built once by ExpandAllCommand on a background thread the first time it runs, then
        /// swapped into CloudChartTypes on the UI thread. Because it is static, it outlives any
        /// single instance.
        /// </summary>
        public static ObservableCollection<CloudChartTypeViewModel> tempCloudChartTypes=null;

        //导出进度值
        private double _jobProgress = 0;
        //进度条显示
        private string _jobContent = string.Empty;
        /// <summary>
        /// Collapsed at start. The export commands make it Visible once their worker has started,
        /// and the worker's Dispatcher callback or CloseCommand hides it again. CloseCommand acts
        /// only while this is Visible.
        /// </summary>
        private Visibility _progressVisible = Visibility.Collapsed;
        //点击图片时候显示该图片所对应的详细信息
        private CloudChartDetail _cloudChartDetail;
        /// <summary>
        /// The note currently rendered in the RichTextBox. DetailImageCommand hands it to the
        /// detail window together with SelectCloudChartDetail and strBlockName.
        /// </summary>
        private CloudDetailInfo _currentCloudDetailInfo;
        /// <summary>
        /// Last hit-test result from ImageMouseMoveCommand: the note under the pointer, or null.
        /// ImageMouseDownCommand reads this instead of hit-testing again, so a click shows whatever
        /// the last move found.
        /// </summary>
        private CloudDetailInfo _cloudDetailInfo;
        private bool _isCancelButtonEnabled;
        /// <summary>
        /// Stop flag polled by the export workers between charts. CloseCommand and
        /// ProgressView_Closed set it, and each export command clears it before starting. A
        /// document already being built still finishes; ExportPDF checks again right before Save.
        /// </summary>
        private bool isStopExportChart = false;
        /// <summary>
        /// Breadcrumb of the selected chart in the form Type1_Name&gt;Type2_Name&gt;Chart_Name, for
        /// example "A&gt;B&gt;C". It is rebuilt on every leaf selection and passed to the detail
        /// window.
        /// </summary>
        private string strBlockName;

        /// <summary>
        /// Busy flag shared by exports and e-mail sending. While it is true, the export commands
        /// refuse to start, note clicks show a notice, and
        /// mouse-move hit testing is skipped. The workers' finally blocks clear it, as do
        /// CloseShareViewCommand and SendEmail.
        /// </summary>
        private bool IsExportWord = false;

        //导出线程
        Thread exportSubNodeThread;
        /// <summary>
        /// Only the bulk exports store their thread here. ProgressView_Closed checks whether any of
        /// these fields has ever been assigned to decide whether to set the stop flags. The
        /// single-chart thread in ExportChartCommand is local and is not stored.
        /// </summary>
        Thread exportNodeThread;
        Thread exportAllThread;

        //附件路径
        string _attachmentPath = "";
        //附件文件名	
        string _attachmentName = "";
        //图标
        private System.Windows.Controls.Image _attachmentIcon;
        //收件人
        string _emailRecipient = "";
        //是否可以发送信息
        private bool _sendEmailEnabled;
        /// <summary>
        /// Enable states for the share dialog's controls. ModifyStatusForControls turns them all
        /// off while sending, and InitStatusForControls turns them all back on. emailView_Loaded
        /// turns sending off again until a fresh upload is verified.
        /// </summary>
        private bool _cancelEmailEnabled = true;
        private bool _emailSenderEnabled = true;
        private bool _emailTitleEnabled = true;
        private bool _addAtachmentEnabled = true;
        private bool _deleteAttachmentEnabled = true;
        private bool _emailContentEnabled = true;
        string _emailSender = "";
        string _emailTitle = "";
        string _emailContent = "";
        //附件相关属性
        private Visibility _attachmentButtonVisibilityEnabled = Visibility.Collapsed;
        private Visibility _deleteButtonVisibility = Visibility.Collapsed;

        //搜索关键字
        private string _searchText = string.Empty;
        /// <summary>
        /// Bound to the search box. An equal value returns early, so neither notification fires. A
        /// real change also notifies IsInSearchMode, because that property is computed from this
        /// one.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (_searchText == value)
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged(() => SearchText);
                RaisePropertyChanged(() => IsInSearchMode);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in search mode.
        /// </summary>
        public bool IsInSearchMode
        {
            get
            {
                // True for any non-empty text, including text that is only whitespace.
                // SearchCloudChart trims the text before matching.
                return !string.IsNullOrEmpty(SearchText);
            }
        }

        /// <summary>
        /// 选中云图详细信息实体
        /// </summary>
        public CloudChartDetail SelectCloudChartDetail
        {
            get
            {
                return this._cloudChartDetail;
            }
            set
            {
                Set(() => SelectCloudChartDetail, ref _cloudChartDetail, value);                
            }
        }

        /// <summary>
        /// 当前云图注释信息实体
        /// </summary>
        public CloudDetailInfo CurrentCloudDetailInfo
        {
            get
            {
                return this._currentCloudDetailInfo;
            }
            set
            {
                // Unlike the Set-based properties, this raises PropertyChanged every time, even
                // when the same instance is assigned again.
                this._currentCloudDetailInfo = value;
                RaisePropertyChanged("CurrentCloudDetailInfo");
            }
        }

        //进度条属性
        public double JobProgress
        {
            get
            {
                return _jobProgress;
            }
            set
            {
                // Percentage from 0 to 100, written by the export threads. WPF bindings accept
                // scalar change notifications from other threads; the collection changes in
                // SearchCloudChart go through the Dispatcher instead.
                Set("JobProgress", ref _jobProgress, value);
            }
        }

        public string JobContent
        {
            get
            {
                return _jobContent;
            }
            set
            {
                Set("JobContent", ref _jobContent, value);
            }

        }

        public Visibility ProgressVisible
        {
            get
            {
                return _progressVisible;

            }
            set
            {
                Set("ProgressVisible", ref _progressVisible, value);
            }
        }

        /// <summary>
        /// The export workers enable this once they are running; ExportAllWord waits until its
        /// first PDF is saved. Their finally blocks clear it, and so does CloseCommand.
        /// </summary>
        public bool IsCancelButtonEnabled 
        {
            get
            {
                return _isCancelButtonEnabled;
            }
            set
            {
                Set(() => IsCancelButtonEnabled, ref _isCancelButtonEnabled, value);
            }
        }

        //附件文件
        public string AttachmentPath
        {
            get
            {
                return _attachmentPath;
            }
            set
            {
                Set(() => AttachmentPath, ref _attachmentPath, value);
            }
        }

        //附件文件名
        public string AttachmentName
        {
            get
            {
                return _attachmentName;
            }
            set
            {
                if (_attachmentName == value)
                {
                    return;
                }
                _attachmentName = value;

                RaisePropertyChanged("AttachmentName");
            }
        }

        /// <summary>
        /// Holds a whole WPF Image control, not just a source. UploadFileWithWs wraps GetIcon's
        /// bitmap in a new Image and assigns it here. It is null after a reset or when the icon
        /// lookup failed.
        /// </summary>
        public System.Windows.Controls.Image AttachmentIcon
        {
            get
            {

                return _attachmentIcon;
            }
            set
            {
                Set(() => AttachmentIcon, ref _attachmentIcon, value);
            }
        }

        public bool SendEmailEnabled
        {
            get
            {
                return _sendEmailEnabled;
            }
            set
            {
                Set(() => SendEmailEnabled, ref _sendEmailEnabled, value);
            }


        }

        public bool CancelEmailEnabled
        {
            get
            {
                return _cancelEmailEnabled;
            }
            set
            {
                Set(() => CancelEmailEnabled, ref _cancelEmailEnabled, value);
            }

        }

        public bool EmailSenderEnabled
        {
            get
            {
                return _emailSenderEnabled;
            }
            set
            {
                Set(() => EmailSenderEnabled, ref _emailSenderEnabled, value);
            }
        }


        public bool EmailTitleEnabled
        {
            get
            {
                return _emailTitleEnabled;
            }
            set
            {
                Set(() => EmailTitleEnabled, ref _emailTitleEnabled, value);
            }
        }


        public bool AddAtachmentEnabled
        {
            get
            {
                return _addAtachmentEnabled;
            }
            set
            {
                Set(() => AddAtachmentEnabled, ref _addAtachmentEnabled, value);
            }
        }


        public bool DeleteAttachmentEnabled
        {
            get
            {
                return _deleteAttachmentEnabled;
            }
            set
            {
                Set(() => DeleteAttachmentEnabled, ref _deleteAttachmentEnabled, value);

            }
        }

        public bool EmailContentEnabled
        {
            get
            {
                return _emailContentEnabled;
            }
            set
            {
                Set(() => EmailContentEnabled, ref _emailContentEnabled, value);
            }
        }


        public string EmailRecipient
        {
            get
            {
                return _emailRecipient;
            }
            set
            {
                Set(() => EmailRecipient, ref _emailRecipient, value);
            }
        }

        //可添邮件用户名称

        public string EmailSender
        {
            get
            {
                return _emailSender;
            }
            set
            {
                Set(() => EmailSender, ref _emailSender, value);
            }
        }




        //可添加邮件标题

        public string EmailTitle
        {
            get
            {
                return _emailTitle;
            }
            set
            {
                Set(() => EmailTitle, ref _emailTitle, value);
            }
        }



        //可添加邮件内容

        public string EmailContent
        {
            get
            {
                return _emailContent;
            }
            set
            {
                Set(() => EmailContent, ref _emailContent, value);
            }
        }

        //本地附件
        public Visibility AttachmentButtonVisibilityEnabled
        {
            get
            {
                return _attachmentButtonVisibilityEnabled;
            }
            set
            {
                // An equal value returns early. Otherwise DeleteButtonVisibility is made to follow
                // this value (Visible stays Visible, anything else becomes Collapsed) before this
                // property's own change notification is raised.
                if (_attachmentButtonVisibilityEnabled == value) return;
                _attachmentButtonVisibilityEnabled = value;
                if (_attachmentButtonVisibilityEnabled == Visibility.Visible)
                {
                    DeleteButtonVisibility = Visibility.Visible;
                }
                else
                {
                    DeleteButtonVisibility = Visibility.Collapsed;
                }
                RaisePropertyChanged("AttachmentButtonVisibilityEnabled");
            }
        }



        public Visibility DeleteButtonVisibility
        {
            get
            {
                return _deleteButtonVisibility;
            }
            set
            {
                Set(() => DeleteButtonVisibility, ref _deleteButtonVisibility, value);
            }
        }

        private Cursor _cursor = null;
        /// <summary>
        /// Cursor bound to the diagram image. The move handler sets it to Cursors.Hand when a note
        /// is under the pointer and to null otherwise. ImageMouseDownCommand compares it by
        /// reference with Cursors.Hand to decide whether a click opens a note.
        /// </summary>
        public  Cursor HandCursor {
            get { return this._cursor;}
            set {
                this._cursor = value;
                RaisePropertyChanged("HandCursor");
            }
        }
        private System.Windows.Media.Imaging.BitmapImage _imagePath = null;
        /// <summary>
        /// Bitmap of the displayed diagram. It is rebuilt from an absolute file URI under the chart
        /// folder on every selection.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage ImagePath {
            get { return this._imagePath; }
            set
            {
                this._imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        private RichTextBox _richTextBox = null;
        /// <summary>
        /// The notes view is a control created in code by the constructor and exposed for the view
        /// to host. BindRichTextBox replaces its Document, and image_Loaded sets its MinPageWidth.
        /// Until the constructor creates it, using it throws, and the callers' catch blocks log
        /// that.
        /// </summary>
        public RichTextBox RichTextBox {
            get { return this._richTextBox; }
            set
            {
                this._richTextBox = value;
                RaisePropertyChanged("RichTextBox");
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="notifyService"></param>
        public CloudChartMainPageViewModel(INotifyService notifyService, IUserRecordService userRecordService, IValidateService validateService)
        {

            // Any failure in here, such as missing child nodes or a chart without notes, lands in
            // a catch block and is only logged. The object is still created with whatever state
            // was reached.
            try
            {
                _notifyService = notifyService;
                _userRecordService = userRecordService;
                _validateService = validateService;

                //获取上述云图分类信息
                listCloudChartType = DataBase.ConvertCloudChartType();

                //绑定云图信息列表
                if (listCloudChartType != null && listCloudChartType.Count > 0)
                {
                    // rowIndex only marks the first category. That category is expanded together
                    // with its first sub-category, and that sub-category's first chart is
                    // selected. Both first children must exist; otherwise the indexing throws into
                    // the catch and the later categories are not added.
                    int rowIndex = 0;
                    foreach (CloudChartType cloudChartType in listCloudChartType)
                    {
                        rowIndex += 1;
                        CloudChartTypeViewModel cloudChartTypeViewModel = new CloudChartTypeViewModel(cloudChartType);
                        if (rowIndex == 1)
                        {
                            cloudChartTypeViewModel.IsExpanded = true;
                            cloudChartTypeViewModel.Children[0].IsExpanded = true;
                            cloudChartTypeViewModel.Children[0].Children[0].IsSelected = true;
                        }
                        CloudChartTypes.Add(cloudChartTypeViewModel);
                    }


                    #region 显示第一章图片和第一张图片的注释信息(注释中包含图片每个公司专有)
                    // The notes control is configured here rather than in XAML: read-only, no
                    // context menu, scroll bars shown as needed, 20 units of padding, and a style
                    // resolved dynamically from the "RichTextBoxStyle" resource key.
                    RichTextBox = new RichTextBox();
                    RichTextBox.IsReadOnly = true;
                    RichTextBox.ContextMenu = null;
                    RichTextBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    RichTextBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                    RichTextBox.Padding = new Thickness(20, 20, 20, 20);
                    RichTextBox.SetResourceReference(RichTextBox.StyleProperty, "RichTextBoxStyle");

                    // Loads the first category's first sub-category and first chart from DataBase
                    // again, independently of the view models above, to show the initial image and
                    // notes.
                    List<CloudChartSubType> NewChartSubTypeList = DataBase.ConvertCloudChartSubType(listCloudChartType[0].Type1_Id);
                    // strBlockName starts out null, and += on null yields just the category name.
                    // Each level found afterwards appends ">" and its own name.
                    strBlockName += listCloudChartType[0].Type1_Name;
                    if (NewChartSubTypeList != null && NewChartSubTypeList.Count > 0)
                    {
                        strBlockName = strBlockName + ">" + NewChartSubTypeList[0].Type2_Name;
                        List<CloudChartDetail> NewChartList = DataBase.ConvertCloudChart(listCloudChartType[0].Type1_Id, NewChartSubTypeList[0].Type2_Id);
                        if (NewChartList != null && NewChartList.Count > 0)
                        {
                            strBlockName = strBlockName + ">" + NewChartList[0].Chart_Name;
                            //根据当前应用程序的执行文件获取相应的
                            string executionPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                            // The path is built from the running executable's directory. For
                            // example, executable C:\App\x.exe and Chart_File 1.png give
                            // C:\App\chart\1.png.
                            string chartPath = executionPath + "\\chart\\" + NewChartList[0].Chart_File;
                            ImagePath = new BitmapImage(new Uri(chartPath, UriKind.Absolute));
                            

                            // Only the chart's first note is shown at start. An empty note list
                            // makes the [0] index throw into the catch.
                            List<CloudDetailInfo> NewCloudDetailInfo = DataBase.ConvertCloudDetailInfo(NewChartList[0].Chart_Id);
                            CurrentCloudDetailInfo = NewCloudDetailInfo[0];
                            // A note with empty HTML is not rendered, so the RichTextBox keeps no
                            // document or its previous one.
                            if (!String.IsNullOrEmpty(CurrentCloudDetailInfo.Note_DescHtml))
                            {
                                BindRichTextBox(CurrentCloudDetailInfo.Note_DescHtml);
                            }

                            // Assigned last, so SelectCloudChartDetail becomes non-null only after
                            // the image and notes have loaded.
                            SelectCloudChartDetail = NewChartList[0];
                        }

                    }
                    #endregion

                }
                  
            }           
            catch(EvleliaException evleliaException)
            {
                // A EvleliaException carries an error code, and the logged text is looked up from
                // that code through LocalMessageManager rather than taken from the exception's
                // message.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }


        /// <summary>
        /// 选中树节点触发
        /// </summary>
        private RelayCommand<RoutedPropertyChangedEventArgs<Object>> _selectedItemChangedCommand;
        public RelayCommand<RoutedPropertyChangedEventArgs<Object>> SelectedItemChangedCommand
        {
            get
            {
                // Created lazily on first access and cached in the field, like every command here,
                // so bindings always receive the same instance.
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand =
                    new RelayCommand<RoutedPropertyChangedEventArgs<Object>>(p =>
                    {
                        try
                        {
                            //选中云图节点            
                            CloudChartDetailViewModel selectedNode = p.NewValue as CloudChartDetailViewModel;
                            // Only leaf nodes are CloudChartDetailViewModel. Selecting a category
                            // or sub-category leaves selectedNode null, so the breadcrumb and
                            // SelectCloudChartDetail keep the previous chart and the block below
                            // reloads that chart.
                            if (selectedNode != null)
                            {
                                strBlockName = selectedNode._cloudChartType.Type1_Name + ">" + selectedNode._cloudChartSubType.Type2_Name + ">" + selectedNode._cloudChartDetail.Chart_Name;
                               
                                SelectCloudChartDetail = selectedNode._cloudChartDetail;
                                //记录用户操作录数据
                                Thread userDataRecordThread = new Thread(UserDataRecordThread);
                                // Usage recording runs on its own threads so the service calls do
                                // not block the UI. Failures there are only logged.
                                userDataRecordThread.Start();

                                Thread userChartDataRecordThread = new Thread(new ParameterizedThreadStart(this.UserChartDataRecordThread));
                                // The chart name is captured now as the thread argument, so a
                                // later selection change cannot alter what gets recorded.
                                userChartDataRecordThread.Start(SelectCloudChartDetail.Chart_Name);

                            }

                            if (SelectCloudChartDetail != null)
                            {                                                           
                                // BaseDirectory is joined directly to "chart\\", so this path
                                // relies on it ending with a separator. The constructor and the
                                // export code use the executable's directory plus "\\chart\\"
                                // instead.
                                string executionPath = System.AppDomain.CurrentDomain.BaseDirectory;
                                string chartPath = executionPath + "chart\\" + SelectCloudChartDetail.Chart_File;
                                ImagePath = new BitmapImage(new Uri(chartPath, UriKind.Absolute));
                                
                                // Reloads the note list and shows its first entry, as the
                                // constructor does. An empty list throws and is logged, and the
                                // previous notes stay visible.
                                List<CloudDetailInfo> NewCloudDetailInfo = DataBase.ConvertCloudDetailInfo(SelectCloudChartDetail.Chart_Id);
                                CurrentCloudDetailInfo = NewCloudDetailInfo[0];
                                if (!String.IsNullOrEmpty(CurrentCloudDetailInfo.Note_DescHtml))
                                {
                                    BindRichTextBox(CurrentCloudDetailInfo.Note_DescHtml);                                    
                                }
                            }                            
                        }
                        catch (EvleliaException evleliaException)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// Thread body that reports one module-level use to the record service. It is started on
        /// selection, on every export and when mail is sent.
        /// </summary>
        private void UserDataRecordThread()
        {
            try
            {
                _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("根叔云图"), "null", Constants.CURR_VERSION);
            }
            catch(Exception ex)
            {
                Lgr.Error(ex);
            }
       
        }

        private void UserChartDataRecordThread(object chartName)
        {
            try
            {
            // Maps the chart name to an id through Helper.GetChartID and records a chart-level
            // use. Any exception is logged and ends the thread.
            _userRecordService.RecordUserData("chart_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, Evlelia.CloudChart.Util.Helper.GetChartID(chartName.ToString()), "null", Constants.CURR_VERSION);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }


        //利用鼠标左键选中云图节点,会导致导出的word文件为空,故利用鼠标右键选中
        private RelayCommand<MouseButtonEventArgs> _treeViewItemRightButtonCommand;
        public RelayCommand<MouseButtonEventArgs> TreeViewItemRightButtonCommand
        {
            get
            {
                return _treeViewItemRightButtonCommand ?? (_treeViewItemRightButtonCommand =
                    new RelayCommand<MouseButtonEventArgs>(p =>
                    {
                        try
                        {
                            // TreeHelper.GetParent walks up from the clicked visual to the
                            // enclosing TreeViewItem. Selecting that item makes the right-clicked
                            // node current before its context menu acts on it.
                            TreeViewItem temTreeViewItem = TreeHelper.GetParent<TreeViewItem>(p.OriginalSource as DependencyObject);
                            if (temTreeViewItem != null)
                            {
                                temTreeViewItem.IsSelected=true;
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                    }));
            }
        }


        private RelayCommand<RoutedEventArgs> _testCommand;
        public RelayCommand<RoutedEventArgs> testCommand
        {
            get
            {
                return _testCommand ?? (_testCommand =
                    new RelayCommand<RoutedEventArgs>(p =>
                    {
                        try
                        {
                            System.Windows.Controls.Image img1=p.Source as System.Windows.Controls.Image;
                            // Replaces the source of the Image that raised the event with a bitmap
                            // from a relative URI. If the source is not an Image, img1 is null and
                            // the assignment throws into the log.
                            img1.Source = new BitmapImage(new Uri("char/1_1.png", UriKind.Relative));
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                    }));
            }
        }

        /// <summary>
        /// Matches the layout of the Win32 POINT that GetCursorPos fills: X then Y, both 32-bit
        /// ints.
        /// </summary>
        public struct POINT
        {
            public int X;
            public int Y;
            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
        }

        //获取鼠标移动的坐标点
        private RelayCommand<MouseEventArgs> _imageMouseMoveCommand;
        public RelayCommand<MouseEventArgs> ImageMouseMoveCommand
        {
            get
            {
                return _imageMouseMoveCommand ?? (_imageMouseMoveCommand =
                    new RelayCommand<MouseEventArgs>(p =>
                    {
                        try
                        {
                            // No hit testing happens while an export or send is running, so the
                            // cursor and the cached note stay as they were during that time.
                            if (IsExportWord) return;
                            if (SelectCloudChartDetail != null)
                            {
                                System.Windows.Controls.Image img = p.Source as System.Windows.Controls.Image;
                                System.Windows.Point point = p.GetPosition(img);
                                // The lookup receives the pointer position in the image's own
                                // coordinates plus its rendered ActualWidth and ActualHeight. A
                                // non-null result means a note lies under the pointer.
                                _cloudDetailInfo=DataBase.GetCloudDetailInfo(point.X, point.Y, SelectCloudChartDetail, img.ActualWidth, img.ActualHeight);

                                // When the caller is already on the UI thread, Dispatcher.Invoke
                                // runs the delegate immediately; otherwise it blocks until the UI
                                // thread has run it.
                                Application.Current.Dispatcher.Invoke(new Action(delegate
                                {
                                    if (_cloudDetailInfo != null)
                                    {
                                        HandCursor = Cursors.Hand;
                                    }
                                    else
                                    {
                                        HandCursor = null;
                                    }
                                }));

                               

                            }
                        }
                        catch (EvleliaException evleliaException)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        //鼠标左键点击选中云图节点
        private RelayCommand<MouseEventArgs> _imageMouseDownCommand;
        public RelayCommand<MouseEventArgs> ImageMouseDownCommand
        {
            get
            {
                return _imageMouseDownCommand ?? (_imageMouseDownCommand =
                    new RelayCommand<MouseEventArgs>(p =>
                    {
                        try
                        {
                            // During an export or send, the click is refused with a notice instead
                            // of changing the notes.
                            if (IsExportWord)
                            {
                                _notifyService.ShowInfo("正在导出云图,请稍候再查看详细信息！", "通知", null);
                                return;
                            }

                            object dd = p.Source;


                            // A click opens a note only when the last mouse move set the hand
                            // cursor, which happens only when _cloudDetailInfo was non-null at
                            // that move.
                            if (HandCursor == Cursors.Hand)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(delegate
                                {
                                    // Shows the cached hit-test note. A note with empty HTML still
                                    // changes CurrentCloudDetailInfo but leaves the previous rich
                                    // text in place.
                                    CurrentCloudDetailInfo = _cloudDetailInfo;
                                    if (!String.IsNullOrEmpty(CurrentCloudDetailInfo.Note_DescHtml))
                                    {
                                        BindRichTextBox(CurrentCloudDetailInfo.Note_DescHtml);
                                    }

                                }));
                            }



                        }
                        catch (EvleliaException evleliaException)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }

                    }));
            }
        }


        //显示详细信息
        void BindRichTextBox(string str)
        {
            // Turns note text into a FlowDocument in two passes. First each line becomes a
            // "<p>…</p>" fragment, with the first one bold. Then the joined text is split again on
            // "</p>", and each piece becomes a Paragraph or an image block. Any failure is logged
            // and leaves the old document.
            try
            {
                string[] strArray = null;
                // The separator is chosen by what the text contains: CRLF first, then LF, then CR.
                // Empty entries are dropped, and with mixed line endings the other kinds stay
                // inside lines. Text without any line break yields a single element.
                if (str.Contains("\r\n"))
                {
                    strArray = str.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                }
                else if (str.Contains("\n"))
                {
                    strArray = str.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                }
                else {
                    strArray = str.Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
                }


                // Example: "Title\r\nLine one\r\n\r\nLine two" splits into three entries and joins
                // to "<p><b>Title</b></p><p>Line one</p><p>Line two</p>". If every entry was empty
                // the array is empty, and this index throws into the catch.
                strArray[0] = "<p><b>" + strArray[0] + "</b></p>";
                for (int i = 1; i < strArray.Length; i++)
                {
                    // Whitespace-only lines stay unwrapped. Their text is glued to the front of
                    // the next fragment, so "  " before "Line two" becomes leading spaces in that
                    // paragraph.
                    if (string.IsNullOrWhiteSpace(strArray[i])) continue;
                    //给每个段落加上空格
                    strArray[i] = "<p>" + strArray[i] + "</p>";
                }
                StringBuilder sb = new StringBuilder();
                foreach (String a in strArray)
                {
                    sb.Append(a);
                }
                str = sb.ToString();


                FlowDocument document = new FlowDocument();
                // Seeded with one null slot. StringSplit copies the array forward, so its result
                // always starts with that null, which the IsNullOrEmpty test below skips.
                string[] attachArray = new string[1];

                // Continuing the example, this returns [null, "<p><b>Title</b>", "<p>Line one",
                // "<p>Line two", ""]. The empty last piece is the text after the final "</p>".
                attachArray = StringSplit(str, "</p>", attachArray);

                foreach (string attach in attachArray)
                {
                    // Only pieces that contain "<p>" become blocks, so the leading null and the
                    // empty last piece are skipped.
                    if (!string.IsNullOrEmpty(attach) && attach.Length > 0 && attach.Contains("<p>"))
                    {
                        System.Windows.Documents.Paragraph p = new System.Windows.Documents.Paragraph();
                        p.FontSize = 15;
                        string paragraphText = attach.Replace("<p>", "");
                        // Formatting applies to the whole piece, not to spans. Any <b> or <i> in
                        // it makes the entire paragraph bold or italic, and the tags are stripped
                        // from the text.
                        if (attach.Contains("<b>"))
                        {
                            p.FontWeight = FontWeights.Bold;
                            paragraphText = paragraphText.Replace("<b>", "");
                            paragraphText = paragraphText.Replace("</b>", "");
                        }
                        if (attach.Contains("<i>"))
                        {
                            p.FontStyle = FontStyles.Italic;
                            paragraphText = paragraphText.Replace("<i>", "");
                            paragraphText = paragraphText.Replace("</i>", "");
                        }
                        // List items are flattened into plain paragraph text; no bullet is added.
                        if (attach.Contains("<li>"))
                        {
                            paragraphText = paragraphText.Replace("<li>", "");
                            paragraphText = paragraphText.Replace("</li>", "");
                        }
                        //处理图片
                        if (attach.Contains("<img"))
                        {
                            string imgStr = String.Empty;
                            // The file name is the "/"-separated segment containing ".png", cut
                            // right after the extension, and the last such segment wins. For
                            // example, <img src="x/y/a.png"> gives "a.png". Only .png names are
                            // recognised; otherwise imgStr stays empty.
                            string[] pathSegments = attach.Split('/');
                            foreach (var segment in pathSegments)
                            {
                                if (segment.Contains(".png"))
                                {
                                    imgStr = segment.Substring(0, segment.IndexOf(".png") + 4);
                                }
                            }

                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                            image.Stretch = System.Windows.Media.Stretch.Uniform;
                            // Note images always load from the relative "chart/" folder, whatever
                            // folder the HTML names.
                            String NewImagePath = "chart/" + imgStr;                            
                            image.Source = new BitmapImage(new Uri(NewImagePath, UriKind.Relative));                            
                            //设置图片初始大小
                            image.Stretch = System.Windows.Media.Stretch.None;                           
                            // Stretch was set to Uniform and then overridden to None, so the image
                            // shows at its natural size. image_Loaded then widens the document to
                            // fit the widest image seen.
                            image.Loaded += image_Loaded;
                            image.HorizontalAlignment = HorizontalAlignment.Left;
                            document.Blocks.Add(new BlockUIContainer(image));
                        }


                        // A piece with an image produces only the image block, and its text is
                        // dropped. Other pieces have their cleaned text assigned through a
                        // TextRange spanning the empty paragraph.
                        if (!attach.Contains("<img"))
                        {
                            TextRange tr = new TextRange(p.ContentStart, p.ContentEnd);
                            tr.Text = paragraphText;
                            document.Blocks.Add(p);
                        }


                    }
                }
                // Replacing the whole document discards the previous notes. MinPageWidth is
                // applied later by image_Loaded, once the images have loaded.
                RichTextBox.Document = document;

            }
            catch (EvleliaException evleliaException)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }


        }

        /// <summary>
        /// Static running maximum of note image widths, starting at 360. It only grows, across
        /// every note and instance, so a wide image shown once keeps later documents at least that
        /// wide.
        /// </summary>
        static double MaxWidth = 360;

        void image_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                lock (this)
                {
                    // Example: images 300 and 500 wide leave MaxWidth at 360 and then 500, so the
                    // document is laid out at least 500 wide.
                    if (((System.Windows.Controls.Image)sender).ActualWidth > MaxWidth)
                    {
                        MaxWidth = ((System.Windows.Controls.Image)sender).ActualWidth;
                    }
                    RichTextBox.Document.MinPageWidth = MaxWidth;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        #region 云图搜索功能

        //右上角搜索按钮
         private RelayCommand _searchCommand;

        public RelayCommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new RelayCommand(() =>
                {
                    // Points Win at the main window so the busy overlay, and its removal in
                    // SearchCloudChart, target it. This replaces any share popup stored earlier by
                    // InitParam.
                    Win = Application.Current.MainWindow;

                    try
                    {
                        _notifyService.ShowBusy(Win, true, "搜索中，请稍候...");
                        // The search runs on a plain thread, and SearchCloudChart removes the
                        // overlay itself on success and on failure. The catch here only covers
                        // starting the thread.
                        ThreadStart threadStart = new ThreadStart(() => {
                            SearchCloudChart();
                        });
                        Thread thread = new Thread(threadStart);
                        thread.Start();
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowBusy(Win, false, "请稍等...");
                    }
                }));
            }
        }

        /// <summary>
        /// 输入框键盘触发事件
        /// </summary>
        private RelayCommand<KeyEventArgs> _searchKeyDownCommand;
        public RelayCommand<KeyEventArgs> SearchKeyDownCommand
        {
            get
            {
                return _searchKeyDownCommand ?? (_searchKeyDownCommand =
                    new RelayCommand<KeyEventArgs>(p =>
                    {
                        //按下回车
                        if (p.Key == Key.Return)
                        {
                            // Enter in the search box does exactly what SearchCommand does; other
                            // keys are ignored.
                            Win=Application.Current.MainWindow;

                            try
                            {
                                _notifyService.ShowBusy(Win, true, "搜索中，请稍候...");
                                ThreadStart threadStart = new ThreadStart(() =>
                                {
                                    SearchCloudChart();
                                });
                                Thread thread = new Thread(threadStart);
                                thread.Start();
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                                _notifyService.ShowBusy(Win, false, "请稍等...");
                            }
                        }
                    }));
            }
        }
        //全部展开
        private RelayCommand _expandAllCommand;
        /// <summary>
        /// The first use builds a complete, unfiltered tree off the UI thread and swaps it in.
        /// Later uses, including any after a search, expand the existing CloudChartTypes in place.
        /// The busy overlay is removed in the finally block whatever happens.
        /// </summary>
        public RelayCommand ExpandAllCommand
            {
                get
                {
                    return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(() =>
                        {                            
                            try
                            {
                                Win = Application.Current.MainWindow;

                                _notifyService.ShowBusy(Win, true, "数据库连接中，请稍候...");
                                ThreadStart threadStart = new ThreadStart(() =>
                                    {
                                        try
                                        {
                                            // firstLoadCloudChart is static and SearchCloudChart
                                            // clears it too, so after a search, expand-all works
                                            // on the filtered tree instead of rebuilding the full
                                            // one.
                                            if (firstLoadCloudChart)
                                            {
                                                tempCloudChartTypes = new ObservableCollection<CloudChartTypeViewModel>();

                                                if (listCloudChartType != null && listCloudChartType.Count > 0)
                                                {
                                                    foreach (CloudChartType ct in listCloudChartType)
                                                    {
                                                        CloudChartTypeViewModel cloudChartTypeViewModel = new CloudChartTypeViewModel(ct);
                                                                                                                 
                                                        tempCloudChartTypes.Add(cloudChartTypeViewModel);

                                                    }
                                                
                                                
                                                }
                                               
                                                // ExpandChildren is called on each new category off
                                                // the UI thread, before the new collection is bound.
                                                tempCloudChartTypes.ToList().ForEach(item => {
                                                    item.ExpandChildren();                                                    
                                                });
                                            }


                                            try
                                            {
                                                if (firstLoadCloudChart)
                                                {
                                                    // The swap and the flag reset happen together on the
                                                    // UI thread. The binding then sees the new
                                                    // collection, and the next use takes the else
                                                    // branch.
                                                    Application.Current.Dispatcher.Invoke(new Action(delegate { CloudChartTypes = tempCloudChartTypes; firstLoadCloudChart = false; }));

                                                }
                                                else
                                                {
                                                    // ToList takes a snapshot, so ForEach does not
                                                    // enumerate the live bound collection.
                                                    CloudChartTypes.ToList().ForEach(item =>
                                                    {
                                                        item.ExpandChildren();
                                                    });
                                                }

                                                

                                                
                                            }
                                            catch (Exception ex)
                                            {
                                                _notifyService.ShowError("打开云图数据库失败！", "错误", null);
                                                Lgr.Error(ex);
                                            }
                                        }
                                        catch(Exception ex) {
                                            _notifyService.ShowError("打开云图数据库失败！", "错误", null);
                                            Lgr.Error(ex);
                                        }
                                        finally
                                        {

                                            // Runs after either catch as well, so the overlay is
                                            // removed on success and on failure alike.
                                            _notifyService.ShowBusy(Win, false, "请稍等...");

                                        }
                                    });
                                Thread thread = new Thread(threadStart);
                                thread.Start();
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                           
                        })
                    );
                }
            }

        //全部折叠

        private RelayCommand _collapseAllCommand;
        public RelayCommand CollapseAllCommand
        {
                get
                { 
                      return _collapseAllCommand?? (_collapseAllCommand = new RelayCommand(() =>
                     							{
                                                    try
                                                    {
                                                        // Runs synchronously on the UI thread over a
                                                        // snapshot of the root categories; errors are only
                                                        // logged.
                                                        this.CloudChartTypes.ToList().ForEach(item => {
                                                            item.CollapseChildren();
                                                        });
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Lgr.Error(ex);
                                                    }


                    }));
             
                }

            }
        
        #endregion

        //导出当前选中的云图为pdf文档
        private RelayCommand<CloudChartDetailViewModel> _exportChartCommand;
        /// <summary>
        /// Exports SelectCloudChartDetail to a single PDF on a background STA thread. The dialog
        /// proposes Chart_Desc plus ".pdf"; if SelectCloudChartDetail is null, that line throws and
        /// is logged.
        /// </summary>
        public RelayCommand<CloudChartDetailViewModel> ExportChartCommand
        {
            get
            {
                return _exportChartCommand ?? (_exportChartCommand = new RelayCommand<CloudChartDetailViewModel>(p =>
                    {
                        try
                        {

                            // This busy check comes before any state is touched. The sub-node and
                            // node commands reset JobContent before their own check.
                            if (IsExportWord)
                            {
                                _notifyService.ShowInfo("正在导出中,请稍候", "通知");
                                return;
                            }
                            isStopExportChart = false;
                            JobContent = "导出云图中…";
                            Microsoft.Win32.SaveFileDialog ofd = new Microsoft.Win32.SaveFileDialog();
                            ofd.AddExtension = true;
                            ofd.DefaultExt = "pdf";
                            ofd.FileName = string.Format(@"{0}.pdf", SelectCloudChartDetail.Chart_Desc);
                            ofd.InitialDirectory = Evlelia.Common.Utils.Helper.CurDir;
                            var res = ofd.ShowDialog(Application.Current.MainWindow);
                            // ShowDialog returns a nullable bool, and only an explicit true (the
                            // user pressed Save) starts the export.
                            if (res.HasValue && res.Value)
                            {
                                // The flag is raised on the UI thread before the worker starts, so
                                // a second export command issued meanwhile is refused.
                                IsExportWord = true;
                                FileInfo fileInfo = new FileInfo(ofd.FileName);
                                //扩展名
                                string ext = fileInfo.Extension;
                                string filepathPDF = ofd.FileName;
                                // Forces a .pdf extension, so "C:\out\a.docx" becomes
                                // "C:\out\a.pdf". With AddExtension and DefaultExt set, a name
                                // typed without an extension already arrives with .pdf.
                                if (ext != ".pdf")
                                {
                                    //文件名
                                    string fileeName = fileInfo.Name;
                                    //文件路径
                                    string filePath = ofd.FileName.Substring(0, ofd.FileName.LastIndexOf("\\"));
                                    fileeName = fileeName.Substring(0, fileeName.LastIndexOf("."));
                                    filepathPDF = filePath + "\\" + fileeName + ".pdf";
                                }

                                // The worker is a named background STA thread. As a background
                                // thread, it does not keep the process alive when the application
                                // exits.
                                Thread thread = new Thread(new ParameterizedThreadStart(ExportPDF));
                                thread.SetApartmentState(ApartmentState.STA);
                                thread.IsBackground = true;
                                thread.Name = "ExportWord";
                                thread.Start(filepathPDF);

                                JobProgress = 0;
                                ProgressVisible = Visibility.Visible;

                                Thread userDataRecordThread = new Thread(UserDataRecordThread);
                                userDataRecordThread.Start();
                            }

                        }
                        catch (EvleliaException evleliaException)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        //导出当前选中的子分类下面的所有云图
        private RelayCommand<CloudChartSubTypeViewModel> _exportSubNodeCommand;
        public RelayCommand<CloudChartSubTypeViewModel> ExportSubNodeCommand
        {
            get
            {
                return _exportSubNodeCommand ?? (_exportSubNodeCommand = new RelayCommand<CloudChartSubTypeViewModel>(p =>
               {
                   try
                   {
                       JobContent = "导出云图中…";

                       // JobContent is reset above the busy check, so this assignment also
                       // happens when the click is refused.
                       if (IsExportWord)
                       {
                           _notifyService.ShowInfo("正在导出中,请稍候", "通知");
                           return;
                       }                       

                       isStopExportChart = false;
                       CloudChartSubTypeViewModel selectTemp = p;
                       Microsoft.Win32.SaveFileDialog ofd = new Microsoft.Win32.SaveFileDialog();
                       ofd.AddExtension = true;
                       // The chosen file name is used as a folder name. ExportSubNodeWord creates
                       // that directory and writes one PDF per chart into it.
                       ofd.FileName = string.Format(@"{0}", selectTemp._cloudChartSubType.Type2_Name);
                       ofd.InitialDirectory = Evlelia.Common.Utils.Helper.CurDir;
                       var res = ofd.ShowDialog(Application.Current.MainWindow);
                       if (res.HasValue && res.Value)
                       {
                           IsExportWord = true;
                           string filepath = ofd.FileName;

                           exportSubNodeThread = new Thread(new ParameterizedThreadStart(ExportSubNodeWord));
                           exportSubNodeThread.SetApartmentState(ApartmentState.STA);
                           exportSubNodeThread.IsBackground = true;
                           exportSubNodeThread.Name = "ExportSubNodeWord";
                           // The folder and both ids travel as one comma-joined string, for
                           // example "C:\out\Sub,3,7". ExportSubNodeWord splits it on commas and
                           // reads the fields by position.
                           exportSubNodeThread.Start(filepath + "," + selectTemp._cloudChartType.Type1_Id + "," + selectTemp._cloudChartSubType.Type2_Id);

                           JobProgress = 0;
                           ProgressVisible = Visibility.Visible;

                           Thread userDataRecordThread = new Thread(UserDataRecordThread);
                           userDataRecordThread.Start();
                       }

                   }
                   catch (EvleliaException evleliaException)
                   {
                       Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
                   }
                   catch (Exception ex)
                   {
                       Lgr.Error(ex.Message);
                   }


               }));
            }
        }

        //导出当前选中的分类下面的所有云图
        private RelayCommand<CloudChartTypeViewModel> _exportNodeCommand;
        /// <summary>
        /// Exports every chart of one top-level category. The chosen name becomes a folder holding
        /// one sub-folder per sub-category, and the worker receives "folder,Type1_Id".
        /// </summary>
        public RelayCommand<CloudChartTypeViewModel> ExportNodeCommand
        {
            get
            {
                return _exportNodeCommand ?? (_exportNodeCommand = new RelayCommand<CloudChartTypeViewModel>(p =>
                {
                    try
                    {
                        JobContent = "导出云图中…";

                        if (IsExportWord)
                        {
                            _notifyService.ShowInfo("正在导出中,请稍候", "通知");
                            return;
                        }                        

                        isStopExportChart = false;
                        CloudChartTypeViewModel selectTemp = p;
                        Microsoft.Win32.SaveFileDialog ofd = new Microsoft.Win32.SaveFileDialog();
                        ofd.AddExtension = true;
                        ofd.FileName = string.Format(@"{0}", selectTemp._cloudChartType.Type1_Name);
                        ofd.InitialDirectory = Evlelia.Common.Utils.Helper.CurDir;
                        var res = ofd.ShowDialog(Application.Current.MainWindow);
                        if (res.HasValue && res.Value)
                        {
                            IsExportWord = true;
                            string filepath = ofd.FileName;
                            exportNodeThread = new Thread(new ParameterizedThreadStart(ExportNodeWord));
                            exportNodeThread.SetApartmentState(ApartmentState.STA);
                            exportNodeThread.IsBackground = true;
                            exportNodeThread.Name = "ExportNodeWord";
                            exportNodeThread.Start(filepath + "," + selectTemp._cloudChartType.Type1_Id);

                            JobProgress = 0;
                            ProgressVisible = Visibility.Visible;

                            Thread userDataRecordThread = new Thread(UserDataRecordThread);
                            userDataRecordThread.Start();
                        }

                    }
                    catch (EvleliaException evleliaException)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        //导出当前应用打包的所有云图的pdf
        private RelayCommand _exportAllCommand;
        /// <summary>
        /// Exports the whole catalogue as Folder\Type1_Name\Type2_Name\Chart_Name.pdf, reading the
        /// tree fresh from DataBase rather than from the displayed nodes.
        /// </summary>
        public RelayCommand ExportAllCommand
        {
            get
            {
                return _exportAllCommand ?? (_exportAllCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (IsExportWord)
                        {
                            _notifyService.ShowInfo("正在导出中,请稍候", "通知");
                            return;
                        }
                        JobContent = "导出云图中…";
                        isStopExportChart = false;

                        Microsoft.Win32.SaveFileDialog ofd = new Microsoft.Win32.SaveFileDialog();
                        ofd.AddExtension = true;
                        ofd.FileName = string.Format(@"{0}", "根叔云图");
                        ofd.InitialDirectory = Evlelia.Common.Utils.Helper.CurDir;
                        var res = ofd.ShowDialog(Application.Current.MainWindow);
                        if (res.HasValue && res.Value)
                        {
                            IsExportWord = true;
                            string filepath = ofd.FileName;
                            exportAllThread = new Thread(new ParameterizedThreadStart(ExportAllWord));
                            exportAllThread.SetApartmentState(ApartmentState.STA);
                            exportAllThread.IsBackground = true;
                            exportAllThread.Name = "ExportAllWord";
                            exportAllThread.Start(filepath);
                            JobProgress = 0;
                            ProgressVisible = Visibility.Visible;

                            Thread userDataRecordThread = new Thread(UserDataRecordThread);
                            userDataRecordThread.Start();
                        }

                    }
                    catch (EvleliaException evleliaException)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(evleliaException.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        //打开详情
        private RelayCommand _detailImageCommand;

        public RelayCommand DetailImageCommand
        {
            get
            {
                return _detailImageCommand ?? (_detailImageCommand = new RelayCommand(() =>
                {
                    // Opens a separate detail window with its own view model built from the same
                    // static services. It receives the current chart, the displayed note and the
                    // breadcrumb as they are at the moment of the click.
                    CloudChartDetailImageView cloudChartDetailImageView = new CloudChartDetailImageView();
                    CloudChartDetailImageViewModel cloudChartDetailImageViewModel = new CloudChartDetailImageViewModel(_notifyService, _userRecordService, _validateService);
                    cloudChartDetailImageView.DataContext = cloudChartDetailImageViewModel;

                    //绑定数据
                    cloudChartDetailImageViewModel.InitParam(SelectCloudChartDetail, CurrentCloudDetailInfo, strBlockName);
                    cloudChartDetailImageView.Show();
                }));
            }
        }

        /// <summary>
        /// 停止操作并关闭进程销毁线程
        /// </summary>
        private void ProgressView_Closed()
        {
            try
            {
                // Sets both flags if any bulk-export thread field has ever been assigned; the
                // three checks have the same effect. Every worker calls this on the UI thread when
                // it finishes, so afterwards isStopExportChart can be left true until the next
                // export command clears it.
                if (exportAllThread != null)
                {
                    IsExportWord = false;
                    isStopExportChart = true;
                }
                if (exportSubNodeThread != null)
                {
                    IsExportWord = false;
                    isStopExportChart = true;
                }
                if (exportNodeThread != null)
                {
                    IsExportWord = false;
                    isStopExportChart = true;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        //导出pdf
        void ExportPDF(object obj)
        {

            try
            {
                // The licence is loaded from "Aspose.Words.lic" at the start of every export. An
                // exception there skips the whole export and is logged.
                Aspose.Words.License license = new Aspose.Words.License();
                license.SetLicense("Aspose.Words.lic");

                IsCancelButtonEnabled = true;
                if (!isStopExportChart)
                {
                    string attachPath = obj as string;

                    Aspose.Words.Document wordDocument = new Aspose.Words.Document();
                    Aspose.Words.DocumentBuilder wordDocumentBuilder = new Aspose.Words.DocumentBuilder(wordDocument);
                    // The progress value is a random number from 20 to 79 (Random.Next excludes
                    // its upper bound). It is later shown in JobContent and replaced by 100 after
                    // saving.
                    JobProgress = new Random().Next(20, 80);

                    //根据当前应用程序的执行文件获取相应的
                    string executionPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);

                    //插入当前选中云图的名称
                    wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:15pt;font-weight:bold\"" + ">" + SelectCloudChartDetail.Chart_Desc + "</p>");

                    //插入当前选中的云图的详情说明
                    string chartPath = executionPath + "\\chart\\" + SelectCloudChartDetail.Chart_File;
                    // Inserts the diagram at 420 by 500 points (Aspose sizes are in points),
                    // followed by an empty paragraph.
                    wordDocumentBuilder.InsertImage(chartPath, 420, 500);
                    wordDocumentBuilder.Writeln();
                    
                    //获取云图的详情内容。
                    List<CloudDetailInfo> cloudDetailInfoList = DataBase.ConvertCloudDetailInfo(SelectCloudChartDetail.Chart_Id);
                    foreach (CloudDetailInfo cloudDetailInfo in cloudDetailInfoList)
                    {
                        //添加图片
                        string NoteContentHtml = cloudDetailInfo.Note_DescHtml.Replace("<img", "<img width=\"627\"").Replace("replace_note_image_path/", executionPath + "\\chart\\");
                        // The note HTML is adjusted before insertion: every <img> gets width 627,
                        // the "replace_note_image_path/" prefix becomes the local chart folder,
                        // and each <p> opens a 14pt span so the text size is uniform. Notes are
                        // inserted in list order.
                        NoteContentHtml = NoteContentHtml.Replace("<p>", "<p><span " + " style=\"font-family:'宋体';font-size:14pt\"" + ">");
                        wordDocumentBuilder.InsertHtml(NoteContentHtml);
                    }

                    wordDocumentBuilder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
                    wordDocumentBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
                    String copyRightStr = "版权所有:Example Company";
                    wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:13pt\"" + ">" + copyRightStr + "</p>");


                    JobContent = string.Format("进度：{0}%", JobProgress);
                    // Checked again just before saving, so a cancel during building produces no
                    // file.
                    if (!isStopExportChart)
                    {
                        wordDocument.Save(attachPath, Aspose.Words.SaveFormat.Pdf);
                    }

                }

                // Also reached when the run was cancelled. The Dispatcher callback then hides the
                // bar and calls ProgressView_Closed on the UI thread.
                JobProgress = 100;

                //通知主线程操作UI
                Application.Current.Dispatcher.Invoke(
                new Action(
                  delegate
                  {

                      ProgressVisible = Visibility.Hidden;
                      ProgressView_Closed();
                  }));

            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                Application.Current.Dispatcher.Invoke(new Action(delegate { ProgressVisible = Visibility.Hidden; }));
                _notifyService.ShowError("导出云图失败！", "错误");
            }
            finally
            {
                
                // Clears the busy and cancel flags on every exit, including after an exception, so
                // the next export can start.
                IsExportWord = false;
                IsCancelButtonEnabled = false;
            }
        }

        //导出子分类下的云图,每幅云图导出一个pdf文件
        void ExportSubNodeWord(object obj)
        {
            // Parses "folder,Type1_Id,Type2_Id", creates the folder if it is missing, and saves
            // every chart of that sub-category into it, updating progress after each file. A
            // non-numeric id makes Int32.Parse throw, which ends the export in the catch.
            int rowIndex = 0;
            try
            {

                Aspose.Words.License license = new Aspose.Words.License();
                license.SetLicense("Aspose.Words.lic");

                String str = obj as string;
                string[] exportArgs = str.Split(new Char[] { ',' });
                string attachPath = string.Join(",", exportArgs, 0, exportArgs.Length - 2);
                // An existing folder is reused as it is.
                if (!System.IO.Directory.Exists(attachPath))
                {
                    System.IO.Directory.CreateDirectory(attachPath);
                }
                string Type1_Id = exportArgs[exportArgs.Length - 2];
                string Type2_Id = exportArgs[exportArgs.Length - 1];


                // The total comes from a separate count query. Progress is rowIndex divided by
                // this total, so it reaches exactly 100 only if both queries agree.
                int totalCount = DataBase.GetChartCount(Int32.Parse(Type1_Id), Int32.Parse(Type2_Id));

                List<CloudChartDetail> NewChartList = DataBase.ConvertCloudChart(Int32.Parse(Type1_Id), Int32.Parse(Type2_Id));

                IsCancelButtonEnabled = true;
                foreach (CloudChartDetail NewChart in NewChartList)
                {
                    // The stop flag is checked before each chart. The PDF being built when Close
                    // is pressed is still saved.
                    if (isStopExportChart) break;

                    Aspose.Words.Document wordDocument = new Aspose.Words.Document();
                    Aspose.Words.DocumentBuilder wordDocumentBuilder = new Aspose.Words.DocumentBuilder(wordDocument);
                    //根据当前应用程序的执行文件获取相应的
                    string executionPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);


                    //插入当前选中云图的名称
                    wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:15pt;font-weight:bold\"" + ">" + NewChart.Chart_Desc + "</p>");



                    //插入当前选中的云图的详情说明
                    string chartPath = executionPath + "\\chart\\" + NewChart.Chart_File;
                    wordDocumentBuilder.InsertImage(chartPath, 420, 500);
                    wordDocumentBuilder.Writeln();

                    //获取云图的详情内容。
                    List<CloudDetailInfo> NewCloudDetailInfoList = DataBase.ConvertCloudDetailInfo(NewChart.Chart_Id);
                    foreach (CloudDetailInfo NewCloudDetailInfo in NewCloudDetailInfoList)
                    {
                        //添加图片
                        string NoteContentHtml = NewCloudDetailInfo.Note_DescHtml.Replace("<img", "<img width=\"627\"").Replace("replace_note_image_path/", executionPath + "\\chart\\");
                        NoteContentHtml = NoteContentHtml.Replace("<p>", "<p><span " + " style=\"font-family:'宋体';font-size:14pt\"" + ">");
                        wordDocumentBuilder.InsertHtml(NoteContentHtml);
                    }
                    wordDocumentBuilder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
                    wordDocumentBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
                    String copyRightStr = "版权所有:Example Company";           
                    wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:13pt\"" + ">" + copyRightStr + "</p>");
                   
                 
                    // Files are named by Chart_Name, whereas the single export proposes
                    // Chart_Desc. Charts sharing a Chart_Name write to the same path.
                    wordDocument.Save(attachPath + "\\" + NewChart.Chart_Name + ".pdf", Aspose.Words.SaveFormat.Pdf);
                    rowIndex += 1;
                    // Progress is formatted with two decimals: 1 of 3 gives "33.33", which parses
                    // back to 33.33, and 3 of 3 gives 100.
                    string progressText = String.Format("{0:F}", (double)rowIndex / totalCount * 100);

                    JobProgress = Double.Parse(progressText);

                    JobContent = string.Format("进度：{0}%", JobProgress);
                }

                JobProgress = 100;

                //通知主线程操作UI
                Application.Current.Dispatcher.Invoke(
                new Action(
                  delegate
                  {
                    // Here ProgressView_Closed runs before the bar is hidden; ExportPDF and
                    // ExportAllWord use the reverse order, with the same end state.
                    ProgressView_Closed();
                   ProgressVisible = Visibility.Hidden;
                  }));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                Application.Current.Dispatcher.Invoke(new Action(delegate { ProgressVisible = Visibility.Hidden; }));
                _notifyService.ShowError("导出云图失败！", "错误");
            }
            finally
            {
                
                IsExportWord = false;
                IsCancelButtonEnabled = false;
            }
        }


        /// <summary>
        /// 导出云图目录树下的所有云图,每幅云图导出一个pdf文件
        /// </summary>
        /// <param name="obj">目标文件夹+“,”+一级目录Id</param>
        void ExportNodeWord(object obj)
        {
            // Parses "folder,Type1_Id", then saves each sub-category's charts into
            // folder\Type2_Name. rowIndex counts across all sub-categories against
            // GetSubChartCount for the category, so 5 of 20 charts gives 25.00.
            int rowIndex = 0;
            try
            {

                Aspose.Words.License license = new Aspose.Words.License();
                license.SetLicense("Aspose.Words.lic");

                String str = obj as string;
                string[] exportArgs = str.Split(new Char[] { ',' });
                string attachPath = string.Join(",", exportArgs, 0, exportArgs.Length - 1);
                string Type1_Id = exportArgs[exportArgs.Length - 1];

                int totalTemCount = DataBase.GetSubChartCount(Int32.Parse(Type1_Id));
                //二级目录列表
               List<CloudChartSubType> NewChartSubTypeList = DataBase.ConvertCloudChartSubType(Int32.Parse(Type1_Id));
               foreach (CloudChartSubType NewChartSubType in NewChartSubTypeList)
               {
                   // A stop skips the remaining sub-categories, while the inner check skips the
                   // rest of the current one.
                   if (isStopExportChart) break;
                  



                   List<CloudChartDetail> NewChartList = DataBase.ConvertCloudChart(Int32.Parse(Type1_Id), NewChartSubType.Type2_Id);
                   var subTypePath = attachPath + "\\" + NewChartSubType.Type2_Name;

                   // Directory.CreateDirectory also creates missing parents, so the chosen top
                   // folder appears together with its first sub-folder.
                   if (!System.IO.Directory.Exists(subTypePath))
                   {
                       System.IO.Directory.CreateDirectory(subTypePath);
                   }

                   // Set inside the loop, so it is re-enabled for every sub-category. A category
                   // with no sub-categories does not enable it.
                   IsCancelButtonEnabled = true;
                   foreach (CloudChartDetail NewChart in NewChartList)
                   {
                       if (isStopExportChart) break;

                       Aspose.Words.Document wordDocument = new Aspose.Words.Document();
                       Aspose.Words.DocumentBuilder wordDocumentBuilder = new Aspose.Words.DocumentBuilder(wordDocument);
                       //根据当前应用程序的执行文件获取相应的
                       string executionPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);


                       //插入当前选中云图的名称
                       wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:15pt;font-weight:bold\"" + ">" + NewChart.Chart_Desc + "</p>");



                       //插入当前选中的云图的详情说明
                       string chartPath = executionPath + "\\chart\\" + NewChart.Chart_File;
                       wordDocumentBuilder.InsertImage(chartPath, 420, 500);
                       wordDocumentBuilder.Writeln();

                       //获取云图的详情内容。
                       List<CloudDetailInfo> NewCloudDetailInfoList = DataBase.ConvertCloudDetailInfo(NewChart.Chart_Id);
                       foreach (CloudDetailInfo NewCloudDetailInfo in NewCloudDetailInfoList)
                       {
                           //添加图片
                           string NoteContentHtml = NewCloudDetailInfo.Note_DescHtml.Replace("<img", "<img width=\"627\"").Replace("replace_note_image_path/", executionPath + "\\chart\\");
                           NoteContentHtml = NoteContentHtml.Replace("<p>", "<p><span " + " style=\"font-family:'宋体';font-size:14pt\"" + ">");
                           wordDocumentBuilder.InsertHtml(NoteContentHtml);
                       }

                       wordDocumentBuilder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
                       wordDocumentBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
                       String copyRightStr = "版权所有:Example Company";
                       wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:13pt\"" + ">" + copyRightStr + "</p>");


                       wordDocument.Save(subTypePath + "\\" + NewChart.Chart_Name + ".pdf", Aspose.Words.SaveFormat.Pdf);
                       rowIndex += 1;
                       string progressText = String.Format("{0:F}", (double)rowIndex / totalTemCount * 100);
                       JobProgress = Double.Parse(progressText);
                       JobContent = string.Format("进度：{0}%", JobProgress);
                       
                   }


               }


                JobProgress = 100;

                //通知主线程操作UI
                Application.Current.Dispatcher.Invoke(
                new Action(
                  delegate
                  {

                      ProgressView_Closed();
                      ProgressVisible = Visibility.Hidden;
                  }));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                Application.Current.Dispatcher.Invoke(new Action(delegate { ProgressVisible = Visibility.Hidden; }));
                _notifyService.ShowError("导出云图失败！", "错误");
            }
            finally
            {
               
                IsExportWord = false;
                IsCancelButtonEnabled = false;
            }
        }


        /// <summary>
        ///导出整个应用程序的所有云图 
        /// </summary>
        /// <param name="obj">指定导出的文件夹</param>
        void ExportAllWord(object obj)
        {
            // Walks all three levels from a fresh DataBase read and mirrors the tree as folders.
            // Each level checks the stop flag first, so a cancel unwinds every loop at its next
            // check. GetAllChartCount is the denominator for progress.
            int rowIndex = 0;
            try
            {

                Aspose.Words.License license = new Aspose.Words.License();
                license.SetLicense("Aspose.Words.lic");

                String str = obj as string;

                List<CloudChartType> NewChartTypeList = DataBase.ConvertCloudChartType();
                int totalCount = DataBase.GetAllChartCount();
                bool IsFirst = true;
                foreach (CloudChartType NewChartType in NewChartTypeList)//遍历第一层
                {

                    if (isStopExportChart) break;
                    List<CloudChartSubType> NewChartSubTypeList = DataBase.ConvertCloudChartSubType(NewChartType.Type1_Id);
                    string firstAttachPath = str + "\\" + NewChartType.Type1_Name;
                    if (!System.IO.Directory.Exists(firstAttachPath))
                    {
                        System.IO.Directory.CreateDirectory(firstAttachPath);
                    }


                    foreach (CloudChartSubType NewChartSubType in NewChartSubTypeList)//遍历第二层
                    {
                        if (isStopExportChart) break;

                        List<CloudChartDetail> NewChartList = DataBase.ConvertCloudChart(NewChartType.Type1_Id, NewChartSubType.Type2_Id);
                        var subTypePath = firstAttachPath + "\\" + NewChartSubType.Type2_Name;

                        if (!System.IO.Directory.Exists(subTypePath))
                        {
                            System.IO.Directory.CreateDirectory(subTypePath);
                        }


                        foreach (CloudChartDetail NewChart in NewChartList)//遍历第三层
                        {
                            if (isStopExportChart) break;

                            Aspose.Words.Document wordDocument = new Aspose.Words.Document();
                            Aspose.Words.DocumentBuilder wordDocumentBuilder = new Aspose.Words.DocumentBuilder(wordDocument);
                            //根据当前应用程序的执行文件获取相应的
                            string executionPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);


                            //插入当前选中云图的名称
                            wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:15pt;font-weight:bold\"" + ">" + NewChart.Chart_Desc + "</p>");



                            //插入当前选中的云图的详情说明
                            string chartPath = executionPath + "\\chart\\" + NewChart.Chart_File;
                            wordDocumentBuilder.InsertImage(chartPath, 420, 500);
                            wordDocumentBuilder.Writeln();

                            //获取云图的详情内容。
                            List<CloudDetailInfo> NewCloudDetailInfoList = DataBase.ConvertCloudDetailInfo(NewChart.Chart_Id);
                            foreach (CloudDetailInfo NewCloudDetailInfo in NewCloudDetailInfoList)
                            {
                                //添加图片
                                string NoteContentHtml = NewCloudDetailInfo.Note_DescHtml.Replace("<img", "<img width=\"627\"").Replace("replace_note_image_path/", executionPath + "\\chart\\");
                                NoteContentHtml = NoteContentHtml.Replace("<p>", "<p><span " + " style=\"font-family:'宋体';font-size:14pt\"" + ">");
                                wordDocumentBuilder.InsertHtml(NoteContentHtml);
                            }

                            wordDocumentBuilder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
                            wordDocumentBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
                            String copyRightStr = "版权所有:Example Company";
                            wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:13pt\"" + ">" + copyRightStr + "</p>");

                            wordDocument.Save(subTypePath + "\\" + NewChart.Chart_Name + ".pdf", Aspose.Words.SaveFormat.Pdf);

                            rowIndex += 1;
                            string progressText = String.Format("{0:F}", (double)rowIndex / totalCount * 100);
                            JobProgress = Double.Parse(progressText);
                            JobContent = string.Format("进度：{0}%", JobProgress);
                            // Cancel becomes available only after the first PDF has been saved.
                            if (IsFirst)
                            {
                                IsCancelButtonEnabled = true;
                                IsFirst = false;
                            }
                        }
                    }
                }
                JobProgress = 100;

                //通知主线程操作UI
                Application.Current.Dispatcher.Invoke(
                new Action(
                  delegate
                  {
                      ProgressVisible = Visibility.Hidden;
                      ProgressView_Closed();
                  }));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                Application.Current.Dispatcher.Invoke(new Action(delegate { ProgressVisible = Visibility.Hidden; }));
                _notifyService.ShowError("导出云图失败！", "错误");
            }
            finally
            {
               
                IsExportWord = false;
                IsCancelButtonEnabled = false;
            }
           
        }


        /// <summary>
        /// 导出chart图片为pdf
        /// </summary>
        /// <param name="filePath"></param>
        void ExportChart(string filePath)
        {
            // Synchronous single-chart export used for sharing. The layout matches ExportPDF, but
            // the diagram is inserted at 1537 by 2049 points and there are no progress updates or
            // stop checks. Errors are only logged and leave no file, so CreateChart checks
            // afterwards that the file exists.
            try
            {
                Aspose.Words.License license = new Aspose.Words.License();
                license.SetLicense("Aspose.Words.lic");
                Aspose.Words.Document wordDocument = new Aspose.Words.Document();
                Aspose.Words.DocumentBuilder wordDocumentBuilder = new Aspose.Words.DocumentBuilder(wordDocument);
                //根据当前应用程序的执行文件获取相应的
                string executionPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                //插入当前选中云图的名称
                wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:15pt;font-weight:bold\"" + ">" + SelectCloudChartDetail.Chart_Desc + "</p>");
                //插入当前选中的云图
                string chartPath = executionPath + "\\chart\\" + SelectCloudChartDetail.Chart_File;
                wordDocumentBuilder.InsertImage(chartPath, 1537, 2049);
                wordDocumentBuilder.Writeln();
                //获取云图的详情内容。
                List<CloudDetailInfo> NewCloudDetailInfoList = DataBase.ConvertCloudDetailInfo(SelectCloudChartDetail.Chart_Id);
                foreach (CloudDetailInfo NewCloudDetailInfo in NewCloudDetailInfoList)
                {
                    //添加图片
                    string NoteContentHtml = NewCloudDetailInfo.Note_DescHtml.Replace("<img", "<img width=\"627\"").Replace("replace_note_image_path/", executionPath + "\\chart\\");
                    NoteContentHtml = NoteContentHtml.Replace("<p>", "<p><span " + " style=\"font-family:'宋体';font-size:14pt\"" + ">");
                    wordDocumentBuilder.InsertHtml(NoteContentHtml);
                }

                wordDocumentBuilder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
                wordDocumentBuilder.ParagraphFormat.Alignment = Aspose.Words.ParagraphAlignment.Center;
                String copyRightStr = "版权所有:Example Company";
                wordDocumentBuilder.InsertHtml("<p align=\"center\"><span " + " style=\"font-family:'宋体';font-size:13pt\"" + ">" + copyRightStr + "</p>");

                wordDocument.Save(filePath, Aspose.Words.SaveFormat.Pdf);
                // IsExportWord is cleared only on success; after a failure the flag keeps whatever
                // value it had.
                IsExportWord = false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);

            }
        }

        //云图分享
        private RelayCommand _shareChartCommand;
        public RelayCommand ShareChartCommand
        {
            get
            {
                return _shareChartCommand ?? (_shareChartCommand = new RelayCommand(() =>
                {
                    try
                    {

                        // The order matters here. InitParam stores the popup as Win and clears
                        // every e-mail field, including the title, so EmailTitle is set
                        // afterwards. The attachment is prepared only when the popup's Loaded
                        // event fires.
                        ShareChartView shareChartView = new ShareChartView();
                        InitParam(shareChartView);
                        // The title is Chart_Name followed by a fixed suffix. A null
                        // SelectCloudChartDetail throws here, and the popup is not shown.
                        EmailTitle = this.SelectCloudChartDetail.Chart_Name + "云图信息";
                        shareChartView.Loaded+=new RoutedEventHandler(emailView_Loaded);                        
                        _notifyService.ShowPopup(shareChartView);
                    }
                    catch (EvleliaException exp)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(exp.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));


            }
        }


        /// <summary>
        /// Runs on the worker thread started by emailView_Loaded. It writes
        /// chart\shareChart\Chart_Name.pdf under the base directory, zips it next to the PDF as
        /// Chart_Name_yyyy-MM-dd.zip, checks the size, hashes it, and starts UploadFileWithWs on
        /// another thread. Any failure clears AttachmentPath, shows an error and deletes the whole
        /// shareChart folder.
        /// </summary>
        private void CreateChart() {
            _notifyService.ShowBusy(Win, true, "初始化中，请稍等...");

            AttachmentPath = string.Empty;
            string attachMentDirectory = System.AppDomain.CurrentDomain.BaseDirectory + "chart\\shareChart";                          
            String mFilepath = System.AppDomain.CurrentDomain.BaseDirectory + "chart\\shareChart\\" + SelectCloudChartDetail.Chart_Name+".pdf";

            try
            {
                if (!System.IO.Directory.Exists(attachMentDirectory))
                {
                    System.IO.Directory.CreateDirectory(attachMentDirectory);
                }

                // ExportChart handles its own errors, so success is judged by whether the file
                // exists afterwards.
                ExportChart(mFilepath);

                if (!System.IO.File.Exists(mFilepath))
                {
                    _notifyService.ShowInfo("生成PDF云图出错", "通知");
                    return;
                }

                string zipedFilePath = attachMentDirectory + string.Format(@"\{0}_{1}.zip", SelectCloudChartDetail.Chart_Name, DateTime.Now.ToString(@"yyyy-MM-dd"));

                ZipHelper.ZipFile(mFilepath, zipedFilePath, 9, 4096);

                AttachmentPath = zipedFilePath;

                if (!File.Exists(zipedFilePath))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateAttachmentExistedInvalid);
                }

                // The compressed size is compared with attachMentSize, which is 5,242,880 bytes (5
                // × 1024 × 1024). A larger zip goes through EvleliaExceptionThrowHelper with a size
                // error code, and the catch below then clears the attachment and the folder.
                int attachSize = Convert.ToInt32(new FileInfo(zipedFilePath).Length);
                if (attachSize > attachMentSize)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateAttachmentSizeInvalid);
                }

                // The local MD5 is passed to UploadFileWithWs, which hands it to VerifyAttachment
                // after the last chunk.
                string md5 = GetMD5(zipedFilePath);

                // The upload runs on yet another thread. This method's busy overlay is removed in
                // finally right after starting it, and UploadFileWithWs shows its own overlay.
                Thread thread = new Thread(() => {
                    UploadFileWithWs(zipedFilePath, md5);
                
                });
                thread.Start();
            }
            catch (Exception ex)
            {

                AttachmentPath = string.Empty;
                Lgr.Error(ex.ToString());

                _notifyService.ShowError("导出云图文件并上传附件失败！", "错误");

                // The cleanup removes the entire shareChart folder, including files left by
                // earlier shares.
                if (System.IO.Directory.Exists(attachMentDirectory))
                {
                    try
                    {
                        System.IO.Directory.Delete(attachMentDirectory, true);
                    }
                    catch (Exception ex1)
                    {
                        Lgr.Error(ex1.ToString());
                    }
                }
            }
            finally
            {
                _notifyService.ShowBusy(Win, false, "请稍等...");
            }


        }

        /// <summary>
        /// Each time the share popup loads, the uploaded flag and the send button are reset before
        /// a fresh attachment is generated. Sending stays disabled until that upload is verified.
        /// </summary>
        private void emailView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                attachmentHasAdded = false;
                SendEmailEnabled = false;

                Thread thread = new Thread(() =>
                {
                    CreateChart();
                });

                thread.Start();


            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        //发送邮件
        private RelayCommand _sentEmailCommand;
        public RelayCommand SentEmailCommand
        {
            get
            {
                return _sentEmailCommand ?? (_sentEmailCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // IsExportWord is raised before the thread starts, which blocks the
                        // guarded export commands and note clicks while sending. SendEmail's
                        // finally block lowers it.
                        IsExportWord = true;
                        //邮件发送过程中是否需要对其他控件的操作做限制
                        ModifyStatusForControls();

                        Thread thread = new Thread(new ThreadStart(SendEmail));

                        thread.Start();

                        Thread userDataRecordThread = new Thread(UserDataRecordThread);
                        userDataRecordThread.Start();

                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex.Message); //此异常为用户发送邮件时产生,直接记录下Error即可
                        InitStatusForControls();
                        IsExportWord = false;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(CloudChartErrorCode.EVLELIA_SENDEMAIL_FAILED), "错误");
                        InitStatusForControls();
                        IsExportWord = false;
                    }
                }));
            }
        }

        //取消操作
        private RelayCommand _cancelEmailCommand;
        public RelayCommand CancelEmailCommand
        {
            get
            {
                return _cancelEmailCommand ?? (_cancelEmailCommand = new RelayCommand(() =>
                    {
                        try
                        {

                            // CloseView sets DialogResult on Win, then InitParam(Win) clears the
                            // e-mail fields and control states for the next opening.
                            CloseView(false);

                            InitParam(Win);

                            
                            try
                            {
                                // attachmentHasAdded is static and becomes true only after a
                                // verified upload. DeleteAttachment does the deletion on its own
                                // thread, so this catch only sees failures to start it.
                                if (attachmentHasAdded)
                                {
                                    //删除服务器上已上传的附件
                                    DeleteAttachment(this.serverAttachmentFullName);
                                    Lgr.Debug("Delete attachment on server Successed! ");
                                }
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error("Delete attachment on server failed! " + ex);
                            }

                            
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            CloseView(false);
                            InitParam(Win);
                        }
                    }));
            }
        }

        //关闭窗口
        private RelayCommand _closeShareViewCommand;
        public RelayCommand CloseShareViewCommand
        {
            get
            {

                return _closeShareViewCommand ?? (_closeShareViewCommand = new RelayCommand(() =>
                    {
                        // Unlike cancel, close lowers IsExportWord first and leaves the form
                        // fields alone; InitParam resets them on the next share.
                        IsExportWord = false;
                        CloseView(false);

                        try
                        {
                            if (attachmentHasAdded)
                            {
                                //删除服务器上已上传的附件
                                DeleteAttachment(this.serverAttachmentFullName);
                                Lgr.Debug("Delete attachment on server Successed! ");
                            }
    
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error("Delete attachment on server failed! " + ex);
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
                            //当进度条可见状态时才触发
                            if (ProgressVisible==Visibility.Visible)
                            {
                                // Cancels the running export from the progress view. The worker
                                // sees isStopExportChart at its next check and clears the busy
                                // flag when it ends, while the cancel button and the bar are
                                // reset immediately.
                                isStopExportChart = true;
                                IsCancelButtonEnabled = false;
                                ProgressVisible = Visibility.Hidden;
                            }
                        }
                        catch (EvleliaException exp)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(exp.ErrorCode));
                        }

                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }


        /// <summary>
        /// 初始化对象
        /// </summary>
        public void InitParam(Window windown)
        {

            try
            {
                // Stores the window that ShowBusy and CloseView use, then resets the share form.
                // Sharing calls it with the popup, and cancelling calls it with the current Win.
                this.Win = windown;
                //初始化基本参数
                InitDataForSendEmail();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// 初始化控件数据
        /// </summary>
        private void InitDataForSendEmail()
        {
            // Clears the visible form only. attachmentHasAdded is reset by emailView_Loaded, and
            // serverAttachmentFullName is reset only by InitDataForAttachemnt or overwritten by
            // the next upload. The last call re-enables every control.
            EmailSender = "";
            EmailTitle = "";
            AttachmentName = "";
            AttachmentPath = "";
            AttachmentIcon = null;
            AttachmentButtonVisibilityEnabled = System.Windows.Visibility.Collapsed;
            DeleteButtonVisibility = System.Windows.Visibility.Collapsed;
            EmailContent = "";
            InitStatusForControls();
        }

        /// <summary>
        /// 发送邮件执行的时候禁用大部分操作
        /// </summary>    
        private void ModifyStatusForControls()
        {
            // Called on the UI thread before the send thread starts, so nothing can be edited
            // mid-send.
            SendEmailEnabled = false;
            CancelEmailEnabled = false;
            EmailSenderEnabled = false;
            EmailTitleEnabled = false;
            AddAtachmentEnabled = false;
            DeleteAttachmentEnabled = false;
            EmailContentEnabled = false;
        }

        /// <summary>
        /// 发送完邮件的时候还原操作
        /// </summary>
        private void InitStatusForControls()
        {
            // Counterpart of ModifyStatusForControls. SendEmail's finally block and the send
            // command's error paths call it.
            SendEmailEnabled = true;
            CancelEmailEnabled = true;
            EmailSenderEnabled = true;
            EmailTitleEnabled = true;
            AddAtachmentEnabled = true;
            DeleteAttachmentEnabled = true;
            EmailContentEnabled = true;
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        private void SendEmail()
        {
            try
            {
                // Runs on a worker thread. It validates the recipient and title, creates the
                // service client, sends with up to five attempts, then deletes the server copy and
                // closes the popup. Every exit, including the early return for an empty title,
                // runs the finally block that re-enables the form and lowers IsExportWord.
                _notifyService.ShowBusy(Win, true, "云图分享中，请稍等...");

                //输入验证
                _validateService.ValidateEmailAddress(EmailRecipient);

                // An empty title returns early with a notice; the recipient validation above has
                // already run.
                if (string.IsNullOrEmpty(EmailTitle))
                {
                    _notifyService.ShowInfo("主题不能为空！", "通知");
                    return;
                }


                EvleliaWSSoapClient client = WSHelper.CreateDynamicWebService();

                if (client == null)
                {
                    EvleliaExceptionThrowHelper.Throw(CloudChartErrorCode.HAMMMER_NETBLOCK_TIP);
                }

                // Every service call carries the same SOAP header with fixed credentials from
                // Constants.
                EvleliaSoapHeader headder = new EvleliaSoapHeader();
                headder.UserName = Constants.WS_USERNAME;
                headder.Password = Constants.WS_PASSWORD;

                bool sendSuccess = false;
                int maxTime = 5;
                // Each attempt that returns false updates the busy text with the attempt number.
                // After five false results, sendSuccess is still false. Exceptions from the call
                // are not retried and go straight to a catch.
                for (int i = 0; i < maxTime; i++)
                {
                    // The attachment is referenced by serverAttachmentFullName, the server-side
                    // name set during upload. Recipient and title are trimmed; the content is sent
                    // as typed.
                    if (!client.SendEmailsWithAttachment(headder, "share@mail.example", EmailRecipient.Trim(), EmailTitle.Trim(), EmailContent, serverAttachmentFullName))
                    {
                        _notifyService.ShowBusy(Win, true, string.Format("重试{0}次...", (i + 1)));
                    }
                    else
                    {
                        sendSuccess = true;
                        break;
                    }
                }

                // When all five attempts return false, the error goes through
                // EvleliaExceptionThrowHelper, and the EvleliaException catch below shows its
                // message.
                if (!sendSuccess)
                {
                    EvleliaExceptionThrowHelper.Throw(CloudChartErrorCode.HAMMMER_NETBLOCK_TIP);
                }


                //若发送邮件成功则删除服务器上的附件并关闭窗口
                try
                {
                    //删除服务器上附件
                    client.DeleteAttachmentFromWsServer(headder, serverAttachmentFullName);
                }
                catch (Exception ex)
                {
                    Lgr.Error("Delete attachment on server failed! " + ex);
                }

                // The popup is closed on the UI thread because this method runs on a worker. The
                // server copy was deleted just before, and a failure there was only logged.
                Application.Current.Dispatcher.Invoke(
                    new Action(
                        delegate
                        {
                            //关闭窗口
                            CloseView(false);
                        }));
                
                // The success notice appears after the popup closes; finally then removes the busy
                // overlay on Win.
                _notifyService.ShowSuccess("恭喜，您的云图信息分享成功！", null, "成功");


            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message, ex);
                _notifyService.ShowError(ex.Message, "错误");

            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(CloudChartErrorCode.EVLELIA_SENDEMAIL_FAILED), "错误");
            }
            finally
            {
                InitStatusForControls();
                IsExportWord = false;
                _notifyService.ShowBusy(Win, false, "请稍等...");
            }
        }

        /// <summary>
        /// 分块上传附件到服务器,并通过MD5值校验上传后的文件
        /// </summary>
        /// <param name="sourceFileName">当前文件路径</param>
        /// <param name="md5">当前文件MD5值</param>
        /// <returns></returns>
        private bool UploadFileWithWs(string sourceFileName, string md5)
        {          
            // Shows its own busy overlay and uploads the zip in 128,000-byte chunks under a new
            // GUID-named server folder, trying each chunk up to five times. It then asks the
            // service to verify the whole file by MD5. On success it marks the attachment as added
            // and fills the dialog's attachment fields on the UI thread; otherwise it deletes the
            // server file and shows an error. Returns true only when verification succeeded.
            _notifyService.ShowBusy(Win, true, "云图上传中，请稍等...");

            bool result = false;

            FileStream fs = null;

            try
            {
                // A blank path only shows an error here. Execution continues and fails at the
                // FileStream, which lands in the generic catch.
                if (string.IsNullOrWhiteSpace(sourceFileName))
                {
                    _notifyService.ShowError("生成PDF云图出错", "错误");
                }

                string fileShortName = Path.GetFileName(sourceFileName);
                string guidFolderName = System.Guid.NewGuid().ToString();
                // Each upload gets its own GUID-named folder, in the form "<guid>\file.zip", so
                // repeated shares of the same chart use distinct server names.
                string serverFileNamePara = guidFolderName + "\\" + fileShortName;


                // FileShare.ReadWrite lets the file open even while other handles to it are open.
                // The length is cast to int, and CreateChart's size limit keeps it well within
                // range.
                fs = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                int fileLength = (int)fs.Length;

                EvleliaWSSoapClient client = WSHelper.CreateDynamicWebService();
                if (client == null)
                {
                    _notifyService.ShowError("请求服务异常,请检查网络是否畅通？若设置浏览器代理，请关闭该代理！", "错误");
                    return false;
                }

                EvleliaSoapHeader headder = new EvleliaSoapHeader();
                headder.UserName = Constants.WS_USERNAME;
                headder.Password = Constants.WS_PASSWORD;


                int eachSize = 128000;
                // The chunk count rounds up. A 300,000-byte file gives ceil(300000 / 128000) = 3
                // chunks of 128,000, 128,000 and 44,000 bytes, the last being 300000 − 128000 × 2.
                // An empty file gives zero chunks, so nothing is written and the upload is
                // reported as failed.
                int rowCount = (int)Math.Ceiling((double)fileLength / eachSize);
                //重试次数
                int maxTime = 5;
                bool writeStreamSuccess = false;

                for (int i = 0; i < rowCount; i++)
                {

                    //每次要发送的大小
                    int sentCurrentSize = eachSize;
                    //最后一截
                    if (i == rowCount - 1)
                    {
                        sentCurrentSize = fileLength - eachSize * i;
                    }

                    //文件截断缓冲流
                    byte[] buffer = new byte[sentCurrentSize];
                    // Chunks are read one after another from the same stream, so chunk i starts at
                    // byte i × 128000.
                    fs.Read(buffer, 0, sentCurrentSize);

                    for (int j = 0; j < maxTime; j++)
                    {

                        // Every chunk is sent under the same serverFileNamePara. The out parameter
                        // overwrites serverAttachmentFullName on each call, and SendEmail and the
                        // delete calls use that field later.
                        if (!client.WriteStreamForAttachment(headder, serverFileNamePara, buffer, out serverAttachmentFullName))
                        {
                            Lgr.Info(string.Format("重试{0}次...", (j + 1)));
                        }
                        else
                        {
                            //写入成功
                            writeStreamSuccess = true;
                            break;
                        }

                    }
                }

                //关闭流
                fs.Close();


                if (writeStreamSuccess)
                {
                    // Only a true result from the service's MD5 check counts as a successful
                    // upload.
                    result = client.VerifyAttachment(headder, serverAttachmentFullName, md5);

                    if (result)
                    {

                        // Static flag that tells the cancel and close commands to delete the
                        // server copy.
                        attachmentHasAdded = true;

                       
                        // The attachment fields are bound, so they are filled through the
                        // Dispatcher from this worker thread.
                        Application.Current.Dispatcher.Invoke(
                                new Action(
                                    delegate
                                    {
                                        SendEmailEnabled = true;

                                        AttachmentName = Path.GetFileName(sourceFileName);

                                        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                                        // GetIcon returns null on failure, which leaves the Image
                                        // empty rather than aborting.
                                        image.Source = GetIcon(sourceFileName);
                                        AttachmentIcon = image;

                                        AttachmentButtonVisibilityEnabled = System.Windows.Visibility.Visible;

                                    }));


                    }
                    else
                    {
                        //删除已经写入的文件
                        try
                        {
                            //删除服务器上附件
                            client.DeleteAttachmentFromWsServer(headder, serverAttachmentFullName);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }

                        // A failed verification deletes the server file before reporting the
                        // error, so no unverified file stays referenced for sending.
                        _notifyService.ShowError("附件上传失败！", "错误");
                    }


                }
                else
                {
                    //清除服务器已经写入的脏文件
                    try
                    {
                        //删除服务器上附件
                        client.DeleteAttachmentFromWsServer(headder, serverAttachmentFullName);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                    }

                    _notifyService.ShowError("附件上传失败！", "错误");
                }
            }
            catch (EvleliaException ex)
            {

                Lgr.Error(ex.Message);
                _notifyService.ShowError("附件上传失败！", "错误");
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                _notifyService.ShowError("附件上传失败！", "错误");
            }
            finally
            {
                // The stream is closed on every path. Calling Close again after the inline Close
                // has no further effect.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }

                _notifyService.ShowBusy(Win, false, "请稍等...");
            }

            return result;
        }


        /// <summary>
        /// For a non-blank name, starts a thread that asks the service to delete the uploaded
        /// attachment. The thread deletes serverAttachmentFullName as it reads it when it runs, and
        /// logs failures at Info level. The outer catches only see errors raised while starting the
        /// thread.
        /// </summary>
        private void DeleteAttachment(string serverFileFullNamePara)
        {
            try
            {
                //删除现有服务器端已经上传的文件夹
                if (!String.IsNullOrWhiteSpace(serverFileFullNamePara))
                {
                   Thread thread = new Thread(() =>
                    {
                        bool isDelete = false;
                        try
                        {
                            EvleliaWSSoapClient client = WSHelper.CreateDynamicWebService();
                            if (client == null)
                            {
                                EvleliaExceptionThrowHelper.Throw(CloudChartErrorCode.HAMMMER_NETBLOCK_TIP);
                            }

                            EvleliaSoapHeader headder = new EvleliaSoapHeader();
                            headder.UserName = Constants.WS_USERNAME;
                            headder.Password = Constants.WS_PASSWORD;
                            isDelete = client.DeleteAttachmentFromWsServer(headder, serverAttachmentFullName);
                            if (!isDelete)
                            {
                                Lgr.Info("Delete attachment on server failed!");
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Info(ex);
                        }

                    });
                    thread.Start();
                }

            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex.Message);
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
       
                EvleliaExceptionThrowHelper.Throw(CloudChartErrorCode.HAMMMER_DELETEATTACHMENT_FAILED);
            }
            


        }

        //初始化附件数据
        private void InitDataForAttachemnt()
        {
            // Resets the attachment display and the server name. With a blank name,
            // DeleteAttachment does nothing.
            AttachmentPath = "";
            AttachmentName = "";
            AttachmentIcon = null;
            serverAttachmentFullName = "";
        }

        /// <summary>
        /// 获取文件图标
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private System.Windows.Media.ImageSource GetIcon(string fileName)
        {
            try
            {
                // Gets the icon Windows associates with the file's type and converts its handle
                // into a WPF BitmapSource at the icon's own size. Any failure returns null.
                Icon icon = Icon.ExtractAssociatedIcon(fileName);
                return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="text"></param>
        private void SwitchDataContext(string text)
        {
            // Synchronous counterpart of SearchCloudChart that filters by the given text: a
            // case-insensitive substring match on Chart_Name, where empty text keeps everything.
            // Empty sub-categories and categories are dropped. It changes CloudChartTypes
            // directly, so it must run on the UI thread, and it finishes by expanding every
            // category.
            try
            {
                this.CloudChartTypes.Clear();

                //获取云图分类数据
                List<CloudChartType> NewChartTypeList = DataBase.ConvertCloudChartType();
                foreach (CloudChartType NewChartType in NewChartTypeList)//遍历第一层
                {

                    CloudChartTypeViewModel cloudChartTypeViewModel = new CloudChartTypeViewModel(NewChartType);
                    // The view model constructors already fill Children, as the start-up code's
                    // Children[0] shows. Clear removes them so only matching nodes are added back.
                    cloudChartTypeViewModel.Children.Clear();
                    //绑定二级目录

                    List<CloudChartSubType> NewChartSubTypeList = DataBase.ConvertCloudChartSubType(NewChartType.Type1_Id);
                    foreach (CloudChartSubType NewChartSubType in NewChartSubTypeList)//遍历第二层
                    {
                        CloudChartSubTypeViewModel cloudChartSubTypeViewModel = new CloudChartSubTypeViewModel(NewChartSubType, NewChartType);
                        cloudChartSubTypeViewModel.Children.Clear();
                        //绑定三级目录
                        List<CloudChartDetail> NewChartList = DataBase.ConvertCloudChart(NewChartType.Type1_Id, NewChartSubType.Type2_Id);
                        foreach (CloudChartDetail NewChart in NewChartList)//遍历第三层
                        {
                            CloudChartDetailViewModel cloudChartDetailViewModel = new CloudChartDetailViewModel(NewChart, NewChartSubType, NewChartType);
                            // Example: "ab" matches "xABy" but not "ba".
                            if ((NewChart.Chart_Name.ToLower().Contains(text.ToLower()) || string.IsNullOrEmpty(text)))
                            {
                                cloudChartSubTypeViewModel.Children.Add(cloudChartDetailViewModel);
                            }
                        }
                        if (cloudChartSubTypeViewModel.Children.Count > 0)
                            cloudChartTypeViewModel.Children.Add(cloudChartSubTypeViewModel);
                    }
                    if (cloudChartTypeViewModel.Children.Count > 0)
                        CloudChartTypes.Add(cloudChartTypeViewModel);
                }

                CloudChartTypes.ToList().ForEach(item =>
                {
                    item.ExpandChildren();
                });


            }
            catch (Exception ex)
            {
                Lgr.Error(ex);

            }
        }

        /// <summary>
        /// Static, shared with ExpandAllCommand: true until the first full build or the first
        /// search.
        /// </summary>
        private static bool firstLoadCloudChart = true;

        /// <summary>
        /// Static, so an upload flagged by one instance is seen by every instance's cancel and
        /// close.
        /// </summary>
        private static bool attachmentHasAdded = false;

        /// <summary>
        /// 搜索云图
        /// </summary>
        private void SearchCloudChart()
        {
            // Runs on a worker thread. It clears the tree on the UI thread, rebuilds it from
            // DataBase, and keeps only charts whose name contains the trimmed search text,
            // ignoring case. Each non-empty category is added on the UI thread as soon as it is
            // built. It then expands the results, selects the first leaf and removes the busy
            // overlay; errors remove the overlay and show the message.
            try
            {
                //清除目录树下的所有节点
                Application.Current.Dispatcher.Invoke(
                        new Action(
                            delegate
                            {
                                this.CloudChartTypes.Clear();
                            }));
                //获取云图分类数据
                List<CloudChartType> NewChartTypeList = DataBase.ConvertCloudChartType();
                foreach (CloudChartType NewChartType in NewChartTypeList)//遍历第一层
                {
                    CloudChartTypeViewModel cloudChartTypeViewModel = new CloudChartTypeViewModel(NewChartType);
                    cloudChartTypeViewModel.Children.Clear();
                    //绑定二级目录

                    List<CloudChartSubType> NewChartSubTypeList = DataBase.ConvertCloudChartSubType(NewChartType.Type1_Id);
                    foreach (CloudChartSubType NewChartSubType in NewChartSubTypeList)//遍历第二层
                    {
                        CloudChartSubTypeViewModel cloudChartSubTypeViewModel = new CloudChartSubTypeViewModel(NewChartSubType, NewChartType);
                        cloudChartSubTypeViewModel.Children.Clear();
                        //绑定三级目录
                        List<CloudChartDetail> NewChartList = DataBase.ConvertCloudChart(NewChartType.Type1_Id, NewChartSubType.Type2_Id);
                        foreach (CloudChartDetail NewChart in NewChartList)//遍历第三层
                        {
                            CloudChartDetailViewModel cloudChartDetailViewModel = new CloudChartDetailViewModel(NewChart, NewChartSubType, NewChartType);
                            // Example: the search " Pump " matches "pump a" and "Main PUMP". Empty
                            // or whitespace-only text matches every chart.
                            if ((NewChart.Chart_Name.ToLower().Contains(SearchText.Trim().ToLower()) || string.IsNullOrEmpty(SearchText.Trim())))
                            {
                                
                                cloudChartSubTypeViewModel.Children.Add(cloudChartDetailViewModel);
                             
                            }
                        }
                        if (cloudChartSubTypeViewModel.Children.Count > 0)
                        {
                            cloudChartTypeViewModel.Children.Add(cloudChartSubTypeViewModel);
                        }
                    }

                    if (cloudChartTypeViewModel.Children.Count > 0)
                    {
                        Application.Current.Dispatcher.Invoke(
                         new Action(
                             delegate
                             {
                                 CloudChartTypes.Add(cloudChartTypeViewModel);
                             }));
                    }
                }

                // With a search term, every category is expanded. Without one, only the first
                // category and its first sub-category are, which matches the start-up view.
                if (!String.IsNullOrWhiteSpace(SearchText))
                {
                    CloudChartTypes.ToList().ForEach(item =>
                    {
                        item.ExpandChildren();
                    });
                }
                else
                {
                    //只展开第一项
                    CloudChartTypes.ToList().FirstOrDefault().IsExpanded = true;
                    CloudChartTypes.ToList().FirstOrDefault().Children[0].ExpandChildren();
                }
                //默认选中第一个叶子节点
                if (CloudChartTypes.Count > 0)
                {
                    // Selects the first leaf of the first category. The Count check covers a
                    // search with no hits, which leaves the tree empty.
                    CloudChartTypes.ToList().FirstOrDefault().Children[0].Children[0].IsSelected = true;
                }
             

                //记录首次加载
                if(firstLoadCloudChart)
                {
                    // Once this is cleared, ExpandAllCommand expands this filtered tree instead of
                    // rebuilding the full one.
                    firstLoadCloudChart=false;
                }

  
                _notifyService.ShowBusy(Win, false, "请稍等...");
            }
            catch (Exception ex)
            {                
                Lgr.Error(ex);
                _notifyService.ShowBusy(Win, false, "请稍等...");
                _notifyService.ShowError(ex.Message, "错误");
            }
        }

        //关闭窗口
        private void CloseView(bool re)
        {
            // Closes the share popup by setting DialogResult on Win, and does nothing when Win is
            // null. Every caller passes false.
            Lgr.Debug("closing view");
            if (Win != null)
                Win.DialogResult = re;
        }
        
        /// <summary>
        /// 方法名称：StringSplit 
        /// 功能：按分隔字符串拆分源字符串
        /// </summary>
        /// <param name="strSource">源字符串</param>
        /// <param name="strSplit">分析字符</param>
        /// <param name="attachArray">生成的字符串格式</param>
        /// <returns></returns>
        private string[] StringSplit(string strSource, string strSplit, string[] attachArray)
        {
            // Recursive split that keeps empty pieces. Each call copies the incoming array into
            // one a slot larger, stores the text before the next separator, and recurses on the
            // rest; when no separator remains, the remainder fills the last slot. Example:
            // ("a</p>b", "</p>", [null]) gives [null, "a"] and then [null, "a", "b"]. Errors
            // return null.
            try
            {
                string[] array = new string[attachArray.Length + 1];
                attachArray.CopyTo(array, 0);
                int intIndex = strSource.IndexOf(strSplit, 0);
                if (intIndex < 0)
                {
                    array[attachArray.Length] = strSource;
                    return array;
                }
                array[attachArray.Length] = strSource.Substring(0, intIndex);

                return StringSplit(strSource.Substring(intIndex + strSplit.Length), strSplit, array);

            }
            catch (EvleliaException exp)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(exp.ErrorCode));

                return null;
            }
            catch (Exception ex)
            {

                Lgr.Error(ex.Message);

                return null;
            }


        }


        /// <summary>
        /// 获取文件md5值
        /// </summary>
        /// <param name="fileName">文件地址</param>
        /// <returns>md5值</returns>        
        private string GetMD5(string fileName)
        {
            // Hashes the whole file and returns the 16-byte digest as 32 lowercase hex characters,
            // using "x2" for each byte. Errors are logged and rethrown as a plain Exception with
            // the same message, which CreateChart's catch handles.
            try
            {
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw new Exception(ex.Message);
            }
        }
    }
}
