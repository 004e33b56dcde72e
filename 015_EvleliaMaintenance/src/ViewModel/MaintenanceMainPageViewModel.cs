/*
 * Builds the tab list for the maintenance main page and tracks which tab is selected. It also
 * sends the selection back to the first tab when a gated tab is chosen without the matching
 * registration flags. The constructor stores the notify service in a static field and fills
 * TabItemDataList before it registers two Messenger handlers, because both handlers index into
 * that list with SelectedIndex. The view model also exposes one table control shared by all
 * instances and a set of label strings taken from Constants as bindable properties.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.Model;
using log4net;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Maintenance.View.Controls;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// 维护主页面ViewModel
    /// </summary>
    public class MaintenanceMainPageViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MaintenanceMainPageViewModel));
        /// <summary>
        /// Static and created once for the type, so every instance of this view model hands out the
        /// same control object through MainTableControl.
        /// </summary>
        private static readonly UserControlTableControl _mainTableControl = new UserControlTableControl();
        public const string WelcomeTitlePropertyName = "WelcomeTitle";
        /// <summary>
        /// Static, so each new instance overwrites the value stored by the previous one.
        /// </summary>
        private static INotifyService _notifyService;  //记录当前实例化的对象

        /// <summary>
        /// Zero-based position in TabItemDataList. It starts at 0, which is the first tab.
        /// </summary>
        private int _selectedIndex;  //记录tabcontrol选中项的索引号

        public string WelcomeTitle
        {
            get { return _welcomeTitle; }

            set
            {
                // Returning early on an equal value stops PropertyChanged from being raised when
                // nothing changed.
                if (_welcomeTitle == value)
                {
                    return;
                }

                _welcomeTitle = value;
                RaisePropertyChanged(WelcomeTitlePropertyName);
            }
        }

        private string _welcomeTitle = string.Empty;  
        private ObservableCollection<TabItemList> _tabItemDataList = new ObservableCollection<TabItemList>();

        //字符串中文资源定义，避免使用代码硬编码中文
        private string _techAnnounce = Constants.TechAnnounce;
        private string _secCheck = Constants.SecCheck;
        private string _diagAnalysis = Constants.DiagAnalysis;
        private string _vCFCAnalysis = Constants.VCFCAnalysis;
        private string _cASAutoInspection = Constants.CASAutoInspection;
        private string _cASConfigureCheck = Constants.CASConfigureCheck;
        private string _logReceive = Constants.LogReceive;
        private string _logDownload = Constants.LogDownload;
        private string _trackTrafic = Constants.TrackTrafic;
        private string _switchDeviceAnalysis = Constants.SwitchDeviceAnalysis;
        private string _linkCheck = Constants.LinkCheck;
        private string _iMCInspection = Constants.IMCInspection;
        private string _vcfcTechAnno = Constants.VCFCTechAnno;
        private string _policyMerge = Constants.PolicyMerge;
        private string _serverInspection = Constants.ServerInspection;

        public MaintenanceMainPageViewModel(INotifyService notifyService)
        {
            _notifyService = notifyService;  //将外部参数notifyService赋值给静态类属性_notifyService
            // The list has to exist before the handlers below run, since they read
            // TabItemDataList[SelectedIndex]. That read needs SelectedIndex to be within 0–13 for
            // the 14 tabs.
            GetTabItemData();
            // The false argument registers the recipient without keeping it alive. The handler
            // compares the selected tab's name against a string literal rather than against
            // Constants.TrackTrafic.
            Messenger.Default.Register<TrackTrafficActivateRequestMessage>(this, false, m =>
            {
                if (TabItemDataList[SelectedIndex].TabItemName =="轨道交通")
                {
                    // The selection is kept only when both flags are true. For example, if
                    // IS_CHANNEL_REGEDIT is true and IS_ZALMETIX_REGEDIT is false, the condition
                    // holds and the first tab is selected.
                    if (!Constants.IS_CHANNEL_REGEDIT || !Constants.IS_ZALMETIX_REGEDIT)
                    {
                        SelectedIndex = 0;
                    }
                }
            });
           
            Messenger.Default.Register<ServerInspectionRequestMessage>(this, false, m =>
            {
                // Same pattern as the handler above, but it checks a different literal tab name.
                if (TabItemDataList[SelectedIndex].TabItemName == "H3C服务器巡检")
                {
                    // Only the IS_ZALMETIX_REGEDIT flag gates this tab.
                    if (!Constants.IS_ZALMETIX_REGEDIT)
                    {
                        SelectedIndex = 0;
                    }
                }
            });
        }

        //定义索引号属性
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            // Set writes the field and raises PropertyChanged only when the new value differs from
            // the stored one. This lets the bound tab control and the handlers above both move the
            // selection.
            set { Set("SelectedIndex", ref _selectedIndex, value); }
        }

        public ObservableCollection<TabItemList> TabItemDataList
        {
            get { return _tabItemDataList; }
            set { Set("TabItemDataList", ref _tabItemDataList, value); }
        }

        /// <summary>
        /// 注册Tab头对象数据
        /// </summary>
        private void GetTabItemData()
        {
            // Replaces the collection through the property setter so bindings see the new list.
            // Position in the list is the tab index used by SelectedIndex, while
            // ListBoxSelectIndex is a separate value: it starts at 0, skips 1 and then runs 2–14.
            // IsZALMETIX is true for five entries. VCFCTechAnno has a label property but no tab
            // here.
            TabItemDataList = new ObservableCollection<TabItemList>()
            {
                new TabItemList(){TabItemName = Constants.TechAnnounce, ListBoxSelectIndex = 0,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.SecCheck, ListBoxSelectIndex = 2,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.DiagAnalysis, ListBoxSelectIndex = 3,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.VCFCAnalysis, ListBoxSelectIndex = 4,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.CASAutoInspection, ListBoxSelectIndex = 5,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.CASConfigureCheck, ListBoxSelectIndex = 6,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.SwitchDeviceAnalysis, ListBoxSelectIndex = 7,IsZALMETIX=true},
                new TabItemList(){TabItemName = Constants.LinkCheck, ListBoxSelectIndex = 8,IsZALMETIX=true},
                new TabItemList(){TabItemName = Constants.LogReceive, ListBoxSelectIndex = 9,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.LogDownload, ListBoxSelectIndex = 10,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.TrackTrafic, ListBoxSelectIndex = 11,IsZALMETIX=true},
                new TabItemList(){TabItemName = Constants.IMCInspection, ListBoxSelectIndex = 12,IsZALMETIX=true},
                new TabItemList(){TabItemName = Constants.PolicyMerge, ListBoxSelectIndex = 13,IsZALMETIX=false},
                new TabItemList(){TabItemName = Constants.ServerInspection, ListBoxSelectIndex = 14,IsZALMETIX=true}
            };
        }

        /// <summary>
        /// 实例化表格控件
        /// </summary>
        public UserControlTableControl MainTableControl
        {
            // Returns the shared static control. A new control is created only if that field is
            // null, and this fallback is not stored, so each such call gets a different object.
            get
            {
                if (_mainTableControl != null)
                {
                    return _mainTableControl;
                }
                return new UserControlTableControl();
            }
        }
        
        //中文资源属性定义，方便绑定页面这里绑定属性，也方便其他人员翻译
        public string TechAnnounce
        {
            // Each label property starts from its Constants value. Its setter uses Set, so a
            // changed label text notifies the bound view, and assigning an equal string does
            // nothing.
            get { return _techAnnounce; }
            set
            {
                Set("TechAnnounce", ref _techAnnounce, value);
            }
        }
        public string SecCheck
        {
            get { return _secCheck; }
            set
            {
                Set("SecCheck", ref _secCheck, value);
            }
        }
        public string DiagAnalysis
        {
            get { return _diagAnalysis; }
            set
            {
                Set("DiagAnalysis", ref _diagAnalysis, value);
            }
        }
        public string VCFCAnalysis
        {
            get { return _vCFCAnalysis; }
            set
            {
                Set("VCFCAnalysis", ref _vCFCAnalysis, value);
            }
        }
        public string CASAutoInspection
        {
            get { return _cASAutoInspection; }
            set
            {
                Set("CASAutoInspection", ref _cASAutoInspection, value);
            }
        }
        public string CASConfigureCheck
        {
            get { return _cASConfigureCheck; }
            set
            {
                Set("CASConfigureCheck", ref _cASConfigureCheck, value);
            }
        }
        public string LogReceive
        {
            get { return _logReceive; }
            set
            {
                Set("LogReceive", ref _logReceive, value);
            }
        }
        public string LogDownload
        {
            get { return _logDownload; }
            set
            {
                Set("LogDownload", ref _logDownload, value);
            }
        }
        /// <summary>
        /// The label uses the TrackTrafic constant, while the TrackTrafficActivateRequestMessage
        /// handler matches the selected tab by a literal name instead.
        /// </summary>
        public string TrackTrafic
        {
            get { return _trackTrafic; }
            set
            {
                Set("TrackTrafic", ref _trackTrafic, value);
            }
        }
        public string SwitchDeviceAnalysis
        {
            get { return _switchDeviceAnalysis; }
            set
            {
                Set("SwitchDeviceAnalysis", ref _switchDeviceAnalysis, value);
            }
        }
        public string LinkCheck
        {
            get { return _linkCheck; }
            set
            {
                Set("LinkCheck", ref _linkCheck, value);
            }
        }
        public string IMCInspection
        {
            get { return _iMCInspection; }
            set
            {
                Set("IMCInspection", ref _iMCInspection, value);
            }
        }
        public string VCFCTechAnno
        {
            get { return _vcfcTechAnno; }
            set
            {
                Set("VCFCTechAnno", ref _vcfcTechAnno, value);
            }
        }
        public string PolicyMerge
        {
            get { return _policyMerge; }
            set
            {
                Set("PolicyMerge", ref _policyMerge, value);
            }
        }
        /// <summary>
        /// The ServerInspection tab is the last entry in TabItemDataList and is one of the two tabs
        /// whose selection the constructor's handlers can reset to 0.
        /// </summary>
        public string ServerInspection
        {
            get { return _serverInspection; }
            set
            {
                Set("ServerInspection", ref _serverInspection, value);
            }
        }
    }
}
