/*
 * View model behind a document search page. It keeps one observable result collection per
 * category, a list of tab descriptors whose counts mirror those collections, a list of websites,
 * and the search-range choices. The website list mixes fixed entries with custom ones read from
 * Conf\DocumentWebs.xml. Commands open result and site links in the default browser or an in-app
 * browser; for one built-in site they first change registry settings and write a Windows
 * credential. Other commands edit or delete custom sites, and most user actions also start a usage
 * record on a worker thread. The account type in Constants decides whether there are ten or nine
 * tabs, and every count refresh depends on that same tab order.
 */
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using Evlelia.DocumentSearch.Model;
using Evlelia.DocumentSearch.Util;
using Evlelia.DocumentSearch.View;
using System;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using System.ComponentModel.Composition;
using System.Threading;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using Evlelia.Common.Utils.Credential;
using Evlelia.Common.Utils.Secret;
using Evlelia.Common.Utils;
using Constants = Evlelia.Common.Utils.Constants;
using Evlelia.CommonTools.CertificateQuery.Util;
using System.Diagnostics;
using Evlelia.DocumentSearch;
using Microsoft.Win32;
using Evlelia.Common.Model.Message;
using GalaSoft.MvvmLight.Messaging;
using log4net;

namespace Evlelia.DocumentSearch.ViewModel
{
    /// <summary>
    /// Nothing in this class adds items to the result collections. It only counts them, clears them
    /// when the activation message arrives, and exposes them for binding.
    /// </summary>
    public class DocumentSearchMainPageViewModel : ViewModelBase
    {
        #region 委托和事件
        /// <summary>
        /// Signature of the event raised by SendHighLightShow, which carries the search type the
        /// subscriber should highlight.
        /// </summary>
        public delegate void SendHighLightShowEventHandler(SearchType type);
        public event SendHighLightShowEventHandler SendHighLightShowEvent;
        #endregion


        #region API Methods
        /// <summary>
        /// 导入windws dll方法
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        #endregion

        private readonly static ILog Lgr = LogManager.GetLogger(typeof(DocumentSearchMainPageViewModel));

        #region 绑定属性
        public Window Win { get; private set; }
        /// <summary>
        /// MEF import. The constructor also assigns this directly from its parameter, so it is set
        /// even when no composition takes place. InstructionForUseCommand uses it to show errors.
        /// </summary>
        [Import(typeof(INotifyService))]
        private INotifyService _notifyService { get; set; }
        /// <summary>
        /// Shows the add/edit website window as a popup for AddWebCommand-style entries and
        /// EditWebCommand.
        /// </summary>
        private DocumentSearchMessageService MessageService = new DocumentSearchMessageService();
        /// <summary>
        /// Static, so each new instance overwrites it, and UserDataRecordThread on every instance
        /// uses whichever service was passed to the most recent constructor.
        /// </summary>
        private static IUserRecordService _userRecordService;

        private string _welcomeTitle = string.Empty;

        /// <summary>
        /// 搜索框的数据传输
        /// </summary>
        public SearchList Searchlist { get; set; }

        public object searchLock = new object();

        private string _zeroSearchResult = string.Empty;

        /// <summary>
        /// The backing collections below are replaced only through the property setters. Clear()
        /// keeps the same instance, so existing bindings stay attached.
        /// </summary>
        private ObservableCollection<DMPItem> _startConfigDataList = new ObservableCollection<DMPItem>();//开局配置

        private ObservableCollection<DMPItem> _maintenanceDataList = new ObservableCollection<DMPItem>();//日常维护

        private ObservableCollection<DMPItem> _producttechnologyDataList = new ObservableCollection<DMPItem>();//产品技术

        private ObservableCollection<DMPItem> _certiDataList = new ObservableCollection<DMPItem>();//产品资料证书

        private ObservableCollection<DMPItem> _techicalcollumnDataList = new ObservableCollection<DMPItem>();//技术专栏

        private ObservableCollection<ZhiliaoItem> _zhiliaoThemeList = new ObservableCollection<ZhiliaoItem>();//知识社区专题

        private ObservableCollection<ZhiliaoItem> _zhiliaoQuestionList = new ObservableCollection<ZhiliaoItem>();//知识社区问答

        private ObservableCollection<ZhiliaoItem> _zhiliaoTopicList = new ObservableCollection<ZhiliaoItem>();//知识社区话题

        private ObservableCollection<LMSItem> _LMSDataList = new ObservableCollection<LMSItem>();

        private ObservableCollection<DMPItem> _pretestDataList = new ObservableCollection<DMPItem>();

        private ObservableCollection<DocumentWeb> _documentWebList = new ObservableCollection<DocumentWeb>();

        private ObservableCollection<WebItem_SearchRange> _listWeb_SearchRange = new ObservableCollection<WebItem_SearchRange>();

        /// <summary>
        /// Index order in this list must match the fixed indexes used in SelectTabControlChanged
        /// and SetTableItemsEnable: 0 to 7 are the same for all accounts, and 8 and 9 depend on the
        /// account type.
        /// </summary>
        private ObservableCollection<TabItemList> _tabItemDataList = new ObservableCollection<TabItemList>();


        public TabItemList tabItemList { get; set; }

        public string WelcomeTitle
        {
            get
            {
                return _welcomeTitle;
            }
            set
            {
                // Skips the notification when the value is unchanged. ZeroSearchResult, by
                // contrast, raises PropertyChanged on every assignment, even an identical one.
                if (_welcomeTitle == value)
                {
                    return;
                }

                _welcomeTitle = value;
                RaisePropertyChanged(WelcomeTitlePropertyName);
            }
        }

        public string ZeroSearchResult
        {
            get
            {
                return _zeroSearchResult;
            }
            set
            {
                _zeroSearchResult = value;
                RaisePropertyChanged("ZeroSearchResult");
            }
        }

        private System.Windows.Visibility _tableControlVisibility;

        public System.Windows.Visibility TableControlVisibility
        {
            get { return _tableControlVisibility; }
            // MvvmLight's Set assigns the field and raises PropertyChanged only when the new value
            // differs from the old one. The same holds for the other Set-based properties.
            set { Set<System.Windows.Visibility>("TableControlVisibility", ref _tableControlVisibility, value); }
        }

        private System.Windows.Visibility _instructionVisibility;

        public System.Windows.Visibility InstructionVisibility
        {
            get { return _instructionVisibility; }
            set { Set<System.Windows.Visibility>("InstructionVisibility", ref _instructionVisibility, value); }
        }

        private int _selectedIndex;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { Set<int>("SelectedIndex", ref _selectedIndex, value); }
        }

        public ObservableCollection<DMPItem> StartConfigDataList
        {
            get { return _startConfigDataList; }
            set { Set<ObservableCollection<DMPItem>>("StartConfigDataList", ref _startConfigDataList, value); }
        }

        public ObservableCollection<DMPItem> MaintenanceDataList
        {
            get { return _maintenanceDataList; }
            set { Set<ObservableCollection<DMPItem>>("MaintenanceDataList", ref _maintenanceDataList, value); }
        }

        public ObservableCollection<DMPItem> ProducttechnologyDataList
        {
            get { return _producttechnologyDataList; }
            set { Set<ObservableCollection<DMPItem>>("ProducttechnologyDataList", ref _producttechnologyDataList, value); }
        }

        public ObservableCollection<DMPItem> CertiDataList
        {
            get { return _certiDataList; }
            set { Set<ObservableCollection<DMPItem>>("CertiDataList", ref _certiDataList, value); }
        }

        public ObservableCollection<DMPItem> TechicalcollumnDataList
        {
            get { return _techicalcollumnDataList; }
            set { Set<ObservableCollection<DMPItem>>("TechicalcollumnDataList", ref _techicalcollumnDataList, value); }
        }

        public ObservableCollection<ZhiliaoItem> ZhiliaoThemeList
        {
            get { return _zhiliaoThemeList; }
            set { Set<ObservableCollection<ZhiliaoItem>>("ZhiliaoThemeList", ref _zhiliaoThemeList, value); }
        }

        public ObservableCollection<ZhiliaoItem> ZhiliaoQuestionList
        {
            get { return _zhiliaoQuestionList; }
            set { Set<ObservableCollection<ZhiliaoItem>>("ZhiliaoQuestionList", ref _zhiliaoQuestionList, value); }
        }

        public ObservableCollection<ZhiliaoItem> ZhiliaoTopicList
        {
            get { return _zhiliaoTopicList; }
            set { Set<ObservableCollection<ZhiliaoItem>>("ZhiliaoTopicList", ref _zhiliaoTopicList, value); }
        }

        public ObservableCollection<LMSItem> LMSDataList
        {
            get { return _LMSDataList; }
            set { Set<ObservableCollection<LMSItem>>("LMSDataList", ref _LMSDataList, value); }
        }

        public ObservableCollection<DMPItem> PretestDataList
        {
            get { return _pretestDataList; }
            set { Set<ObservableCollection<DMPItem>>("PretestDataList", ref _pretestDataList, value); }
        }

        public  ObservableCollection<DocumentWeb> DocumentWebList
        {
            get { return _documentWebList; }
            set { Set< ObservableCollection<DocumentWeb> >("DocumentWebList", ref _documentWebList, value); }
        }

        public ObservableCollection<WebItem_SearchRange> ListWeb_SearchRange
        {
            get { return _listWeb_SearchRange; }
            set { Set<ObservableCollection<WebItem_SearchRange>>("ListWeb_SearchRange", ref _listWeb_SearchRange, value); }
        }

        public ObservableCollection<TabItemList> TabItemDataList
        {
            get { return _tabItemDataList; }
            set { Set<ObservableCollection<TabItemList>>("TabItemDataList", ref _tabItemDataList, value); }
        }


        #endregion

        #region Command事件

        private RelayCommand<object> _selectTabControlChanged;

        public RelayCommand<object> SelectTabControlChanged
        {
            get
            {
                return _selectTabControlChanged
                    ?? (_selectTabControlChanged = new RelayCommand<object>(
                    (p) =>
                    {
                        // Recomputes every tab count from the current collection sizes each time
                        // the selected tab changes, so the counts are fresh even if results
                        // arrived after the last refresh.
                        TabItemDataList[0].TabCount = StartConfigDataList.Count;//开局配置
                        TabItemDataList[1].TabCount = MaintenanceDataList.Count;//日常维护
                        TabItemDataList[2].TabCount = ProducttechnologyDataList.Count;//产品技术
                        TabItemDataList[3].TabCount = CertiDataList.Count; //文档中心
                        TabItemDataList[4].TabCount = TechicalcollumnDataList.Count; //技术专栏
                        TabItemDataList[5].TabCount = ZhiliaoQuestionList.Count; //知了问答
                        TabItemDataList[6].TabCount = ZhiliaoThemeList.Count;//知了知识库
                        TabItemDataList[7].TabCount = ZhiliaoTopicList.Count; //知了话题
                        //表示实习生用户
                        //表述日常运维用户
                        if ("0"!= Constants.BiaoGanAccountType)
                        {
                            TabItemDataList[8].TabCount = LMSDataList.Count;//华三大讲堂
                            TabItemDataList[9].TabCount = PretestDataList.Count;//其他
                        }
                        else
                        {
                            TabItemDataList[8].TabCount = PretestDataList.Count;
                        }
  
                        // Requires SelectedIndex to be a valid index into TabItemDataList. There
                        // is no range check here, so -1 or a value past the end throws
                        // ArgumentOutOfRangeException out of the command.
                        if (TabItemDataList[SelectedIndex].TabCount == 0)
                        {
                            // isKeyDown is a public field set from outside. While it is true, an
                            // empty tab shows the "searching" text instead of the no-results text.
                            if (isKeyDown)
                            {
                                ZeroSearchResult = "搜索中···";
                            }
                            else
                            {
                                ZeroSearchResult = "无相关搜索结果！";
                            }
                        }
                        else
                        {
                            ZeroSearchResult = string.Empty;
                        }
                    }));
            }
        }


        private RelayCommand<string> _textboxCommand;
        public RelayCommand<string> TextBoxCommand
        {
            get
            {
                return _textboxCommand
                    ?? (_textboxCommand = new RelayCommand<string>(
                    (str) =>
                    {
                       // "搜索" acts as placeholder text. When the command receives it, the box is
                       // cleared. The second check still looks at the argument, not the box, so
                       // for the placeholder IsEnable becomes true.
                       if(str=="搜索")
                       {
                           Searchlist.TextBoxText = "";
                       }

                       // Both comparisons test the same empty string. A null argument fails both
                       // and falls to the else branch, which enables the search.
                       if(str==""||str==string.Empty)
                       {
                           Searchlist.TextBoxText = "搜索";
                           Searchlist.IsEnable = false;
                       }
                       else
                       {
                           Searchlist.IsEnable = true;
                       }
                    }));
            }
        }


        private RelayCommand<ZhiliaoItem> _kMSLinkCommand;
        public RelayCommand<ZhiliaoItem> KMSLinkCommand
        {
            get
            {
                return _kMSLinkCommand
                    ?? (_kMSLinkCommand = new RelayCommand<ZhiliaoItem>((item) =>
                    {
                        // Only absolute http or https addresses reach Process.Start. Anything
                        // else, such as a bare host name or a file path, is logged and ignored. A
                        // null item throws here, because this command has no try block.
                        if (!IsWebLink(item.LinkUrl))
                        {
                            Lgr.Error("链接地址无效：" + item.LinkUrl);
                            return;
                        }
                        Process.Start(item.LinkUrl);
                    }));
            }
        }


        private RelayCommand<DMPItem> _DMPLinkCommand;
        public RelayCommand<DMPItem> DMPLinkCommand
        {
            get
            {
                return _DMPLinkCommand
                    ?? (_DMPLinkCommand = new RelayCommand<DMPItem>((item) =>
                     {
                         try
                         {
                             //dmp添加凭据
                             string dmpUrlStr = "dmp.zalmetix.example";
                             string userName = Constants.BiaoGanAccountName;
                             Lgr.Debug("dmp用户名：" + userName);
                             string passWord = SecretHelper.DecryptPasswordStr(Constants.BiaoGanAccountPwd);
                             // If the name or decrypted password is empty, the method returns
                             // before the link is opened, so the click does nothing visible.
                             if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(passWord))
                             {
                                 return;
                             }

                             // WriteCred returning 0 counts as failure, but it is only logged, and
                             // the link below is still opened.
                             if (NativeCredMan.WriteCred(dmpUrlStr, userName, passWord, CRED_TYPE.CRED_TYPE_HTML_REGISTERED_PASSWORD, CRED_PERSIST._CRED_PERSIST_ENTERPRISE)== 0)
                             {
                                 Lgr.Error("添加凭据失败！");
                             }

                             // Links that contain this host open in the in-app WebContentBrowser
                             // window, using the item's Tag and Caption. Other valid http(s) links
                             // go to the default browser.
                             if (item.LinkUrl.Contains("www.zalmetix-cn.example"))
                             {
                                 WebContentBrowser wcb = new WebContentBrowser(item.Tag, item.LinkUrl, item.Caption);
                                 wcb.Show();
                             }
                             else if (IsWebLink(item.LinkUrl))
                             {
                                 Process.Start(item.LinkUrl);
                             }
                             else
                             {
                                 Lgr.Error("链接地址无效：" + item.LinkUrl);
                             }
                         }
                         catch (Exception excp)
                         {
                             Lgr.Error(excp.ToString());
                         }
                     }));
            }
        }

        private static bool IsWebLink(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private RelayCommand<DocumentWeb> _WebClickCommand;
        public RelayCommand<DocumentWeb> WebClickCommand
        {
            get
            {
                return _WebClickCommand
                    ?? (_WebClickCommand = new RelayCommand<DocumentWeb>((item) =>
                    {
                        try
                        {
                            switch (item.DocumentWebType)
                            {
                                // Built-in entries go through OpenURL_BuiltIn, which handles the
                                // credential path for one specific address.
                                case DocumentWebType.BuiltIn:
                                    OpenURL_BuiltIn(item);
                                    break;
                                case DocumentWebType.Custom:
                                    if(item.URL.Contains("http://")|| item.URL.Contains("https://"))
                                    {
                                        Process.Start(item.URL);
                                    }
                                    else
                                    {
                                        Process.Start("http://" + item.URL);
                                    }         
                                    break;
                                // The AddWeb entry is the first item of DocumentWebList, with an
                                // empty URL, and serves as the "add website" tile rather than as a
                                // link.
                                case DocumentWebType.AddWeb:
                                    AddWebWindow addWebWindow = new AddWebWindow();
                                    MessageService.ShowPopup(addWebWindow);
                                    break;
                                default:
                                    break;
                            }
                            //模块使用情况记录
                            Thread ReportDataThread = new Thread(new ThreadStart(UserDataRecordThread));
                            ReportDataThread.Start();
                            //模块使用情况记录
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error("打开网站链接出错");
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        private void OpenURL_BuiltIn(DocumentWeb item)
        {
            string bsCount = Constants.BiaoGanAccountName;

            string bsType = Constants.BiaoGanAccountType;

            // Matches any two consecutive ASCII letters anywhere in the name. "ab123" sets
            // isBiaogan to false, while "a1b2" and "12345" leave it true. This runs outside the
            // try below, so a null name throws into WebClickCommand's catch.
            Regex regulerExp = new Regex("[a-zA-Z]{2}");

            bool isBiaogan = true;
            if (regulerExp.IsMatch(bsCount))
            {
                isBiaogan = false;
            }
            //增加内建URL控制
            if (item.URL == "http://dmp.zalmetix.example")
            {
                try
                {
                    // The credential route needs both account type "2" and a name without two
                    // consecutive letters. Otherwise the site is opened with no credential
                    // written.
                    if (bsType == "2" && isBiaogan != false)
                    {
                        string userName = Constants.BiaoGanAccountName;
                        string passWord = SecretHelper.DecryptPasswordStr(Constants.BiaoGanAccountPwd);
                        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(passWord))
                        {
                            return;
                        }

                        string dmpUrlStr = "dmp.zalmetix.example";
                        // Registry changes are made before the credential is written. Failures
                        // inside UpdateRegister are logged there and do not stop this flow.
                        UpdateRegister();
                        // The user name is prefixed with a domain and a backslash. Here success
                        // means a return value of 1, and the browser opens only on success, unlike
                        // DMPLinkCommand, which opens the link regardless.
                        if (NativeCredMan.WriteCred(dmpUrlStr, "ZALMETIX\\" + userName, passWord, CRED_TYPE.CRED_TYPE_HTML_REGISTERED_PASSWORD, CRED_PERSIST._CRED_PERSIST_ENTERPRISE) == 1)
                        {
                            // RefreshIESettings is called with the host before the browser process
                            // starts.
                            WindowsAPI.RefreshIESettings(dmpUrlStr);
                            Process.Start(item.URL);
                        }
                        else
                        {
                            Lgr.Error("添加凭据失败！");
                        }
                    }

                    else
                    {
                        System.Diagnostics.Process.Start(item.URL);
                    }
                }
                catch (Exception e)
                {
                    Lgr.Error("登录DMP系统失败:" + e.ToString());
                }
            }
            else
            {
                System.Diagnostics.Process.Start(item.URL);
            }
        }

        /// <summary>
        /// WinForms WebBrowser DocumentCompleted handler. When the loaded page's local path equals
        /// this fixed path, it opens the LMS site in the default browser.
        /// </summary>
        private void wb_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            Lgr.Debug("lms DocumentCompleted触发");
            if (e.Url.LocalPath == "/lds/portal_toMid.do")
            {
                System.Diagnostics.Process.Start("http://lms.zalmetix.example");
                Lgr.Debug("打开华三大讲堂");
            }
        }

        private RelayCommand<DocumentWeb> _deleteWebCommand;
        public RelayCommand<DocumentWeb> DeleteWebCommand
        {
            get
            {
                return _deleteWebCommand
                    ?? (_deleteWebCommand = new RelayCommand<DocumentWeb>((item) =>
                     {
                         // Deletion happens first, then the usage record runs on its own thread.
                         // An exception from DeleteWeb, such as a missing XML file, escapes the
                         // command and skips the record.
                         DeleteWeb(item);
                         //模块使用情况记录
                         Thread ReportDataThread = new Thread(new ThreadStart(UserDataRecordThread));
                         ReportDataThread.Start();
                         //模块使用情况记录
                     }));
            }
        }

        /// <summary>
        /// Custom entries use their XML element name as ID, as InitDocumentWebList sets it.
        /// Built-in entries have no ID and never match, so for them nothing is removed from the
        /// file or the list.
        /// </summary>
        public void DeleteWeb(DocumentWeb web)
        {
            XmlDocument doc = new XmlDocument();
            // The relative path resolves against the current working directory, not the
            // executable's folder. Load throws if the file is missing, and nothing here catches
            // it.
            doc.Load("Conf\\DocumentWebs.xml");
            XmlNode root = doc.DocumentElement;
            if (root != null)
            {
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode child = root.ChildNodes[i];
                    string url = GetValue(child.Name, "WebUrl", doc);
                    if (child.Name == web.ID)
                    {
                        // The file is saved, and the in-memory entry removed, each time a matching
                        // child is found, keeping the XML and the bound list in step.
                        root.RemoveChild(child);
                        doc.Save("Conf\\DocumentWebs.xml");
                        DocumentWebList.Remove(web);
                    }
                }
            }
        }

        private RelayCommand<DocumentWeb> _editWebCommand;
        public RelayCommand<DocumentWeb> EditWebCommand
        {
            get
            {
                return _editWebCommand
                    ?? (_editWebCommand = new RelayCommand<DocumentWeb>((item) =>
                    {
                        // A new AddWebWindowViewModel receives the entry's name and URL, the entry
                        // itself and the edit flag. It is set as the window's DataContext before
                        // the window is shown, replacing whatever the window would otherwise bind
                        // to.
                        AddWebWindow addWebWindow = new AddWebWindow();
                        AddWebWindowViewModel addWeb = new AddWebWindowViewModel();
                        addWeb.Title = "修改";
                        addWeb.IsEdit = true;
                        addWeb.WebName = item.Name;
                        addWeb.WebUrl = item.URL;
                        addWeb.documentWeb = item;
                        addWebWindow.DataContext = addWeb;
                        MessageService.ShowPopup(addWebWindow);

                        //模块使用情况记录
                        Thread ReportDataThread = new Thread(new ThreadStart(UserDataRecordThread));
                        ReportDataThread.Start();
                        //模块使用情况记录
                    }));
            }
        }


        private RelayCommand _instructionForUseCommand;
        public RelayCommand InstructionForUseCommand
        {
            get
            {
                return _instructionForUseCommand
                    ?? (_instructionForUseCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            //获得当前执行文件路径
                            string filePath = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
                            //启动pdf文件
                            Process.Start(filePath + "\\基础服务部资料体系建设规范V1.1.pdf");

                            //模块使用情况记录
                            Thread ReportDataThread = new Thread(new ThreadStart(UserDataRecordThread));
                            ReportDataThread.Start();
                            //模块使用情况记录
                        }
                        catch (EvleliaException hExp)
                        {
                            Lgr.Error(hExp);
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(hExp.ErrorCode), "错误");
                        }
                        catch (Exception exp)
                        {
                            Lgr.Error(exp);
                            _notifyService.ShowError(exp.Message, "错误");
                        }


                    }));
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Property name used by the WelcomeTitle setter when it raises PropertyChanged.
        /// </summary>
        public const string WelcomeTitlePropertyName = "WelcomeTitle";

        public bool LMSIsFinished = false;
        public bool KMSIsFinished = false;
        public bool DMPIsFinished = false;
        public bool ZALMETIXDocumentCenterIsFinished = false;//H3C文档中心
        public bool ZALMETIXTechnicalInfoIsFinished = false;//H3C技术资料
        public int count = 0;//所有请求数
        /// <summary>
        /// Set outside this class. SelectTabControlChanged reads it to choose between the searching
        /// text and the no-results text for an empty tab.
        /// </summary>
        public bool isKeyDown = false;

        /// <summary>
        /// 初始化类对象
        /// </summary>
        public DocumentSearchMainPageViewModel(INotifyService notifyService, IUserRecordService userRecordService)
        {
            // Searchlist must exist before TextBoxCommand can run. GetTabItemData builds the tabs
            // before SelectedIndex is set. InitDocumentWebList reads the XML, so a missing Conf
            // file makes construction throw.
            Searchlist = new SearchList();          
            _notifyService = notifyService;

            _userRecordService = userRecordService;
            tabItemList = new TabItemList();
            GetTabItemData();
            ZeroSearchResult = "无相关搜索结果！";

            InitDocumentWebList();

            InitListWebSearchRange();       

            //默认显示TabItem第一个
            SelectedIndex = 0;

            //解决信使窗口激活状态下，点击激活按钮没有切换到本模块问题
            Messenger.Default.Register<DocumentSearchActivateRequestMessage>(this, false, m =>
            {
                // Type "1" hides the instructions and type "2" shows them. Any other type leaves
                // InstructionVisibility as it was, which is its default value until a message
                // arrives.
                if ("1" == Constants.BiaoGanAccountType)
                {
                    InstructionVisibility = Visibility.Collapsed;
                }
                if ("2" == Constants.BiaoGanAccountType)
                {
                    InstructionVisibility = Visibility.Visible;
                }

                GetTabItemData();

                InitDocumentWebList();

                InitListWebSearchRange();

                //默认显示TabItem第一个
                SelectedIndex = 0;

                // The collections are cleared in place rather than replaced, so the bound views
                // keep the same instances. Tab counts are not updated here and stay at the values
                // set by GetTabItemData.
                CertiDataList.Clear();
                MaintenanceDataList.Clear();
                PretestDataList.Clear();
                ProducttechnologyDataList.Clear();
                StartConfigDataList.Clear();
                TechicalcollumnDataList.Clear();
                ZhiliaoQuestionList.Clear();
                ZhiliaoThemeList.Clear();
                ZhiliaoTopicList.Clear();
                LMSDataList.Clear();//华三大讲堂
            });
        }


        /// <summary>
        /// Always assigns a new collection, so counts start at their default and any previous tab
        /// objects are dropped. Account type "0" gets nine tabs without the LMS one, and every
        /// other value gets ten.
        /// </summary>
        private void GetTabItemData()
        {
            Lgr.DebugFormat("当前用户类型：{0}", Constants.BiaoGanAccountType);
            if ("0"!= Constants.BiaoGanAccountType)
            {
                TabItemDataList = new ObservableCollection<TabItemList>
                {
                    new TabItemList{ TabItemName = "开局配置" , TabItemSelectIndex = 0,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "日常维护", TabItemSelectIndex = 1, TabIsEnabled = true },
                    new TabItemList{ TabItemName = "产品技术", TabItemSelectIndex = 2, TabIsEnabled = true },
                    new TabItemList{ TabItemName = "文档中心" , TabItemSelectIndex = 3,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "技术专栏" , TabItemSelectIndex = 4,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "知了问答" , TabItemSelectIndex = 5,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "知了知识库" , TabItemSelectIndex = 6,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "知了话题" , TabItemSelectIndex = 7,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "华三大讲堂" , TabItemSelectIndex = 8,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "其它" , TabItemSelectIndex = 9,TabIsEnabled=true}
                }; 
            }
            else
            {
                TabItemDataList = new ObservableCollection<TabItemList>
                {
                    new TabItemList{ TabItemName = "开局配置" , TabItemSelectIndex = 0,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "日常维护", TabItemSelectIndex = 1, TabIsEnabled = true },
                    new TabItemList{ TabItemName = "产品技术", TabItemSelectIndex = 2, TabIsEnabled = true },
                    new TabItemList{ TabItemName = "文档中心" , TabItemSelectIndex = 3,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "技术专栏" , TabItemSelectIndex = 4,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "知了问答" , TabItemSelectIndex = 5,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "知了知识库" , TabItemSelectIndex = 6,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "知了话题" , TabItemSelectIndex = 7,TabIsEnabled=true},
                    new TabItemList{ TabItemName = "其它" , TabItemSelectIndex = 8,TabIsEnabled=true}
                };
            }      
        }

        private void InitDocumentWebList()
        {
            // Cleared first because the activation message calls this again, and without it each
            // activation would append another full set of entries.
            DocumentWebList.Clear();//会出现重复
            DocumentWebList.Add(new DocumentWeb()
            {
                Name = "添加网站",
                URL = "",
                DocumentWebType = DocumentWebType.AddWeb
            });

            //实习生用户不显示sb600文档资料库
            if ("0"!= Constants.BiaoGanAccountType)
            {
                DocumentWebList.Add(new DocumentWeb()
                {
                    Name = "DMP资料库",
                    URL = "http://dmp.zalmetix.example",
                    DocumentWebType = DocumentWebType.BuiltIn
                });
            }
            
      
            DocumentWebList.Add(new DocumentWeb()
            {
                Name = "知了知识库",
                URL = "https://zhiliao.zalmetix.example/Theme",
                DocumentWebType = DocumentWebType.BuiltIn
            });

            //实习生用户不显示华三大讲堂
            if ("0"!= Constants.BiaoGanAccountType)
            {
                DocumentWebList.Add(new DocumentWeb()
                {
                    Name = "华三大讲堂",
                    URL = "http://lms.zalmetix.example",
                    DocumentWebType = DocumentWebType.BuiltIn
                });
            }            

            DocumentWebList.Add(new DocumentWeb()
            {
                Name = "H3C官网文档中心",
                URL = "http://www.zalmetix-cn.example/Service/Document_Center",
                DocumentWebType = DocumentWebType.BuiltIn
            });

            DocumentWebList.Add(new DocumentWeb()
            {
                Name = "H3C官网技术资料",
                URL = "http://www.zalmetix-cn.example/Service/TechnicalInfo/PorductMaintanInfo",
                DocumentWebType = DocumentWebType.BuiltIn
            });

            
           

            // Each child of the root element is one custom site, except a child named
            // "appSettings". The element name becomes the ID, and GetValue reads its WebUrl and
            // WebName entries.
            XmlDocument doc = new XmlDocument();
            doc.Load("Conf\\DocumentWebs.xml");
            XmlNode root = doc.DocumentElement;
            if (root != null)
            {
                foreach (XmlNode child in root.ChildNodes)
                {
                    if (child.Name != "appSettings")
                    {
                        DocumentWebList.Add(new DocumentWeb()
                        {
                            URL = GetValue(child.Name, "WebUrl", doc),
                            Name = GetValue(child.Name, "WebName", doc),
                            ID = child.Name,
                            DocumentWebType = DocumentWebType.Custom
                        });
                    }
                }
            }
        }
        /// <summary>
        /// 加载“站点内搜索范围”列表项
        /// </summary>
        private void InitListWebSearchRange()
        {
            // IDs are fixed per source rather than numbered by position. For account type "0" only
            // IDs 1 and 3 are present, so code reading this list cannot assume contiguous IDs.
            ListWeb_SearchRange.Clear();
            ListWeb_SearchRange.Add(new WebItem_SearchRange()
            {
                ID = 1,
                Title = "H3C官网",
                IsSelected = true
            });
            //实习生版本搜索范围仅保留H3c官网和知了社区，日常维护模块基础服务部sb6000有的内容实习生版本搜索范围将其屏蔽掉
            if ("0"!= Constants.BiaoGanAccountType) 
            {
                ListWeb_SearchRange.Add(new WebItem_SearchRange()
                {
                    ID = 2,
                    Title = "DMP资料库",
                    IsSelected = true
                });
            }

           
            ListWeb_SearchRange.Add(new WebItem_SearchRange()
            {
                ID = 3,
                Title = "知了社区",
                IsSelected = true
            });

            //实习生用户不显示华三大讲堂
            if ("0"!= Constants.BiaoGanAccountType) 
            {
                ListWeb_SearchRange.Add(new WebItem_SearchRange()
                {
                    ID = 4,
                    Title = "华三大讲堂",
                    IsSelected = true
                });
            }
        }


        /// <summary>
        /// 使用辅助方法，根据key找value
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="key"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string GetValue(string nodeName, string key, XmlDocument doc)
        {
            // Example: nodeName "Web1" and key "WebUrl" give
            // "//configuration/Web1/add[@key='WebUrl']". This finds values only under a root
            // element named configuration.
            string xpath = "//configuration/" + nodeName + "/add[@key='" + key + "']";
            XmlNodeList nodelist = doc.SelectNodes(xpath);
            string value = "";
            // A value is returned only when exactly one element matches. No match, or two or more,
            // yields the empty string. A node with no value attribute also gives an empty string.
            if (nodelist != null && nodelist.Count == 1)
            {
                XmlElement element = (XmlElement)nodelist[0];
                value = element.GetAttribute("value");
            }
            return value;
        }


        /// <summary>
        /// 使用辅助方法设定相应的value值
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="doc"></param>
        public static void SetValue(string nodeName, string key, string value, XmlDocument doc)
        {
            // Uses the same path as GetValue. It updates only an existing single match and never
            // creates nodes. The change lives only in the XmlDocument until the caller saves it.
            string xpath = "//configuration/" + nodeName + "/add[@key='" + key + "']";
            XmlNodeList nodelist = doc.SelectNodes(xpath);
            if (nodelist != null && nodelist.Count == 1)
            {
                XmlElement element = (XmlElement)nodelist[0];
                element.SetAttribute("key", key);
                element.SetAttribute("value", value);
            }
        }
        #endregion

        #region 设置搜索结果

        /// <summary>
        /// 搜索结果判断，如果没有搜索结果，则tab不能被点击，如果有结果，则取消tab禁用
        /// </summary>
        public void SetTableItemsEnable()
        {
            try
            {
                Lgr.DebugFormat("当前TabItemDataList数量：{0}", TabItemDataList.Count);
                // Uses the same fixed tab-index mapping as SelectTabControlChanged. If
                // TabItemDataList is shorter than these indexes expect, the exception is caught
                // below and the remaining steps are skipped.
                TabItemDataList[0].TabCount = StartConfigDataList.Count;//开局配置
                TabItemDataList[1].TabCount = MaintenanceDataList.Count;//日常维护
                TabItemDataList[2].TabCount = ProducttechnologyDataList.Count;//产品技术
                TabItemDataList[3].TabCount = CertiDataList.Count; //文档中心
                TabItemDataList[4].TabCount = TechicalcollumnDataList.Count; //技术专栏
                TabItemDataList[5].TabCount = ZhiliaoQuestionList.Count; //知了问答
                TabItemDataList[6].TabCount = ZhiliaoThemeList.Count;//知了知识库
                TabItemDataList[7].TabCount = ZhiliaoTopicList.Count; //知了话题

                //表示实习生用户
                //表述日常运维用户
                if ("0" != Constants.BiaoGanAccountType)
                {
                    TabItemDataList[8].TabCount = LMSDataList.Count;//华三大讲堂
                    TabItemDataList[9].TabCount = PretestDataList.Count;//其他
                }
                else
                {
                    TabItemDataList[8].TabCount = PretestDataList.Count;
                }

                // Every tab is enabled regardless of its count, so empty tabs stay clickable and
                // show the no-results text instead.
                foreach (var item in TabItemDataList)
                {
                    item.TabIsEnabled = true;
                }

                Lgr.DebugFormat("当前SelectedIndex：{0}", SelectedIndex);
                // Clamps an out-of-range selection before indexing, for example -1 after the tab
                // list was rebuilt becomes 0.
                if (SelectedIndex < 0 || SelectedIndex >= TabItemDataList.Count)
                {
                    SelectedIndex = 0;
                }

                // Unlike SelectTabControlChanged, this ignores isKeyDown and never shows the
                // searching text.
                if (TabItemDataList[SelectedIndex].TabCount == 0)
                {
                    Lgr.Debug(TabItemDataList[SelectedIndex].TabItemName);
                    ZeroSearchResult = "无相关搜索结果！";
                }
                else
                {
                    Lgr.Debug("未提示");
                    ZeroSearchResult = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }
        #endregion

        #region 模块使用情况数据收集
        /// <summary>
        /// Runs on a dedicated thread started by the commands. Its exceptions are caught here
        /// because an unhandled exception on a worker thread ends the process. The module ID is
        /// looked up by name, and the literal string "null" is passed as one argument.
        /// </summary>
        private void UserDataRecordThread()
        {
            try
            {
                _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType, _userRecordService.GetModuleID("一锤定音"), "null", Constants.CURR_VERSION);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }
        #endregion


        #region //访问DMP4.0/list2目录下的图标等静态文件，不需要登录验证
        /// <summary>
        /// 更新注册表
        /// </summary>
        private void UpdateRegister()
        {
            // All three keys are declared outside the try so the finally block can close whichever
            // ones were opened, even after an exception.
            RegistryKey internetSettingsKey = null;
            RegistryKey jsonContentTypeKey = null;
            RegistryKey contentTypeRoot = null;
            try
            {
                //1
                //注册表位置HKEY_CURRENT_USER,“Software\Microsoft\Windows\CurrentVersion\Internet Settings”
                internetSettingsKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", true);
                string proxyOverride = string.Empty;
                try
                {
                    // A missing ProxyOverride value makes GetValue return null, and ToString then
                    // throws. The catch turns this into an empty string, and the domain entries
                    // are built from scratch.
                    proxyOverride = internetSettingsKey.GetValue("ProxyOverride").ToString();
                }
                catch (Exception exp)
                {
                    Lgr.Error(exp.ToString());
                    proxyOverride = "";
                }

                //增加更新多个域名下的操作
                Regex rule1 = new Regex(@"\*.zalmetix.example;");
                Regex rule2 = new Regex(@"\*.zalmetix.example");
                Regex rule3 = new Regex(@"\*.zalmetix-cn.example;");
                Regex rule4 = new Regex(@"\*.zalmetix-cn.example");

                //替换相关 先补全h3c-cn.example 再补全 zalmetix.example。
                if (rule4.IsMatch(proxyOverride) && (!rule3.IsMatch(proxyOverride)))
                {
                    proxyOverride = rule4.Replace(proxyOverride, "*.zalmetix-cn.example;");
                }
                if (rule2.IsMatch(proxyOverride) && (!rule1.IsMatch(proxyOverride)) && (!rule3.IsMatch(proxyOverride)))
                {
                    proxyOverride = rule2.Replace(proxyOverride, "*.zalmetix.example;");
                }

                //插入数据到注册表 两个域名都插入
                //都没有
                if ((!rule1.IsMatch(proxyOverride)) && (!rule3.IsMatch(proxyOverride)))
                {
                    proxyOverride = "*.zalmetix.example;*.zalmetix-cn.example;" + proxyOverride;
                }

                //不含h3c.example
                if (!rule1.IsMatch(proxyOverride))
                {
                    proxyOverride = "*.zalmetix.example;" + proxyOverride;
                }

                //不含h3c-cn.example
                if (!rule3.IsMatch(proxyOverride))
                {
                    // Inserts the second entry directly after the existing first entry, so the two
                    // end up adjacent in first-then-second order.
                    proxyOverride = rule1.Replace(proxyOverride, "*.zalmetix.example;*.zalmetix-cn.example;");
                }

                //调整两个域名的前后位置，才能生效代理域名
                Regex rule5 = new Regex(@"\*.zalmetix-cn.example;\*.zalmetix.example;");
                // Swaps an adjacent second-then-first pair into first-then-second order, for
                // example "second;first;x" becomes "first;second;x".
                if (rule5.IsMatch(proxyOverride))
                {
                    proxyOverride = rule5.Replace(proxyOverride, "*.zalmetix.example;*.zalmetix-cn.example;");
                }

                // Written back on every call, even when the value did not change.
                internetSettingsKey.SetValue("ProxyOverride", proxyOverride);

                //2
                //SB6000指定GET方式访问，register写入注册表HKEY_CLASSES_ROOT
                //HKEY_CLASSES_ROOT\MIME\Database\Content Type\application/json的Value，分别对应内容：CLSID,Encoding修改取值
                contentTypeRoot = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("MIME\\Database\\Content Type", true);
                jsonContentTypeKey = contentTypeRoot.CreateSubKey("application/json");
                jsonContentTypeKey.SetValue("CLSID", "{25336920-03F9-11cf-8FD0-00AA00686F13}");
                jsonContentTypeKey.SetValue("Encoding", 524288);
                jsonContentTypeKey.Flush();
                jsonContentTypeKey.Close();
            }
            catch (System.Exception ex)
            {
                Lgr.Error("更新注册表异常：" + ex.ToString());
            }
            finally
            {
                if (jsonContentTypeKey != null)
                {
                    jsonContentTypeKey.Close();
                }
                if (contentTypeRoot != null)
                {
                    contentTypeRoot.Close();
                }
                if (internetSettingsKey != null)
                {
                    internetSettingsKey.Close();
                }
            }
        }
        #endregion 


        /// <summary>
        /// Raises SendHighLightShowEvent with the given type. The null check prevents a
        /// NullReferenceException when nothing has subscribed.
        /// </summary>
        public void SendHighLightShow(SearchType type)
        {
            if (SendHighLightShowEvent != null)
            {
                SendHighLightShowEvent(type); //激发事件
            }
        }
    }
}
