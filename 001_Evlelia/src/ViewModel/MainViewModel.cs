/*
 * The shell's view model. LoadModules composes the IBusinessLoad exports of the Evlelia.*.dll files
 * beside the program with MEF, starts each (Init) and lists it as a BusinessItem. A
 * ModuleActivateRequestMessageEx (page type) or ModuleActivateRequestMessage (identify tag) shows that
 * module's Content in place of the home view. Before the window closes every module is asked
 * CanCloseApplication; on exit each is stopped (UnInit). The commands open the registration/activation,
 * engineer login and about dialogs. At start IS_REGEDIT is read back from what a successful
 * activation stored (RegisterPath: IsRegister and this machine's code as SerialNumber).
 * ModulePageType.CloudSync opens the shell's own cloud-sync page (CloudSyncView). A home tile whose
 * module's Type is a layout kind finds it by its identify tag (TileIdentifyTags). The title bar's skin
 * entry lists the skins (SelectSkinView); a chosen one is previewed, stored and sent (SwitchSkinMessage).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Evlelia.Common.IFrame;
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Model;
using Evlelia.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;

namespace Evlelia.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainViewModel));
        private readonly INotifyService _notifyService;
        private readonly IConfigService _configService;
        private readonly Dictionary<BusinessItem, IBusinessLoad> _loads = new Dictionary<BusinessItem, IBusinessLoad>();
        private CompositionContainer _container;

        [ImportMany(typeof(IBusinessLoad))]
        public IEnumerable<IBusinessLoad> BusinessLoads { get; set; }

        public ObservableCollection<BusinessItem> BusinessItems { get; } = new ObservableCollection<BusinessItem>();

        private BusinessItem _selectedItem;
        public BusinessItem SelectedItem
        {
            get { return _selectedItem; }
            set { Set(() => SelectedItem, ref _selectedItem, value); }
        }

        private bool _isShowHomeView = true;
        public bool IsShowHomeView
        {
            get { return _isShowHomeView; }
            set
            {
                if (Set(() => IsShowHomeView, ref _isShowHomeView, value))
                {
                    Messenger.Default.Send(new IsShowHomeViewMessage(value));
                }
            }
        }

        public MainViewModel(INotifyService notifyService, IRegistryService registryService, IConfigService configService)
        {
            _notifyService = notifyService;
            _configService = configService;
            try
            {
                string code = registryService.GetEvleliaRegisterCode();
                Constants.IS_REGEDIT = registryService.GetKeyValue(Constants.RegisterPath, Constants.IsRegisterKey) == "true" &&
                                       registryService.GetKeyValue(Constants.RegisterPath, Constants.SerialNumberKey) == code;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            Messenger.Default.Register<ModuleActivateRequestMessageEx>(this, m => Activate(m.Type == ModulePageType.CloudSync ? CloudSyncItem : TileItem(m.Type)));
            Messenger.Default.Register<ModuleActivateRequestMessage>(this, m => Activate(BusinessItems.FirstOrDefault(i => Equals(i.BizTag, m.IdentifyTag))));
        }

        /// <summary>Composes and starts the modules found in dir; a module that fails to start is logged and left out.</summary>
        public void LoadModules(string dir)
        {
            _container = new CompositionContainer(new DirectoryCatalog(dir, "Evlelia.*.dll"));
            _container.ComposeParts(this);
            foreach (IBusinessLoad load in BusinessLoads.OrderBy(l => l.GetBusinessMeunLevel()))
            {
                try
                {
                    load.Init();
                    var item = new BusinessItem
                    {
                        BizName = load.GetBusinessName(),
                        BizIconUrl = load.GetBusinessIconUrl(),
                        BizMenuLevel = load.GetBusinessMeunLevel(),
                        BizIcon = load.GetBusinessIcon(),
                        BizSelectedIcon = load.GetSelectedBusinessIcon(),
                        BizTag = load.GetBusinessIdentifyTag(),
                        BizPageType = load.Type,
                    };
                    _loads[item] = load;
                    BusinessItems.Add(item);
                    Lgr.Info("module loaded: " + item);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
            }
        }

        /// <summary>
        /// Home tiles whose module's Type is a layout kind (017 DataCollector, 012 CommonPage, 016 ContentFrame,
        /// 015 SubPageData): the module's field that its GetBusinessIdentifyTag() returns.
        /// </summary>
        private static readonly Dictionary<ModulePageType, string> TileIdentifyTags = new Dictionary<ModulePageType, string>
        {
            { ModulePageType.TroubleShooting, "Evlelia.TroubleShooting.Util.Helper.TroubleShootingIdentifyTag" },
            { ModulePageType.Console, "Evlelia.Console.Util.Helper.ConsoleIdentifyTag" },
            { ModulePageType.PilotDeployment, "Evlelia.PilotDeployment.Util.Helper.PilotDeploymentIdentifyTag" },
            { ModulePageType.Maintenance, "Evlelia.Maintenance.Util.Helper.MaintenanceIdentifyTag" },
        };

        /// <summary>The module a home tile opens: by its identify tag where TileIdentifyTags names it, else by page type.</summary>
        private BusinessItem TileItem(ModulePageType type)
        {
            string tag;
            if (!TileIdentifyTags.TryGetValue(type, out tag))
            {
                return BusinessItems.FirstOrDefault(i => i.BizPageType == type);
            }
            int dot = tag.LastIndexOf('.');
            return BusinessItems.FirstOrDefault(i =>
            {
                Type helper = _loads[i].GetType().Assembly.GetType(tag.Substring(0, dot));
                return helper != null && Equals(i.BizTag, helper.GetField(tag.Substring(dot + 1)).GetValue(null));
            });
        }

        private BusinessItem _cloudSyncItem;
        /// <summary>The shell's own cloud-sync page, shown like a module's content.</summary>
        private BusinessItem CloudSyncItem
        {
            get { return _cloudSyncItem ?? (_cloudSyncItem = new BusinessItem { BizName = "云同步", BizPageType = ModulePageType.CloudSync, BizContent = new CloudSyncView() }); }
        }

        private void Activate(BusinessItem item)
        {
            if (item == null)
            {
                _notifyService.ShowInfo("该模块未安装！");
                return;
            }
            if (item.BizContent == null)
            {
                item.BizContent = _loads[item].Content;
            }
            SelectedItem = item;
            IsShowHomeView = false;
        }

        /// <summary>False when a module refuses (its message is shown).</summary>
        public bool CanCloseApplication()
        {
            foreach (IBusinessLoad load in _loads.Values)
            {
                string msg = string.Empty;
                if (!load.CanCloseApplication(ref msg))
                {
                    _notifyService.ShowInfo(msg);
                    return false;
                }
            }
            return true;
        }

        public override void Cleanup()
        {
            foreach (IBusinessLoad load in _loads.Values)
            {
                try
                {
                    load.UnInit();
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
            }
            _loads.Clear();
            if (_container != null)
            {
                _container.Dispose();
                _container = null;
            }
            base.Cleanup();
        }

        private RelayCommand _showHomeCommand;
        public RelayCommand ShowHomeCommand
        {
            get { return _showHomeCommand ?? (_showHomeCommand = new RelayCommand(() => IsShowHomeView = true)); }
        }

        private RelayCommand _showRegisterCommand;
        public RelayCommand ShowRegisterCommand
        {
            get
            {
                return _showRegisterCommand ?? (_showRegisterCommand = new RelayCommand(() =>
                {
                    var win = new EvleliaRegistersView();
                    ((EvleliaRegistersViewModel)win.DataContext).InitParam(win);
                    _notifyService.ShowPopupEx(win);
                }));
            }
        }

        private RelayCommand<int> _showLoginCommand;
        /// <summary>Parameter: 1 star channel engineer, 2 domain-account engineer (EvleliaLoginViewModel.InitParam).</summary>
        public RelayCommand<int> ShowLoginCommand
        {
            get
            {
                return _showLoginCommand ?? (_showLoginCommand = new RelayCommand<int>(userType =>
                {
                    var win = new EvleliaLoginView();
                    ((EvleliaLoginViewModel)win.DataContext).InitParam(win, userType);
                    _notifyService.ShowPopupEx(win);
                }));
            }
        }

        private RelayCommand _showSelectSkinCommand;
        /// <summary>The title bar's skin entry: the skins (SelectSkinView) in a dialog.</summary>
        public RelayCommand ShowSelectSkinCommand
        {
            get
            {
                return _showSelectSkinCommand ?? (_showSelectSkinCommand = new RelayCommand(() =>
                    _notifyService.ShowPopup(new Window { Title = "选择皮肤", Content = new SelectSkinView(), SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize })));
            }
        }

        private RelayCommand<SkinType> _selectSkinCommand;
        /// <summary>A skin chosen in SelectSkinView: previewed (PrevSkinView), stored for the next start and sent to the views.</summary>
        public RelayCommand<SkinType> SelectSkinCommand
        {
            get
            {
                return _selectSkinCommand ?? (_selectSkinCommand = new RelayCommand<SkinType>(skin =>
                {
                    var win = new PrevSkinView();
                    ((PrevSkinViewModel)win.DataContext).InitParam(win, skin);
                    _notifyService.ShowPopupEx(win);
                    _configService.SetSkinType(skin);
                    Messenger.Default.Send(new SwitchSkinMessage(skin));
                }));
            }
        }

        private RelayCommand _showAboutCommand;
        public RelayCommand ShowAboutCommand
        {
            get { return _showAboutCommand ?? (_showAboutCommand = new RelayCommand(() => _notifyService.ShowPopup(new AboutView()))); }
        }
    }
}
