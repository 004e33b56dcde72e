/*
 * Drives the main window of the certificate browser. It holds three product trees, the catalogue
 * list and the signed-in user's studying and held certificates, and turns button, tree and key
 * events into server queries. The constructor shows a splash, composes the MEF services, restores
 * saved login details, logs in automatically when both a name and a password are known, and waits
 * up to 180 seconds for login and the catalogue load before recording the session. Most commands
 * raise the busy overlay, do their server work on a new thread and clear the overlay through the
 * dispatcher. Login state lives in lgCfg, which every query checks, and the last catalogue tree
 * filter is kept in three record fields that search and refresh reuse.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;
using Evlelia.CommonTools.CertificateQuery.Model;
using Evlelia.CommonTools.CertificateQuery.Model.ProductTree;
using ProductTree = Evlelia.CommonTools.CertificateQuery.Model.ProductTree;
using Evlelia.CommonTools.CertificateQuery.RegisterServiceReference;
using Evlelia.CommonTools.CertificateQuery.Util;
using Evlelia.CommonTools.CertificateQuery.View;
using log4net;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters.Binary;
using Evlelia.CommonTools.CertificateQuery.Property;
using Evlelia.CommonTools.Service.Interface;
namespace Evlelia.CommonTools.CertificateQuery.ViewModel
{
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared logger for all instances; errors that are caught but not shown to the user are
        /// written here.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainViewModel));
        /// <summary>
        /// Set by LoginAndGetCertificate, or straight away by the constructor when no saved name
        /// and password exist; the constructor's wait loop polls it together with
        /// isGetDataCompleted.
        /// </summary>
        private static bool isLoginCompleted = false;
        /// <summary>
        /// Set only when GetAllProductsAndInitialCerts finishes without an exception; if that load
        /// fails, the constructor's wait runs out after 180 seconds and the process is ended.
        /// </summary>
        private static bool isGetDataCompleted = false;

        /// <summary>
        /// 登录配置信息文件
        /// </summary>
        private static string loginInfoFile = Path.Combine(Directory.GetCurrentDirectory(), "CertificateQueryCfg.xml");
        /// <summary>
        /// Current login state: name, password, whether logged in and whether to keep the name.
        /// Filled by LoadLoginInfo in the constructor and replaced by LoginSuccess; most commands
        /// and queries test its IsLogin before calling the server.
        /// </summary>
        private LoginCfg lgCfg;
        /// <summary>
        /// 当选中项不变时是否执行SelectedItemChangedCommand
        /// </summary>
        public bool isTreeViewSelectedChanged = false;

        #region 相关属性
        /// <summary>
        /// Shows dialogs, errors and the busy overlay. It is filled by ComposeParts in the
        /// constructor and is null until composition has run.
        /// </summary>
        [Import(typeof(Evlelia.Common.ServicesExport.Interface.INotifyService))]
        public INotifyService _notifyService { get; set; }

        /// <summary>
        /// Reads account type, name, password and register code from the registry; used when no
        /// saved config file exists and for the usage record.
        /// </summary>
        [Import(typeof(Evlelia.Common.ServicesExport.Interface.IRegistryService))]
        public IRegistryService _registryService { get; set; }

        /// <summary>
        /// Fallback recorder for the usage record, used when the web service insert fails or
        /// throws.
        /// </summary>
        [Import(typeof(Evlelia.Common.ServicesExport.Interface.IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }

        /// <summary>
        /// Supplies the tool ID stored with every usage record, on both the web service path and
        /// the fallback path.
        /// </summary>
        [Import(typeof(Evlelia.CommonTools.Service.Interface.IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }

        /// <summary>
        /// True while the studying tab is active. SelectedItemChangedCommand and the search
        /// commands read these three flags to decide which list to query.
        /// </summary>
        private bool _isSelectedLearningCert;
        public bool IsSelectedLearningCert
        {
            get { return _isSelectedLearningCert; }
            set { Set(() => this.IsSelectedLearningCert, ref _isSelectedLearningCert, value); }
        }

        /// <summary>
        /// True while the held-certificates tab is active.
        /// </summary>
        private bool _isSelectedObtainedCert;
        public bool IsSelectedObtainedCert
        {
            get { return _isSelectedObtainedCert; }
            set { Set(() => this.IsSelectedObtainedCert, ref _isSelectedObtainedCert, value); }
        }

        /// <summary>
        /// True while the catalogue tab is active. Tree changes test it first, while the search
        /// commands test held, studying and then catalogue, so the order differs if several flags
        /// were ever true together.
        /// </summary>
        private bool _isSelectedCertLibrary;
        public bool IsSelectedCertLibrary
        {
            get { return _isSelectedCertLibrary; }
            set { Set(() => this.IsSelectedCertLibrary, ref _isSelectedCertLibrary, value); }
        }

        /// <summary>
        /// 从服务器加载产品大定目录用于上岗证查询的产品树型数据集合
        /// </summary>
        private ObservableCollection<ProductTree.ProductAllModel> _productAllModels = new ObservableCollection<ProductTree.ProductAllModel>();

        /// <summary>
        /// Tree bound on the catalogue tab; it receives the single root node that
        /// SetProductTreeData builds.
        /// </summary>
        public ObservableCollection<ProductTree.ProductAllModel> ProductAllModels
        {
            get { return _productAllModels; }
            set { Set(() => this.ProductAllModels, ref _productAllModels, value); }
        }

        /// <summary>
        /// 从服务器加载产品大定目录用于上岗证查询的产品树型数据集合
        /// </summary>
        private ObservableCollection<ProductTree.ProductAllModel> _productAllModelsObtained = new ObservableCollection<ProductTree.ProductAllModel>();

        /// <summary>
        /// Tree for the held tab. It is built from the same product list, but as a separate set of
        /// node objects.
        /// </summary>
        public ObservableCollection<ProductTree.ProductAllModel> ProductAllModelsObtained
        {
            get { return _productAllModelsObtained; }
            set { Set(() => this.ProductAllModelsObtained, ref _productAllModelsObtained, value); }
        }
        /// <summary>
        /// 从服务器加载产品大定目录用于上岗证查询的产品树型数据集合
        /// </summary>
        private ObservableCollection<ProductTree.ProductAllModel> _productAllModelsLearning = new ObservableCollection<ProductTree.ProductAllModel>();

        /// <summary>
        /// Tree for the studying tab. Its node objects are its own, so selecting or expanding a
        /// node here does not affect the other two trees.
        /// </summary>
        public ObservableCollection<ProductTree.ProductAllModel> ProductAllModelsLearning
        {
            get { return _productAllModelsLearning; }
            set { Set(() => this.ProductAllModelsLearning, ref _productAllModelsLearning, value); }
        }

        /// <summary>
        /// 上岗证库数据集合，包括【名称，类型，上岗证编号，产品组，产品线，产品系列，描述，学习链接】
        /// </summary>
        private ObservableCollection<CertificateInfo> _certificateItems = new ObservableCollection<CertificateInfo>();

        /// <summary>
        /// Rows of the catalogue grid. Queries replace the whole collection rather than editing it,
        /// so bindings refresh through the Set notification; GetCertificateStatus then swaps in the
        /// user's own entries.
        /// </summary>
        public ObservableCollection<CertificateInfo> CertificateItems
        {
            get { return _certificateItems; }
            set { Set(() => this.CertificateItems, ref _certificateItems, value); }
        }

        /// <summary>
        /// 个人上岗证信息数据
        /// </summary>
        private PersonalInfo _persInfo;

        /// <summary>
        /// Profile plus the two personal lists, LearningCert and ObtainedCert. It is filled from
        /// the server by GetPersonalCertificate and replaced by an empty PersonalInfo on quit. The
        /// personal search methods do nothing while it is null.
        /// </summary>
        public PersonalInfo PersInfo
        {
            get { return _persInfo; }
            set { Set(() => this.PersInfo, ref _persInfo, value); }
        }

        private Visibility _loginVisibility;

        /// <summary>
        /// Visibility of the login button; Login_or_Quit keeps it opposite to QuitVisibility.
        /// </summary>
        public Visibility LoginVisibility
        {
            get { return _loginVisibility; }
            set { Set(() => this.LoginVisibility, ref _loginVisibility, value); }
        }
		
		/// <summary>
		/// Starts collapsed, because nobody counts as logged in until a login succeeds.
		/// </summary>
		private Visibility _quitVisibility = Visibility.Collapsed;

        public Visibility QuitVisibility
        {
            get { return _quitVisibility; }
            set { Set(() => this.QuitVisibility, ref _quitVisibility, value); }
        }
        /// <summary>
        /// Keyword for the catalogue tab. SearchMethod matches it case-insensitively as a substring
        /// of the certificate name, so an empty value matches every row. RefreshCommand clears it
        /// after reloading.
        /// </summary>
        private string _searchText = string.Empty;

        /// <summary>
        /// 查询关键字
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Returning on equal values avoids a PropertyChanged event when nothing changed,
                // for example when RefreshCommand clears a box that is already empty.
                if (_searchText == value)
                    return;

                _searchText = value;
                RaisePropertyChanged(() => SearchText);
            }
        }
        /// <summary>
        /// Keyword for the studying tab, passed to SearchPersonalLearning; ResetPersonInfoLearning
        /// empties it.
        /// </summary>
        private string _searchTextLearnning = string.Empty;

        /// <summary>
        /// 查询关键字
        /// </summary>
        public string SearchTextLearnning
        {
            get { return _searchTextLearnning; }
            set
            {
                if (_searchTextLearnning == value)
                    return;

                _searchTextLearnning = value;
                RaisePropertyChanged(() => SearchTextLearnning);
            }
        }

        /// <summary>
        /// Keyword for the held tab, passed to SearchPersonalGot; ResetPersonInfoObtained empties
        /// it.
        /// </summary>
        private string _searchTextObtained = string.Empty;

        /// <summary>
        /// 查询关键字
        /// </summary>
        public string SearchTextObtained
        {
            get { return _searchTextObtained; }
            set
            {
                if (_searchTextObtained == value)
                    return;

                _searchTextObtained = value;
                RaisePropertyChanged(() => SearchTextObtained);
            }
        }

        /// <summary>
        /// Group, line and series of the last catalogue tree node, set by
        /// TreeViewSelectedChangedCertLibrary. SearchMethod and RefreshCommand reuse them so that
        /// keyword search and refresh stay inside that part of the tree. An empty value means no
        /// filter at that level.
        /// </summary>
        private string productGroupRecord = string.Empty;
        private string productLineRecord = string.Empty;
        private string productSeriesRecord = string.Empty;
        #endregion

        #region Commands
        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always get
        /// the same instance.
        /// </summary>
        private RelayCommand _loginCommand;
        private RelayCommand<CertificateInfo> _detailInfoCommand;
        private RelayCommand _quitCommand;
        private RelayCommand _resetPersonInfoLearnningCommand;
        private RelayCommand _resetPersonInfoObtainedCommand;
        private RelayCommand _sendEmailCommand;
        private RelayCommand<System.Windows.RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;
        private RelayCommand _searchCommand;
        private RelayCommand _refreshCommand;
        private RelayCommand _exportExcelCommand;
        private RelayCommand<System.Windows.Input.KeyEventArgs> _searchKeyDownCommand;

        #region 登录
        public RelayCommand LoginCommand
        {
            get
            {
                // Opens the login dialog modally with the current config; a successful login comes
                // back through LoginSuccessEvent to LoginSuccess. Any exception, including one
                // raised while building the dialog, is shown as an error.
                return _loginCommand
                    ?? (_loginCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            Login loginView = new Login(lgCfg);
                            loginView.LoginSuccessEvent += new Login.LoginSuccessEventHandler(LoginSuccess);
                            loginView.ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            _notifyService.ShowError(ex.Message, "错误", null);
                        }
                    }));
            }
        }

        /// <summary>
        /// Handles a login made in the dialog. The new config is stored and written to disk first.
        /// The usage record then runs on its own thread, while personal data and the catalogue
        /// status merge run on the calling thread. Finally the buttons are switched.
        /// </summary>
        private void LoginSuccess(LoginCfg loginCfg)
        {
            lgCfg = loginCfg;
            SaveCfgXml(loginCfg);
            //加载该工号个人上岗证数据
            Thread getPersonalRecordDataThread = new Thread(UserDataRecordThread);
            // The record thread reads lgCfg through GetAccountName and GetAccountType, so lgCfg
            // must already hold the new login when this thread starts.
            getPersonalRecordDataThread.Start();
            // GetPersonalCertificate fills PersInfo for the personal tabs; GetCertificateStatus
            // then fetches the personal lists again on its own to mark the catalogue rows.
            GetPersonalCertificate(loginCfg.UserName);
            GetCertificateStatus();
            Login_or_Quit(loginCfg.IsLogin);
        }

        /// <summary>
        /// Shows exactly one of the login and quit buttons. When logged in, the login button is
        /// hidden and the quit button shown; otherwise the reverse.
        /// </summary>
        private void Login_or_Quit(bool isLogin)
        {
            if (isLogin)
            {
                LoginVisibility = Visibility.Collapsed;
                QuitVisibility = Visibility.Visible;
            }
            else
            {
                LoginVisibility = Visibility.Visible;
                QuitVisibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region 浏览上岗证详细信息
        public RelayCommand<CertificateInfo> DetailInfoCommand
        {
            get
            {
                // Opens the detail window for a certificate row, but only when lgCfg is set and
                // logged in. The window is shown first. DetailInfoViewModel.InitParam then runs on
                // a new thread with the window, the certificate, the notify service and the
                // config, so loading does not block the main window.
                return _detailInfoCommand
                    ?? (_detailInfoCommand = new RelayCommand<CertificateInfo>(
                    (CertificateInfo p) =>
                    {
                        if (!lgCfg.IsLogin)
                        {
                            _notifyService.ShowInfo("未登录状态，请先登录再使用该功能！", "通知", null);
                            return;
                        }
                        DetailInfo di = new DetailInfo();
                        DetailInfoViewModel detailInfoViewModel = new DetailInfoViewModel();
                        di.DataContext = detailInfoViewModel;
                        di.Show();
                        Thread detailInfoThread = new Thread(() =>
                        {
                            detailInfoViewModel.InitParam(di, p, _notifyService, lgCfg);
                        });
                        detailInfoThread.Start();
                    }));
            }
        }
        #endregion

        #region 退出
        public RelayCommand QuitCommand
        {
            get
            {
                return _quitCommand
                    ?? (_quitCommand = new RelayCommand(
                    () =>
                    {
                        // Asks for confirmation first; only a Yes answer logs out, and any other
                        // answer leaves everything unchanged.
                        ResultViewResult ret = _notifyService.ShowThreeState("是否退出？", null, "提示", "是", "否", "");
                        if (ret == ResultViewResult.Yes)
                        {
                            // Logging out clears the login flag and the password. The name is kept
                            // only when IsSaveUserName is set.
                            lgCfg.IsLogin = false;
                            if (!lgCfg.IsSaveUserName)
                            {
                                lgCfg.UserName = "";
                            }
                            lgCfg.Password = "";
                            // Without a kept name, the config file is deleted, so the next start
                            // finds no saved details and LoadLoginInfo falls back to the registry.
                            // With a kept name, the file is rewritten with the name, an empty
                            // password and IsLogin false, which stops the next start from logging
                            // in automatically. A failed delete is only logged.
                            if (!lgCfg.IsSaveUserName)
                            {
                                if (File.Exists(loginInfoFile))
                                {
                                    try
                                    {
                                        File.Delete(loginInfoFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        Lgr.Error(ex);
                                    }
                                }
                            }
                            else
                            {
                                SaveCfgXml(lgCfg);
                            }

                            // Replacing the profile with an empty one clears what the personal
                            // tabs show.
                            PersInfo = new PersonalInfo();

                            Login_or_Quit(lgCfg.IsLogin);
                        }
                    }));
            }
        }

        #endregion

        #region 重置个人基本信息
        public RelayCommand ResetPersonInfoLearnningCommand
        {
            get
            {
                return _resetPersonInfoLearnningCommand
                    ?? (_resetPersonInfoLearnningCommand = new RelayCommand(
                    () =>
                    {
                        // The busy overlay covers the main window while the personal list reloads
                        // on a worker thread. Hiding it goes through the dispatcher because the
                        // overlay belongs to the UI thread.
                        Window Win = System.Windows.Application.Current.MainWindow;
                        _notifyService.ShowBusy(Win, true, "请稍等...");
                        Thread getPersonalRecordDataThread = new Thread(() =>
                        {
                            try
                            {
                                ResetPersonInfoLearning();
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                _notifyService.ShowBusy(Win, false, "请稍等...");
                            }));
                        });
                        getPersonalRecordDataThread.Start();
                    }));
            }
        }


        /// <summary>
        /// Clears the studying keyword and reloads only LearningCert from the server, leaving
        /// ObtainedCert and the profile as they were. Nothing is reloaded when not logged in;
        /// PersInfo must not be null at this point.
        /// </summary>
        private void ResetPersonInfoLearning()

        {
            SearchTextLearnning = "";
            if (lgCfg != null && lgCfg.IsLogin)
            {
                string persionalInfo = WebApiHelper.GetPersionalCert(lgCfg.UserName);
                PersonalInfo persInfoLearning = JsonConvert.DeserializeObject<PersonalInfo>(persionalInfo);
                PersInfo.LearningCert = persInfoLearning.LearningCert;
            }
        }

        /// <summary>
        /// Same busy-overlay pattern as the studying reset, but it reloads the held list.
        /// </summary>
        public RelayCommand ResetPersonInfoObtainedCommand
        {
            get
            {
                return _resetPersonInfoObtainedCommand
                    ?? (_resetPersonInfoObtainedCommand = new RelayCommand(
                    () =>
                    {
                        Window Win = System.Windows.Application.Current.MainWindow;
                        _notifyService.ShowBusy(Win, true, "请稍等...");
                        Thread getPersonalRecordDataThread = new Thread(() =>
                        {
                            try
                            {
                                ResetPersonInfoObtained();
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                _notifyService.ShowBusy(Win, false, "请稍等...");
                            }));
                        });
                        getPersonalRecordDataThread.Start();
                    }));
            }
        }

        /// <summary>
        /// 重置已获得上岗证的个人上岗证信息
        /// </summary>
        private void ResetPersonInfoObtained()
        {
            SearchTextObtained = "";
            // Only ObtainedCert is replaced, so a filter applied on the studying tab survives this
            // reset.
            if (lgCfg != null && lgCfg.IsLogin)
            {
                string persionalInfo = WebApiHelper.GetPersionalCert(lgCfg.UserName);
                PersonalInfo persInfoObtained = JsonConvert.DeserializeObject<PersonalInfo>(persionalInfo);
                PersInfo.ObtainedCert = persInfoObtained.ObtainedCert;
            }
        }
        #endregion

        #region 发送邮件
        /// <summary>
        /// Opens the suggestion dialog through SendEmailMethod.
        /// </summary>
        public RelayCommand SendEmailCommand
        {
            get
            {
                return _sendEmailCommand
                    ?? (_sendEmailCommand = new RelayCommand(SendEmailMethod));
            }
        }
        #endregion

        #region 树形控件包含的产品组，产品线和产品系列切换事件
        /// <summary>
        /// 树形控件包含的产品组，产品线和产品系列切换事件
        /// </summary>
        public RelayCommand<System.Windows.RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                // Routes a tree selection change to the handler for the active tab. A null
                // NewValue is ignored. Setting Handled stops the event from bubbling further, and
                // errors from the handlers are logged and shown.
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand = new RelayCommand<System.Windows.RoutedPropertyChangedEventArgs<object>>(
                                             new Action<System.Windows.RoutedPropertyChangedEventArgs<object>>((System.Windows.RoutedPropertyChangedEventArgs<object> p) =>
                                             {
                                                 try
                                                 {
                                                     if (p.NewValue == null)
                                                     {
                                                         return;
                                                     }
                                                     isTreeViewSelectedChanged = true;
                                                     if (IsSelectedCertLibrary)
                                                     {
                                                         TreeViewSelectedChangedCertLibrary(p);
                                                     }
                                                     else if (IsSelectedObtainedCert)
                                                     {
                                                         TreeViewSelectedChangedObtainedCerts(p);
                                                     }
                                                     else if (IsSelectedLearningCert)
                                                     {
                                                         TreeViewSelectedChangedLearningCerts(p);
                                                     }

                                                     p.Handled = true;
                                                 }
                                                 catch (Exception ex)
                                                 {
                                                     Lgr.Error(ex);
                                                     _notifyService.ShowError(ex.Message, "错误", null);
                                                 }
                                             })));
            }
        }
        #region 切换已获得上岗证树形目录
        /// <summary>
        /// Filters the held list by the chosen tree node, and the node's depth decides how many
        /// levels are filled. A group node gives only the group; a line node gives its parent group
        /// and itself; a series node walks two parents up for the group. The root, or any other
        /// type, leaves all three empty, which SearchPersonalGot treats as no filter.
        /// </summary>
        private void TreeViewSelectedChangedObtainedCerts(System.Windows.RoutedPropertyChangedEventArgs<object> p)
        {

            Window Win = Application.Current.MainWindow;
            _notifyService.ShowBusy(Win, true, "请稍等...");
            // The casts assume every tree item is a TreeViewItemModel and that each node type
            // matches its model class: SubNode is ProductGroupModel, ThirNode is ProductLineModel
            // and TerminalNode is ProductSeriesModel.
            ProductTree.ProductTreeType treeType = ((TreeViewItemModel)p.NewValue).ProductTreeType;
            // The keyword stays empty, so a tree change shows every held certificate under the
            // node whatever the search box holds; an empty keyword is contained in every name.
            string keyword = "";
            string group = "";
            string line = "";
            string series = "";
            switch (treeType)
            {
                case ProductTree.ProductTreeType.SubNode:
                    group = ((ProductGroupModel)(p.NewValue)).Name;
                    break;
                case ProductTree.ProductTreeType.ThirNode:
                    group = (((ProductLineModel)(p.NewValue)).GetParent() as ProductGroupModel).Name;
                    line = ((ProductLineModel)(p.NewValue)).Name;
                    break;
                case ProductTree.ProductTreeType.TerminalNode:
                    // Example: series S under line L under group G gives G, L and S, so
                    // SearchPersonalGot keeps only held certificates whose group, line and series
                    // equal those three.
                    group = ((((ProductSeriesModel)(p.NewValue)).GetParent() as ProductLineModel).GetParent() as ProductGroupModel).Name;
                    line = (((ProductSeriesModel)(p.NewValue)).GetParent() as ProductLineModel).Name;
                    series = ((ProductSeriesModel)(p.NewValue)).Name;
                    break;
                case ProductTree.ProductTreeType.RootNode:
                    break;
                default:
                    break;
            }
            // The server call runs off the UI thread, and the busy overlay raised above is removed
            // through the dispatcher when the call ends.
            Thread getCertDetailsThread = new Thread(() =>
            {
                SearchPersonalGot(keyword, group, line, series);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _notifyService.ShowBusy(Win, false, "请稍等...");
                }));
            });
            getCertDetailsThread.Start();
        }
        #endregion
        #region 切换学习中上岗证树形目录
        /// <summary>
        /// Same as the held-tab handler, but the result goes through SearchPersonalLearning and
        /// filters the studying list.
        /// </summary>
        private void TreeViewSelectedChangedLearningCerts(System.Windows.RoutedPropertyChangedEventArgs<object> p)
        {

            Window Win = Application.Current.MainWindow;
            _notifyService.ShowBusy(Win, true, "请稍等...");
            ProductTree.ProductTreeType treeType = ((TreeViewItemModel)p.NewValue).ProductTreeType;
            string keyword = "";
            string group = "";
            string line = "";
            string series = "";
            switch (treeType)
            {
                case ProductTree.ProductTreeType.SubNode:
                    group = ((ProductGroupModel)(p.NewValue)).Name;
                    break;
                case ProductTree.ProductTreeType.ThirNode:
                    group = (((ProductLineModel)(p.NewValue)).GetParent() as ProductGroupModel).Name;
                    line = ((ProductLineModel)(p.NewValue)).Name;
                    break;
                case ProductTree.ProductTreeType.TerminalNode:
                    group = ((((ProductSeriesModel)(p.NewValue)).GetParent() as ProductLineModel).GetParent() as ProductGroupModel).Name;
                    line = (((ProductSeriesModel)(p.NewValue)).GetParent() as ProductLineModel).Name;
                    series = ((ProductSeriesModel)(p.NewValue)).Name;
                    break;
                case ProductTree.ProductTreeType.RootNode:
                    break;
                default:
                    break;
            }
            Thread getCertDetailsThread = new Thread(() =>
            {
                SearchPersonalLearning(keyword, group, line, series);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _notifyService.ShowBusy(Win, false, "请稍等...");
                }));
            });
            getCertDetailsThread.Start();
        }
        #endregion
        #region 切换全部上岗证树形目录
        /// <summary>
        /// Reloads the catalogue for the chosen node straight from the server, passing the filter
        /// levels to GetCertLib, and remembers them for later search and refresh. The three record
        /// fields are cleared on the UI thread before the worker starts, so selecting the root ends
        /// with no filter at all.
        /// </summary>
        private void TreeViewSelectedChangedCertLibrary(System.Windows.RoutedPropertyChangedEventArgs<object> p)
        {

            Window Win = Application.Current.MainWindow;
            _notifyService.ShowBusy(Win, true, "请稍等...");
            productGroupRecord = string.Empty;
            productLineRecord = string.Empty;
            productSeriesRecord = string.Empty;
            Thread getCertDetailsThread = new Thread(() =>
            {
              try
              {
                // The root passes empty strings for every level; the initial load uses the same
                // call to get the whole catalogue.
                if (((TreeViewItemModel)p.NewValue).ProductTreeType == ProductTree.ProductTreeType.RootNode)
                {
                    string strCertLib = WebApiHelper.GetCertLib("", "", "");
                    CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(strCertLib);
                }
                else if (((TreeViewItemModel)p.NewValue).ProductTreeType == ProductTree.ProductTreeType.SubNode)
                {
                    productGroupRecord = ((ProductGroupModel)(p.NewValue)).Name;
                    string strCertLib = WebApiHelper.GetCertLib(productGroupRecord, "", "");
                    CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(strCertLib);
                }
                else if (((TreeViewItemModel)p.NewValue).ProductTreeType == ProductTree.ProductTreeType.ThirNode)
                {
                    productGroupRecord = (((ProductLineModel)(p.NewValue)).GetParent() as ProductGroupModel).Name;
                    productLineRecord = ((ProductLineModel)(p.NewValue)).Name;
                    string strCertLib = WebApiHelper.GetCertLib(productGroupRecord, productLineRecord, "");
                    CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(strCertLib);
                }
                else if (((TreeViewItemModel)p.NewValue).ProductTreeType == ProductTree.ProductTreeType.TerminalNode)
                {
                    productGroupRecord = ((((ProductSeriesModel)(p.NewValue)).GetParent() as ProductLineModel).GetParent() as ProductGroupModel).Name;
                    productLineRecord = (((ProductSeriesModel)(p.NewValue)).GetParent() as ProductLineModel).Name;
                    productSeriesRecord = ((ProductSeriesModel)(p.NewValue)).Name;
                    string strCertLib = WebApiHelper.GetCertLib(productGroupRecord, productLineRecord, productSeriesRecord);
                    CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(strCertLib);
                }
                // Runs after every branch, so rows the user is studying or holds show their
                // personal status.
                GetCertificateStatus();
              }
              catch (Exception ex)
              {
                  Lgr.Error(ex);
              }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _notifyService.ShowBusy(Win, false, "请稍等...");
                }));
            });
            getCertDetailsThread.Start();
        }
        #endregion
        #endregion

        #region 查询

        #region 点击查询按钮方法
        public RelayCommand SearchCommand
        {
            get
            {
                // Runs the keyword search for the active tab on a worker thread. The personal tabs
                // pass empty group, line and series, which drops any tree filter chosen earlier on
                // those tabs. The catalogue tab goes through SearchMethod, which keeps the
                // remembered tree filter.
                return _searchCommand ?? (_searchCommand = new RelayCommand(
                                       new Action(() =>
                                       {
                                           Window Win = Application.Current.MainWindow;
                                           _notifyService.ShowBusy(Win, true, "搜索中，请稍候...");
                                           Thread searchThread = new Thread(() =>
                                           {
                                               // Held is tested first, then studying, then
                                               // catalogue. With no tab flag set, the overlay is
                                               // only raised and cleared.
                                               if (IsSelectedObtainedCert)
                                               {
                                                   SearchPersonalGot(SearchTextObtained, "", "", "");
                                               }
                                               else if (IsSelectedLearningCert)
                                               {
                                                   SearchPersonalLearning(SearchTextLearnning, "", "", "");
                                               }
                                               else if (IsSelectedCertLibrary)
                                               {
                                                   SearchMethod();
                                               }
                                               System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                               {
                                                   _notifyService.ShowBusy(Win, false, "请稍等...");
                                               }));
                                           });
                                           searchThread.Start();
                                       })));
            }
        }

        /// <summary>
        /// Keyword search on the catalogue. The list for the remembered group, line and series is
        /// fetched again, and only rows whose name contains SearchText, ignoring case, are kept.
        /// Example: the keyword ab keeps names Abc and xAB but not aXb. A null or empty server list
        /// gives an empty grid. An exception while parsing or filtering is logged, and the grid
        /// keeps its previous rows.
        /// </summary>
        private void SearchMethod()
        {
            try
            {
                string strCertLib = WebApiHelper.GetCertLib(productGroupRecord, productLineRecord, productSeriesRecord);
                List<CertificateInfo> listCertificateInfoAll = JsonConvert.DeserializeObject<List<CertificateInfo>>(strCertLib);
                ObservableCollection<CertificateInfo> listCertificateInfoSearch = new ObservableCollection<CertificateInfo>();
                if (listCertificateInfoAll != null && listCertificateInfoAll.Count != 0)
                {
                    foreach (CertificateInfo cert in listCertificateInfoAll)
                    {
                        // Both sides are lowered, so the match ignores case.
                        if (cert.CertificateName.ToLower().Contains(SearchText.ToLower()))
                        {
                            listCertificateInfoSearch.Add(cert);
                        }
                    }
                }
                // The filtered set replaces the collection before GetCertificateStatus swaps in
                // personal entries, so filtering is done on the plain catalogue rows.
                CertificateItems = listCertificateInfoSearch;
                GetCertificateStatus();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        #endregion

        #region 切换全部上岗证树形目录
        private void UpdateCetificateDG(TreeViewItemModel treeViewItemModel)
        {
            CertificateItems.Clear();
            CertificateInfo ci = new CertificateInfo();
            ci.SeNo = "1";
            ci.CertificateName = "AR46上岗证";
            ci.CertificateType = "B";
            ci.LearningClaim = "选修";
            ci.CertificateStatus = "未通过";
            ci.CertNo = "AR46020180408";
            ci.Publisher = "u00002";
            ci.PublishTime = "2018-04-08";
            ci.PassTime = "";
            ci.ProdInfo = new ProductInfo();
            ci.ProdInfo.ProductGroup = "路由器产品 ";
            ci.ProdInfo.ProductLine = "中低端路由器";
            ci.ProdInfo.ProductSeries = "AR46系列";
            ci.ProdInfo.Products = "AR4620;AR4640";
            ci.Description = "AR46上产品的上岗证";
            ci.LessonList = new ObservableCollection<LessonInfo>();
            ci.LessonList.Add(new LessonInfo() { LessonNum = "1", LessonName = "ZALMETIX 中低端路由器广域网接入概述", LessonLink = "http://lms.example/lds/course/courseRegist_view.do?ids=2c998fde5083f0d40150a7191a3b027a", Status = "未开始", LessonScore = "", CompletedTime = "" });

            CertificateItems.Add(ci);
        }

        #endregion

        #region 点击回车进行搜索
        public RelayCommand<System.Windows.Input.KeyEventArgs> SearchKeyDownCommand
        {
            get
            {
                return _searchKeyDownCommand ?? (_searchKeyDownCommand = new RelayCommand<System.Windows.Input.KeyEventArgs>(
                                       new Action<System.Windows.Input.KeyEventArgs>((System.Windows.Input.KeyEventArgs p) =>
                                       {
                                           // Only the Return key starts a search; after that the
                                           // body does the same as SearchCommand.
                                           if (p.Key == System.Windows.Input.Key.Return)
                                           {
                                               Window Win = Application.Current.MainWindow;
                                               _notifyService.ShowBusy(Win, true, "搜索中，请稍候...");
                                               Thread searchThread = new Thread(() =>
                                               {
                                                   if (IsSelectedObtainedCert)
                                                   {
                                                       SearchPersonalGot(SearchTextObtained, "", "", "");
                                                   }
                                                   else if (IsSelectedLearningCert)
                                                   {
                                                       SearchPersonalLearning(SearchTextLearnning, "", "", "");
                                                   }
                                                   else if (IsSelectedCertLibrary)
                                                   {
                                                       SearchMethod();
                                                   }
                                                   System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                                   {
                                                       _notifyService.ShowBusy(Win, false, "请稍等...");
                                                   }));
                                               });
                                               searchThread.Start();
                                           }
                                       })));
            }
        }
        #endregion

        /// <summary>
        /// 搜索学习中上岗证
        /// </summary>
        public void SearchPersonalLearning(string keyword, string productGroup, string productLine, string productSeries)
        {
            // Filters the user's studying certificates. It returns without change when not logged
            // in or when PersInfo is null. The list is fetched fresh from the server each time, so
            // the filter always starts from the full set rather than narrowing the previous
            // result.
            if (lgCfg == null || !lgCfg.IsLogin)
            {
                return;
            }
            if (this.PersInfo == null)
            {
                return;
            }
            try
            {
                //重置个人上岗证信息，与本地之前保持一致
                string persionalInfo = WebApiHelper.GetPersionalCert(lgCfg.UserName);
                PersonalInfo persInfoLrn = JsonConvert.DeserializeObject<PersonalInfo>(persionalInfo);
                // Each level matches when it equals the certificate's value, or when the argument is
                // empty or 所有 (all), so an empty argument disables that level. The keyword must be a
                // case-insensitive substring of the name. Example: keyword x, group G and the other
                // levels empty keeps studying certificates in group G whose name contains x or X.
                IEnumerable<CertificateInfo> list = from p in persInfoLrn.LearningCert where (p.ProdInfo.ProductGroup == productGroup || productGroup == "" || productGroup == "所有") && (p.ProdInfo.ProductLine == productLine || productLine == "" || productLine == "所有") && (p.ProdInfo.ProductSeries == productSeries || productSeries == "" || productSeries == "所有") && p.CertificateName.ToLower().Contains(keyword.ToLower()) select p;
                ObservableCollection<CertificateInfo> listQueryed = new ObservableCollection<CertificateInfo>();
                foreach (CertificateInfo item in list)
                {
                    listQueryed.Add(item);
                }
                // Only LearningCert is replaced; the profile and the held list stay as they were from
                // the earlier load.
                PersInfo.LearningCert = listQueryed;            
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// 搜索已完成上岗证
        /// </summary>
        public void SearchPersonalGot(string keyword, string productGroup, string productLine, string productSeries)
        {
            // Same rules as SearchPersonalLearning, applied to the held list, so only ObtainedCert
            // is replaced.
            if (lgCfg == null || !lgCfg.IsLogin)
            {
                return;
            }
            if (this.PersInfo == null)
            {
                return;
            }
            try
            {
                //重置个人上岗证信息，与本地之前保持一致
                string persionalInfo = WebApiHelper.GetPersionalCert(lgCfg.UserName);
                PersonalInfo persInfoObtained = JsonConvert.DeserializeObject<PersonalInfo>(persionalInfo);
                IEnumerable<CertificateInfo> list = from p in persInfoObtained.ObtainedCert where (p.ProdInfo.ProductGroup == productGroup || productGroup == "" || productGroup == "所有") && (p.ProdInfo.ProductLine == productLine || productLine == "" || productLine == "所有") && (p.ProdInfo.ProductSeries == productSeries || productSeries == "" || productSeries == "所有") && p.CertificateName.ToLower().Contains(keyword.ToLower()) select p;
                ObservableCollection<CertificateInfo> listQueryed = new ObservableCollection<CertificateInfo>();
                foreach (CertificateInfo item in list)
                {
                    listQueryed.Add(item);
                }
                PersInfo.ObtainedCert = listQueryed; 
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// 显示提交建议对话框
        /// </summary>
        private void SendEmailMethod()
        {
            // The view model gets the notify service and then the view through InitParam before
            // the popup is shown; failures are only logged.
            try
            {
                SendEmailView sev = new SendEmailView();
                SendEmailViewModel sendEmailViewModel = new SendEmailViewModel(this._notifyService);
                sev.DataContext = sendEmailViewModel;
                sendEmailViewModel.InitParam(sev);
                _notifyService.ShowPopup(sev);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        #endregion

        #region 刷新
        public RelayCommand RefreshCommand
        {
            get
            {
                // Reloads the catalogue for the remembered tree filter without any keyword and
                // merges in personal status. After the overlay is removed, the search box is
                // cleared on the UI thread. Errors are logged, and the overlay is still cleared
                // because the dispatcher call comes after the catch.
                return _refreshCommand
                    ?? (_refreshCommand = new RelayCommand(
                    () =>
                    {
                        Window Win = Application.Current.MainWindow;
                        _notifyService.ShowBusy(Win, true, "请稍候...");
                        Thread searchThread = new Thread(() =>
                        {
                            try
                            {
                                string strCertLib = WebApiHelper.GetCertLib(productGroupRecord, productLineRecord, productSeriesRecord);
                                CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(strCertLib);
                                GetCertificateStatus();
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex);
                            }

                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                _notifyService.ShowBusy(Win, false, "请稍等...");
                                SearchText = string.Empty;
                            }));
                        });
                        searchThread.Start();


                    }));
            }
        }
        #endregion

        #region 导出Excel
        public RelayCommand ExportExcelCommand
        {
            get
            {
                return _exportExcelCommand
                    ?? (_exportExcelCommand = new RelayCommand(
                    () =>
                    {
                        // Exports the rows currently in CertificateItems to an Excel file,
                        // whichever tab is active.
                        Window Win = Application.Current.MainWindow;
                        try
                        {
                            // A WinForms save dialog is used; it opens in the working directory
                            // with xlsx as the default extension.
                            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                            sfd.InitialDirectory = Environment.CurrentDirectory;
                            sfd.DefaultExt = "xlsx";
                            sfd.Filter = "Excel文件|*.xls;*.xlsx";
                            if (lgCfg != null && lgCfg.IsLogin)
                            {
                                // When logged in, the suggested name joins work number, account
                                // name, the word 上岗证 and a yyyy_MM_dd_HH_mm_ss timestamp with
                                // underscores, such as 7_ab_上岗证_ followed by the time for work
                                // number 7 and account ab. Otherwise the name is only the word and
                                // the timestamp.
                                sfd.FileName = string.Format("{0}{1}上岗证_{2}.xlsx", PersInfo.WorkNum + "_", PersInfo.AccountName + "_", DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss"));
                            }
                            else
                            {
                                sfd.FileName = string.Format("上岗证_{0}.xlsx", DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss"));
                            }
                            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                // The overlay goes up only after the dialog returns OK, so
                                // cancelling leaves the window usable.
                                _notifyService.ShowBusy(Win, true, "导出中，请稍候...");
                                Thread exportExcelThread = new Thread(() =>
                                {
                                    try
                                    {
                                        DataTable dataTable = new DataTable();
                                        dataTable.TableName = "上岗证库";
                                        // When logged in, four profile columns come first (name,
                                        // work number, second- and third-level department) and
                                        // every row repeats the same profile values. The eight
                                        // certificate columns follow in both cases.
                                        if (lgCfg != null && lgCfg.IsLogin)
                                        {
                                            dataTable.Columns.Add("姓名");
                                            dataTable.Columns.Add("工号");
                                            dataTable.Columns.Add("二级部门");
                                            dataTable.Columns.Add("三级部门");
                                        }
                                        dataTable.Columns.Add("名称");
                                        dataTable.Columns.Add("类型");
                                        dataTable.Columns.Add("上岗证编号");
                                        dataTable.Columns.Add("学习状态");
                                        dataTable.Columns.Add("通过时间");
                                        dataTable.Columns.Add("产品组");
                                        dataTable.Columns.Add("产品线");
                                        dataTable.Columns.Add("产品系列");
                                        for (int i = 0; i < CertificateItems.Count; i++)
                                        {
                                            DataRow dr = dataTable.NewRow();
                                            CertificateInfo cert = CertificateItems[i];
                                            if (lgCfg != null && lgCfg.IsLogin)
                                            {
                                                dr["姓名"] = PersInfo.AccountName;
                                                dr["工号"] = PersInfo.WorkNum;
                                                dr["二级部门"] = PersInfo.SecondaryDp;
                                                dr["三级部门"] = PersInfo.TertiaryDp;
                                            }
                                            dr["名称"] = cert.CertificateName;
                                            dr["类型"] = cert.CertificateType;
                                            dr["上岗证编号"] = cert.CertNo;
                                            dr["学习状态"] = cert.CertificateStatus;
                                            dr["通过时间"] = cert.PassTime;
                                            dr["产品组"] = cert.ProdInfo.ProductGroup;
                                            dr["产品线"] = cert.ProdInfo.ProductLine;
                                            dr["产品系列"] = cert.ProdInfo.ProductSeries;
                                            dataTable.Rows.Add(dr);
                                        }
                                        // StoreDataTableInExcel takes a list of tables; here the
                                        // single table named 上岗证库 is passed along with the chosen
                                        // path.
                                        List<DataTable> dataTableList = new List<DataTable>();
                                        dataTableList.Add(dataTable);
                                        StoreDataTableInExcel(sfd.FileName, dataTableList);
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            _notifyService.ShowBusy(Win, false, "请稍等...");
                                        }));

                                        // Success is judged by whether the file exists afterwards.
                                        // If it does, the user may open it with its associated
                                        // program through Process.Start; otherwise an export error
                                        // is shown.
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            if (File.Exists(sfd.FileName))
                                            {
                                                if (_notifyService.ShowConfirm("是否打开导出文档？", "请确认", null))
                                                {
                                                    System.Diagnostics.Process.Start(sfd.FileName);
                                                }
                                            }
                                            else
                                            {
                                                _notifyService.ShowError("导出文档失败！", "错误", null);
                                            }
                                        }));
                                    }
                                    catch (Exception exc)
                                    {
                                        Lgr.Error(exc);
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            _notifyService.ShowError("导出文档失败！", "错误", null);
                                        }));
                                    }
                                });
                                exportExcelThread.Start();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors raised before the worker starts, such as from the dialog, are
                            // logged, and the overlay is hidden in case it was raised.
                            Lgr.Error(ex);
                            _notifyService.ShowBusy(Win, false, "请稍等...");
                        }
                    }));
            }
        }
        #endregion
        #endregion

        #region Construct
        /// <summary>
        /// The startup order matters. A splash runs on its own STA thread, MEF composition fills
        /// the imported services, and the saved login is loaded and possibly replayed on a thread.
        /// The catalogue then loads on another thread while this thread waits for both to finish.
        /// </summary>
        public MainViewModel()
        {
            // Read by the splash loop; it is set true in finally, so the splash thread leaves its
            // loop whatever happens here.
            bool _isMainReady = false;
            DateTime now = DateTime.Now;
            bool isTimeout = false;
            try
            {
                // The splash gets its own STA thread and pumps its own messages through
                // SplashHelper.DoEvents, because this thread is blocked in the wait loop below. It
                // checks every 20 ms and also returns once isTimeout is set.
                Thread splashThread = new Thread(delegate ()
                {
                    SplashView f = new SplashView();
                    f.ShowActivated = true;
                    f.Show();
                    f.Activate();

                    while (!_isMainReady)
                    {
                        SplashHelper.DoEvents();
                        System.Threading.Thread.Sleep(20);
                        if(isTimeout)
                        {
                            return;
                        }
                    }
                });
                splashThread.SetApartmentState(ApartmentState.STA);
                splashThread.Start();

                // Composition must come before LoadLoginInfo and before any command runs, because
                // both call the imported services. Parts are taken only from the two named
                // assemblies in the application folder.
                AggregateCatalog catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));
                CompositionContainer container = new CompositionContainer(catalog);
                container.ComposeParts(this);

                // LoadLoginInfo always returns an object, so lgCfg is not null after this line.
                lgCfg = LoadLoginInfo();
                // Automatic login runs only when both a name and a password were restored.
                // LoginAndGetCertificate receives this same object and sets its IsLogin, so lgCfg
                // reflects the outcome. Without both values, login counts as already done.
                if(!string.IsNullOrWhiteSpace(lgCfg.UserName)&&!string.IsNullOrWhiteSpace(lgCfg.Password))
                {
                    Thread loginAndGetDataThread = new Thread(LoginAndGetCertificate);
                    loginAndGetDataThread.Start(lgCfg);
                }
                else
                {
                    isLoginCompleted = true;
                }
                // When TestCertSysEndPoint.xml exists in the working directory, the loaded config
                // is replaced by one logged in as a fixed account, and that account's personal
                // data is loaded directly without any password check.
                if (File.Exists("TestCertSysEndPoint.xml"))
                {
                    lgCfg = new LoginCfg();
                    lgCfg.IsLogin = true;
                    lgCfg.UserName = "u00001";
                    GetPersonalCertificate("u00001");
                }
                // The product trees and the first catalogue load run on their own thread, which
                // sets isGetDataCompleted when it finishes.
                Thread getDataThread = new Thread(GetAllProductsAndInitialCerts);
                getDataThread.Start();
                // Polls both flags once a second. After more than 180 seconds isTimeout is set,
                // which also stops the splash loop and, in finally, ends the process after an
                // error message. Example: if login finishes at 5 s but the catalogue load fails,
                // the loop runs until about 181 s.
                while (!isLoginCompleted || !isGetDataCompleted)
                {
                    Thread.Sleep(1000);
                    TimeSpan ts = (DateTime.Now - now);
                    isTimeout = ts.TotalSeconds > 180;
                    if (isTimeout)
                    {
                        break;
                    }
                }
                // Only on a normal finish is the usage record sent on its own thread and personal
                // status merged into the catalogue rows.
                if (!isTimeout)
                {
                    Thread recordDataThread = new Thread(UserDataRecordThread);
                    recordDataThread.Start();
                    GetCertificateStatus();
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            finally
            {
                // Kill ends the process at once, so nothing after it runs in the timeout case.
                if (isTimeout)
                {
                    _notifyService.ShowError("无法连接到服务器，程序即将退出", "错误", null);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                // ZALMETIXLogin stores login errors in loginAndGetDataError on the login thread,
                // and they are shown here once the wait is over.
                if (!string.IsNullOrWhiteSpace(loginAndGetDataError))
                {
                    _notifyService.ShowError(loginAndGetDataError, "错误", null);
                }
                _isMainReady = true;
            }
        }
         
        /// <summary>
        /// 检查注册表中的账号类型，如为登录账号则获取其上岗证信息
        /// </summary>
        private void CheckBiaoGanAccount()
        {
            // Account type 2 in the registry is the type this code treats as logged in, as
            // LoadLoginInfo and GetAccountType also do. In that case the registry account name is
            // used to load personal certificates; any other value does nothing.
            string strAccountType = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
            if (strAccountType == "2")
            {
                string domainName = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
                GetPersonalCertificate(domainName);
            }
        }

        /// <summary>
        /// 记录账号登录信息线程
        /// </summary>
        private void UserDataRecordThread()
        {
            // A null client is turned into an exception below, so it also ends up on the fallback
            // path.
            RegisterServiceReference.EvleliaWSSoapClient evleliaWs = WSHelper.CreateDynamicWebService();
            // Account name, type and version are read before the try so that the catch block can
            // pass them to the fallback recorder.
            string strDomainAccount = GetAccountName();
            string strAccountType = GetAccountType();
            string strBiaoGanVersion = Util.Helper.GetBiaoGanVersion();
            try
            {
                if (evleliaWs == null)
                {
                    throw new Exception(@"请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！");
                }


                // The SOAP header carries the service account from Constants, which is separate
                // from the user's own login.
                RegisterServiceReference.EvleliaSoapHeader header = new RegisterServiceReference.EvleliaSoapHeader();
                header.UserName = Evlelia.Common.Utils.Constants.WS_USERNAME;
                header.Password = Evlelia.Common.Utils.Constants.WS_PASSWORD;


                DateTime dtLan = DateTime.Now;
                string strDate = dtLan.ToString("yyyy-MM-dd");
                string strTime = dtLan.ToString("HH:mm:ss");

                // Eight values in table order: a literal 0, the account, its type, the date as
                // yyyy-MM-dd, the tool ID, the time as HH:mm:ss, the text null, and the version.
                // The statement is built as a string, so the account, type and version go through
                // EscapeSql first.
                string sql = string.Format("insert into tool_data values('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}')", "0", EscapeSql(strDomainAccount), EscapeSql(strAccountType), strDate, _toolRecordService.GetToolID("上岗证查询工具"), strTime, "null", EscapeSql(strBiaoGanVersion));
                Lgr.Debug(sql);
                int ret = evleliaWs.GetSqlData(header, sql);
                Lgr.Info(string.Format("数据库操作返回值：{0}", ret));
                // The service reports success with 0. Any other value is turned into an exception
                // so that the fallback recorder runs.
                if (ret != 0)
                {
                    throw new Exception(" 将上岗证账号登录信息添加到服务器失败！");
                }

                Lgr.Debug("将上岗证账号登录信息添加到服务器成功!");
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                Lgr.Error("将上岗证账号登录信息添加到服务器异常！");

                // Fallback: the same values go to IUserRecordService for the tool_data table, so a
                // failed or unreachable web service still leads to a second attempt at the record.
                _userRecordService.RecordUserData("tool_data", strDomainAccount, strAccountType, _toolRecordService.GetToolID("上岗证查询工具"), "null", strBiaoGanVersion);
            }
            finally
            {
                // Once a client exists, it is closed whatever the outcome.
                if (evleliaWs != null)
                {
                    evleliaWs.Close();
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its SQL string literal; for
            // example, a'b becomes a''b. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取账户类型
        /// </summary>
        /// <returns></returns>
        private string GetAccountType()
        {
            // The type defaults to 0. Logged-in users are type 2. Otherwise the registry value is
            // used, and anything other than 0, 1 or 2, including null, becomes 0. Any exception,
            // for example when lgCfg is null, leaves the default.
            string strAccountType = "0";
            try
            {
                if (lgCfg.IsLogin)
                {
                    strAccountType = "2";
                }
                else
                {
                    strAccountType = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                    if (strAccountType != "0" && strAccountType != "1" && strAccountType != "2")
                    {
                        strAccountType = "0";
                    }
                }
            }
            catch (Exception)
            {
            }
            return strAccountType;
        }
        /// <summary>
        /// 获取账户名称
        /// </summary>
        /// <returns></returns>
        private string GetAccountName()
        {
            // When logged in, the login name is used; otherwise the account name from the
            // registry. Any exception leaves an empty string.
            string strAccountName = "";
            try
            {
                if (lgCfg.IsLogin)
                {
                    strAccountName = lgCfg.UserName;
                }
                else
                {
                    strAccountName = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
                }
            }
            catch (Exception)
            {
            }
            return strAccountName;
        }

        /// <summary>
        /// 获取所有产品及初始化上岗证数据
        /// </summary>
        private void GetAllProductsAndInitialCerts()
        {
            // Loads the product list once and builds three separate trees from it, one per tab, so
            // each tab keeps its own selection and expansion. It then loads the full catalogue.
            // The completion flag is set only if all of these steps succeed.
            try
            {
                string strJsonProduct = WebApiHelper.GetAllProductsOrigional();
                List<ConvertProduct> convertProductList = JsonConvert.DeserializeObject<List<ConvertProduct>>(strJsonProduct);
                ProductTree.ProductAllModel allModel = SetProductTreeData(convertProductList);
                ProductAllModels.Add(allModel);
                ProductTree.ProductAllModel allModel2 = SetProductTreeData(convertProductList);
                ProductAllModelsObtained.Add(allModel2);
                ProductTree.ProductAllModel allModel3 = SetProductTreeData(convertProductList);
                ProductAllModelsLearning.Add(allModel3);
                //初始化上岗证
                string strCertLib = WebApiHelper.GetCertLib("", "", "");
                var temp = JsonConvert.DeserializeObject(strCertLib);
                CertificateItems = temp as ObservableCollection<CertificateInfo>;
                DateTime startTime = DateTime.Now;
                CertificateItems = JsonConvert.DeserializeObject<ObservableCollection<CertificateInfo>>(strCertLib);
                double usedTime = (DateTime.Now - startTime).TotalSeconds;
                isGetDataCompleted = true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// 根据从服务器获取的产品信息生成产品树数据
        /// </summary>
        /// <param name="productList"></param>
        private ProductTree.ProductAllModel SetProductTreeData(List<ConvertProduct> productList)
        {
            // Builds a three-level tree under a root named 所有产品组 from flat rows of group, line and
            // series names, trimming each name. Each group's rows must come together in the input:
            // a row whose group was already seen is attached to the most recently added group, and
            // the line lookup only covers lines of that group. Series names are not checked for
            // duplicates.
            List<string> lstGroupsTmp = new List<string>();
            List<string> lstLinesTmp = new List<string>();
            // Position of the current group among the root's children; it starts at -1 and becomes
            // 0 with the first group.
            int indexLine = -1;//当前产品组所对应的产品线个数
            int indexSeries = -1;//当前产品线所对应的产品系列个数
            ProductTree.ProductAllModel allModel = new ProductTree.ProductAllModel("所有产品组");
            foreach (ConvertProduct item in productList)
            {
                if (!lstGroupsTmp.Contains(item.name_team.Trim()))
                {
                    indexLine++;
                    lstGroupsTmp.Add(item.name_team.Trim());
                    ProductTree.ProductGroupModel ProductTreeModel2 = new ProductTree.ProductGroupModel(item.name_team.Trim());
                    allModel.Children.Add(ProductTreeModel2);

                    // A new group starts a fresh line list, so line names are compared only within
                    // one group.
                    lstLinesTmp = new List<string>();
                    indexSeries = 0;
                    {
                        // The first row of a group always adds its line and its series.
                        lstLinesTmp.Add(item.name_line.Trim());
                        ProductTree.ProductLineModel ProductLineModel = new ProductTree.ProductLineModel(item.name_line.Trim());
                        ProductLineModel.SetParent(ProductTreeModel2);
                        ProductTreeModel2.Children.Add(ProductLineModel);
                        ProductTree.ProductSeriesModel ProductSeriesModel = new ProductTree.ProductSeriesModel(item.name_series.Trim());
                        ProductSeriesModel.SetParent(ProductLineModel);
                        ProductLineModel.Children.Add(ProductSeriesModel);
                    }
                }
                else
                {
                    // Example: the rows (G1,L1,S1), (G1,L1,S2), (G1,L2,S3), (G2,L1,S4) give G1
                    // with L1 holding S1 and S2 and L2 holding S3, then G2 with L1 holding S4. The
                    // second row takes the branch below, which finds L1 by its position in
                    // lstLinesTmp.
                    if (!lstLinesTmp.Contains(item.name_line.Trim()))
                    {
                        indexSeries++;
                        lstLinesTmp.Add(item.name_line.Trim());
                        ProductTree.ProductLineModel ProductLineModel1 = new ProductTree.ProductLineModel(item.name_line.Trim());
                        ProductLineModel1.SetParent(allModel.Children[indexLine]);
                        allModel.Children[indexLine].Children.Add(ProductLineModel1);
                        ProductTree.ProductSeriesModel ProductSeriesModel1 = new ProductTree.ProductSeriesModel(item.name_series.Trim());
                        ProductLineModel1.Children.Add(ProductSeriesModel1);
                        ProductSeriesModel1.SetParent(ProductLineModel1);
                    }
                    else
                    {
                        // A line's position in lstLinesTmp equals its position among the group's
                        // children, because both are appended together, so this index finds the
                        // right line node.
                        int indexQuerysedSeries = lstLinesTmp.IndexOf(item.name_line.Trim());
                        ProductTree.ProductSeriesModel ProductSeriesModel2 = new ProductTree.ProductSeriesModel(item.name_series.Trim());
                        ProductSeriesModel2.SetParent(allModel.Children[indexLine].Children[indexQuerysedSeries]);
                        allModel.Children[indexLine].Children[indexQuerysedSeries].Children.Add(ProductSeriesModel2);

                        Lgr.Debug("3-level node name:" + item.name_series);
                    }
                }
            }
            // The root starts expanded and selected, so the tree opens on the whole catalogue.
            allModel.IsExpanded = true;
            allModel.IsSelected = true;

            return allModel;
        }

        /// <summary>
        /// 获取上岗证的学习状态
        /// </summary>
        public void GetCertificateStatus()
        {
            // Only when logged in: each catalogue row is replaced by the user's own copy of the
            // same certificate, matched by name, so the grid shows personal status and pass time.
            // Rows keep their order. Held entries are checked after studying ones, so a name found
            // in both lists ends up as the held copy; for example, row X that matches both a
            // studying X and a held X becomes the held X.
            if (lgCfg != null && lgCfg.IsLogin)
            {
                string persionalInfo = WebApiHelper.GetPersionalCert(lgCfg.UserName);
                PersonalInfo persInfo = JsonConvert.DeserializeObject<PersonalInfo>(persionalInfo);
                ObservableCollection<CertificateInfo> certInfos = new ObservableCollection<CertificateInfo>();
                for (int i = 0; i < CertificateItems.Count; i++)
                {
                    certInfos.Add(CertificateItems[i]);
                    foreach (CertificateInfo item in persInfo.LearningCert)
                    {
                        if (item.CertificateName == CertificateItems[i].CertificateName)
                        {
                            certInfos[i] = item;
                            break;
                        }
                    }
                    foreach (CertificateInfo item in persInfo.ObtainedCert)
                    {
                        if (item.CertificateName == CertificateItems[i].CertificateName)
                        {
                            certInfos[i] = item;
                            break;
                        }
                    }
                }
                CertificateItems = certInfos;

                // Any row whose status is blank or -- is shown as 未通过 (not passed), including rows
                // that were replaced by personal copies.
                foreach (CertificateInfo item in CertificateItems)
                {
                    if (string.IsNullOrWhiteSpace(item.CertificateStatus) || item.CertificateStatus.Trim() == "--")
                    {
                        item.CertificateStatus = "未通过";
                    }
                }
            }
        }
        /// <summary>
        /// 导入Excel到DataTable
        /// </summary>
        /// <returns></returns>
        private DataTable ImportExcel(string path)
        {
            // Reads the sheet 产品高级查找视图 of the given workbook (EPPlus, first row = column
            // names). Errors are logged and rethrown.
            try
            {
                DataTable dtNew = ExcelFile.Read(path, "产品高级查找视图");
                return dtNew;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 登录并获取上岗证个人数据
        /// </summary>
        /// <param name="obj"></param>
        private void LoginAndGetCertificate(object obj)
        {
            // Runs on its own thread with the restored config and sets IsLogin on that same
            // object, so the constructor's lgCfg sees the result. On success, personal data is
            // loaded before IsLogin is set. The completion flag is set before the buttons are
            // switched.
            LoginCfg loginInfo = obj as LoginCfg;
            if (ZALMETIXLogin(loginInfo.UserName, loginInfo.Password))
            {
                try
                {
                    GetPersonalCertificate(loginInfo.UserName);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
                loginInfo.IsLogin = true;

            }
            else
            {
                loginInfo.IsLogin = false;
            }
            isLoginCompleted = true;
            Login_or_Quit(loginInfo.IsLogin);
        }

        /// <summary>
        /// 获取个人上岗证数据
        /// </summary>
        /// <param name="domainAccount"></param>
        private void GetPersonalCertificate(string domainAccount)
        {
            // Fetches the user's profile and both personal lists as JSON and replaces PersInfo as
            // a whole.
            string persionalInfo = WebApiHelper.GetPersionalCert(domainAccount);
            PersInfo = JsonConvert.DeserializeObject<PersonalInfo>(persionalInfo);
        }

        /// <summary>
        /// 将Json格式数据转换为个人信息
        /// </summary>
        /// <param name="persionalInfo"></param>
        /// <returns></returns>
        private PersonalInfo ConvertJsonToPersionalInfo(string persionalInfo)
        {
            PersonalInfo persInfo = new PersonalInfo();
            persInfo.AccountName = "张三";
            persInfo.WorkNum = "00001";
            persInfo.PrimaryDp = "技术服务部";
            persInfo.SecondaryDp = "技术支持中心";
            persInfo.TertiaryDp = "产品支持部";
            persInfo.ObtainedCert = new ObservableCollection<CertificateInfo>();
            CertificateInfo ci = new CertificateInfo();
            ci.SeNo = "1";
            ci.CertificateName = "A2000上岗证";
            ci.CertificateType = "A";
            ci.LearningClaim = "必修";
            ci.CertificateStatus = "通过";
            ci.CertNo = "A20002018041100001";
            ci.Publisher = "u00002";
            ci.PublishTime = "2018-04-11";
            ci.PassTime = "2018-04-12";
            ci.ProdInfo = new ProductInfo();
            ci.ProdInfo.ProductGroup = "安全产品";
            ci.ProdInfo.ProductLine = "安全产品";
            ci.ProdInfo.ProductSeries = "SecCenter A2000";
            ci.ProdInfo.Products = "SecPath A2020;SecPath A2100";
            ci.Description = "A2000产品的上岗证";
            ci.LessonList = new ObservableCollection<LessonInfo>();
            ci.LessonList.Add(new LessonInfo() { LessonNum = "1", LessonName = "SecCenter A2000产品功能介绍", LessonLink = "http://lms.example/lds/course/courseRegist_view.do?ids=2c998fde57d74b970157e4f523c062b2", Status = "完成", LessonScore = "100", CompletedTime = "2018-04-12" });
            persInfo.ObtainedCert.Add(ci);

            persInfo.LearningCert = new ObservableCollection<CertificateInfo>();
            CertificateInfo learningCert = new CertificateInfo();
            learningCert.SeNo = "1";
            learningCert.CertificateName = "AR28上岗证";
            learningCert.CertificateType = "B";
            learningCert.LearningClaim = "选修";
            learningCert.CertificateStatus = "学习中";
            learningCert.CertNo = "AR28020180409";
            learningCert.Publisher = "u00002";
            learningCert.PublishTime = "2018-04-09";
            learningCert.PassTime = "";
            learningCert.ProdInfo = new ProductInfo();
            learningCert.ProdInfo.ProductGroup = "路由器产品 ";
            learningCert.ProdInfo.ProductLine = "中低端路由器";
            learningCert.ProdInfo.ProductSeries = "AR28系列";
            learningCert.ProdInfo.Products = "AR28-09;AR28-10";
            learningCert.Description = "AR28上产品的上岗证";
            learningCert.LessonList = new ObservableCollection<LessonInfo>();
            learningCert.LessonList.Add(new LessonInfo() { LessonNum = "1", LessonName = "8  路由器产品及解决方案", LessonLink = "http://lms.example/lds/course/courseRegist_view.do?ids=2c998fde5a466cfa015afed0b16b656b", Status = "学习中", LessonScore = "", CompletedTime = "" });
            persInfo.LearningCert.Add(learningCert);

            string json = JsonConvert.SerializeObject(persInfo);
            return persInfo;
        }

        /// <summary>
        /// Holds the last login failure message for the constructor to show. It starts empty, and
        /// only ZALMETIXLogin sets it.
        /// </summary>
        private static string loginAndGetDataError = string.Empty;
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        private bool ZALMETIXLogin(string userName, string password)
        {
            // Name and password are encrypted with SecretHelper before being sent. The result is
            // false on any failure, and failures store a message for the user in
            // loginAndGetDataError instead of throwing.
            bool isSucceeded = false;

            try
            {
                string userNameTmp = SecretHelper.EncryptPasswordStr(userName, false);
                string passwordTmp = SecretHelper.EncryptPasswordStr(password, false);

                // A null client means the service could not be reached, so the proxy hint is
                // stored and login fails.
                MaintenanceWebService.EvleliaWSSoapClient evleliaWs = MainQueryWsFactory.GetInstance();
                if (evleliaWs == null)
                {
                    loginAndGetDataError = "登录失败，请求服务异常,请检查网络是否畅通？\n请检查是否使用IE代理，并关闭IE代理！";
                    Lgr.Error(loginAndGetDataError);
                    return false;
                }
                Evlelia.CommonTools.CertificateQuery.MaintenanceWebService.EvleliaSoapHeader header = new MaintenanceWebService.EvleliaSoapHeader();
                header.UserName = "[cipher]PLACEHOLDER_WS_USERNAME";
                header.Password = "[cipher]PLACEHOLDER_WS_PASSWORD";
                try
                {
                    // Errors while closing the client are ignored so they cannot change a login
                    // result already received.
                    isSucceeded = evleliaWs.Login(header, userNameTmp, passwordTmp);
                    try
                    {
                        if (evleliaWs != null)
                        {
                            evleliaWs.Close();
                        }
                    }
                    catch
                    {
                    }
                }
                catch (Exception err)
                {
                    Lgr.Error(err);
                    evleliaWs.Abort();
                    // The message checks run in order: 407 (proxy authentication) first, then the
                    // server's failed-verification text or the word login, then sendtimeout.
                    // Anything else gets the general failure text.
                    if (err.Message.Contains("407"))
                    {
                        loginAndGetDataError = "登录失败，请求服务异常,请检查网络是否畅通？\n请检查是否使用IE代理，并关闭IE代理！";
                    }
                    else if (err.Message.Contains("登录验证失败") || err.Message.ToLower().Contains("login"))
                    {
                        loginAndGetDataError = "用户名或密码错误，登录失败！";
                    }
                    else if (err.Message.ToLower().Contains("sendtimeout"))
                    {
                        loginAndGetDataError = "网络异常，连接服务器超时，登录失败！";
                    }
                    else
                    {
                        loginAndGetDataError = "登录失败！";
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                loginAndGetDataError = @"登录失败，请求服务异常,请检查网络是否畅通？请检查是否使用IE代理，并关闭IE代理！";
            }
            return isSucceeded;
        }

        /// <summary>
        /// 加载登陆配置文件
        /// </summary>
        private LoginCfg LoadLoginInfo()
        {
            // Restores the login. With a config file, each of the four elements is decrypted; if
            // any of them cannot be read or parsed, the config is reset to defaults and the file
            // is rewritten with them. Without a file, a registry account of type 2 is treated as
            // logged in, with its name and password taken from the registry.
            LoginCfg loginCfg = new LoginCfg();
            if (File.Exists(loginInfoFile))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(loginInfoFile);
                    XmlElement rootElement = xmlDoc.DocumentElement;
                    XmlNodeList nodeListLog = rootElement.GetElementsByTagName("IsLogin");
                    XmlNodeList nodeListUserName = rootElement.GetElementsByTagName("UserName");
                    XmlNodeList nodeListPassword = rootElement.GetElementsByTagName("Password");
                    XmlNodeList nodeListIsSaveUserName = rootElement.GetElementsByTagName("IsSaveUserName");
                    // Only the first element with each name is read, matching the layout that
                    // SaveCfgXml writes.
                    loginCfg.IsLogin = bool.Parse(SecretHelper.DecryptPasswordStr(nodeListLog[0].InnerText));
                    loginCfg.UserName = SecretHelper.DecryptPasswordStr(nodeListUserName[0].InnerText);
                    loginCfg.Password = SecretHelper.DecryptPasswordStr(nodeListPassword[0].InnerText);
                    loginCfg.IsSaveUserName = bool.Parse(SecretHelper.DecryptPasswordStr(nodeListIsSaveUserName[0].InnerText));

                }
                catch (Exception ex)
                {
                    Lgr.Error("读取登录信息配置文件失败，原因：" + ex.ToString());
                    loginCfg.IsLogin = false;
                    loginCfg.UserName = "";
                    loginCfg.Password = "";
                    loginCfg.IsSaveUserName = false;
                    SaveCfgXml(loginCfg);
                }
            }
            else
            {
                string strAccountType = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                if (strAccountType == "2")
                {
                    loginCfg.IsLogin = true;
                    loginCfg.UserName = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
                    try
                    {

                        // The registry password is decrypted, the register code is removed from
                        // the result, and what remains is decrypted again. A failure is logged and
                        // the password is not filled in.
                        string accountPwd = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountPwdKey);
                        accountPwd = SecretHelper.DecryptPasswordStr(accountPwd);
                        string registerCode = _registryService.GetEvleliaRegisterCode();
                        loginCfg.Password = SecretHelper.DecryptPasswordStr(accountPwd.Replace(registerCode, ""));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                    }
                    loginCfg.IsSaveUserName = false;
                }
            }
            return loginCfg;
        }

        /// <summary>
        /// 保存登录信息到本地
        /// </summary>
        /// <param name="cfg"></param>
        public void SaveCfgXml(LoginCfg cfg)
        {
            // Writes the config file with a config root and four child elements, each value
            // encrypted with SecretHelper, overwriting the file on every save. Errors are only
            // logged, so callers carry on even if nothing was written.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                xmlDoc.AppendChild(xmldecl);
                XmlNode xmlNodeRoot = xmlDoc.CreateElement("config");
                xmlDoc.AppendChild(xmlNodeRoot);

                CreateNode(xmlDoc, xmlNodeRoot, "IsLogin", SecretHelper.EncryptPasswordStr(cfg.IsLogin.ToString(), false));
                CreateNode(xmlDoc, xmlNodeRoot, "UserName", SecretHelper.EncryptPasswordStr(cfg.UserName, false));
                CreateNode(xmlDoc, xmlNodeRoot, "Password", SecretHelper.EncryptPasswordStr(cfg.Password, false));
                CreateNode(xmlDoc, xmlNodeRoot, "IsSaveUserName", SecretHelper.EncryptPasswordStr(cfg.IsSaveUserName.ToString(), false));

                xmlDoc.Save(loginInfoFile);
            }
            catch (Exception ex)
            {
                Lgr.Error("保存维保查询登录配置信息出错，原因：" + ex.ToString());
            }
        }

        /// <summary>
        /// Appends one element with the given name and text under parentNode.
        /// </summary>
        public void CreateNode(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
        {
            XmlNode node = xmlDoc.CreateElement(name);
            node.InnerText = value;
            parentNode.AppendChild(node);
        }
        #endregion

        #region 将Json转换为数据库DataTable方法
        /// <summary>
        /// 将Json格式数据转换成数据库DataTable
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        private DataTable ConvertJsonToDBTable(string jsonData)
        {
            // Turns a JSON array of objects into a DataTable. Columns come from the first object's
            // keys and are typed by that object's values; each object then fills one row by key.
            // An object with no keys, or no rows at all, raises the empty-data error, which is
            // rethrown unchanged; every other failure becomes the format error.
            DataTable dtNew = new DataTable();
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer toArrayList = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Lifts the serializer's length limit so large responses are not rejected.
                toArrayList.MaxJsonLength = Int32.MaxValue;
                System.Collections.ArrayList outstandingArrayList = toArrayList.Deserialize<System.Collections.ArrayList>(jsonData);

                if (outstandingArrayList.Count > 0)
                {
                    // Each element must be a JSON object, which JavaScriptSerializer returns as
                    // Dictionary<string, object>; any other element makes the cast fail and ends
                    // in the format error. A key that the first object lacked also fails when its
                    // row is filled.
                    foreach (Dictionary<string, object> json in outstandingArrayList)
                    {
                        if (json.Keys.Count() == 0)
                        {
                            throw new Exception("您查询的数据为空！");
                        }
                        if (dtNew.Columns.Count == 0)
                        {
                            foreach (string item in json.Keys)
                            {
                                // A null value in the first object has no type, so GetType fails
                                // and the result is the format error.
                                dtNew.Columns.Add(item, json[item].GetType());
                            }
                        }

                        DataRow dr = dtNew.NewRow();
                        foreach (string item in json.Keys)
                        {
                            dr[item] = json[item];
                        }
                        dtNew.Rows.Add(dr);
                    }
                }
                if (dtNew.Rows.Count > 0)
                {
                    return dtNew;
                }
                else
                {
                    throw new Exception("您查询的数据为空！");
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // The empty-data case is recognised by its message, so it reaches the caller
                // unchanged.
                if (ex.Message.Contains("您查询的数据为空"))
                {
                    throw;
                }
                else
                {
                    throw new Exception("从服务器获取的数据格式错误！");
                }
                
            }
        }
        #endregion

        #region 将byte[]类型数据转换为字符串
        /// <summary>
        /// 将byte[]类型数据转换为字符串
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private string GetBytesToString(byte[] buffer)
        {
            // Reads a string back from BinaryFormatter bytes. The binder throws
            // SerializationException for every type it is asked to bind. The result is cast with
            // as, so anything that is not a string gives null.
            BinaryFormatter serializer = new BinaryFormatter();
            serializer.Binder = new StringOnlyBinder();
            string jsonData = serializer.Deserialize(new System.IO.MemoryStream(buffer)) as string;
            return jsonData;
        }

        /// <summary>
        /// 只允许反序列化字符串，拒绝其他所有类型
        /// </summary>
        private sealed class StringOnlyBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Rejects every assembly and type name it is given.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new System.Runtime.Serialization.SerializationException("不允许反序列化类型：" + typeName);
            }
        }


        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="zipData"></param>
        /// <returns></returns>
        private static byte[] DeCompress(byte[] zipData)
        {
            // Decompresses GZip data, using the compressed length as the read block size. Any
            // failure, including bad data, returns null instead of throwing.
            try
            {
                MemoryStream ms = new MemoryStream(zipData);
                System.IO.Stream compressStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);
                byte[] bytes = ExtractBytesFromStream(compressStream, zipData.Length);
                return bytes;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 从压缩流中读取数据
        /// </summary>
        /// <param name="zipStream"></param>
        /// <param name="dataBlock"></param>
        /// <returns></returns>
        private static byte[] ExtractBytesFromStream(System.IO.Stream zipStream, int dataBlock)
        {
            // Reads the stream to its end in blocks of dataBlock bytes. Before each read, the
            // buffer grows so it can hold one more block, and at the end it is trimmed to the
            // bytes actually read. Example: with dataBlock 100 and 250 output bytes, start grows
            // by each read count until it reaches 250, the next read returns 0, and the result has
            // 250 bytes. Errors are logged and give null.
            try
            {
                byte[] Bufdecrypte = null;
                int start = 0;
                while (true)
                {
                    System.Array.Resize(ref Bufdecrypte, start + dataBlock + 1);
                    int read = zipStream.Read(Bufdecrypte, start, dataBlock);
                    if (read == 0) break;
                    start += read;
                }
                System.Array.Resize(ref Bufdecrypte, start);

                return Bufdecrypte;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return null;
            }
        }
        #endregion
    }
}
