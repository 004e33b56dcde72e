/*
 * Holds the bindable state for two device checks and the description tree used by diagnosis
 * results. RebootCheckSession carries one device's identity, timing and advice text plus a list of
 * RebootCheckResultItem rows. DiagAnalysisSession carries a diagnosis file's names, collection
 * time, hardware summaries, success flags, two Visibility flags and two result lists.
 * DiagDescripNodeItem nests itself through Children to form a tree. Every notifying setter goes
 * through ObservableObject.Set, which assigns and raises PropertyChanged only when the new value
 * differs from the old one, so writing the same value again triggers no refresh.
 */
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// Session view-model for one reboot check; its text fields start with a placeholder or fixed
    /// text, so a bound view shows something before results arrive.
    /// </summary>
    public class RebootCheckSession : ObservableObject
    {
        #region Propertys

        private bool _isChoosed;
        /// <summary>
        /// Plain auto-property: assigning a new device raises no PropertyChanged, so bindings on
        /// TargetDevice keep the old value until something else refreshes them.
        /// </summary>
        public Device TargetDevice { get; set; }
        //功能框默认不选中
        public bool IsChoosed
        {
            get { return _isChoosed; }

            set
            {
                Set(() => IsChoosed, ref _isChoosed, value);
            }
        }

        private string _deviceName = string.Empty;
        //目标设备名称
        public string DeviceName
        {
            get { return _deviceName; }

            set
            {
                Set(() => DeviceName, ref _deviceName, value);
            }
        }


        private string _deviceIp = string.Empty;
        //设备IP
        public string DeviceIp
        {
            get { return _deviceIp; }

            set
            {
                Set(() => DeviceIp, ref _deviceIp, value);
            }
        }

        private string _deviceModel = string.Empty;
        //设备型号
        public string DeviceModel
        {
            get { return _deviceModel; }

            set
            {
                Set(() => DeviceModel, ref _deviceModel, value);
            }
        }

        /// <summary>
        /// "--" is the placeholder shown until DeviceVersion is filled; ProcessTime and DeviceTime
        /// start with the same text, while name, IP and model start empty.
        /// </summary>
        private string _deviceVersion = "--";
        //设备版本
        public string DeviceVersion
        {
            get { return _deviceVersion; }

            set
            {
                Set(() => DeviceVersion, ref _deviceVersion, value);
            }
        }

        private string _processTime = "--";
        //设备重启时间
        public string ProcessTime
        {
            get { return _processTime; }

            set
            {
                Set(() => ProcessTime, ref _processTime, value);
            }
        }

        private string _deviceTime = "--";
        //设备时间
        public string DeviceTime
        {
            get { return _deviceTime; }

            set
            {
                Set(() => DeviceTime, ref _deviceTime, value);
            }
        }

        /// <summary>
        /// Starts with a fixed issue description rather than empty text, so every session shows it
        /// unless a caller overwrites IssueDes.
        /// </summary>
        private string _issueDes = "S5820V2长时间运行可能会导致设备异常重启";
        //问题描述
        public string IssueDes
        {
            get { return _issueDes; }

            set
            {
                Set(() => IssueDes, ref _issueDes, value);
            }
        }

        private string _suggestion = string.Empty;
        //问题建议
        public string Suggestion
        {
            get { return _suggestion; }

            set
            {
                Set(() => Suggestion, ref _suggestion, value);
            }
        }

        /// <summary>
        /// Starts null, so a caller must assign a collection before rows can be added; adding or
        /// removing rows is reported by ObservableCollection itself, while replacing the whole
        /// collection is reported through this setter.
        /// </summary>
        private ObservableCollection<RebootCheckResultItem> _rebootCheckResultList;
        //诊断会话类型列表
        public ObservableCollection<RebootCheckResultItem> RebootCheckResultList
        {
            get { return _rebootCheckResultList; }

            set
            {
                // The property name is a string literal here, so renaming the property without
                // editing this string leaves bindings listening for a name that is never raised.
                Set("RebootCheckResultList", ref _rebootCheckResultList, value);
            }
        }

        #endregion
    }

    /// <summary>
    /// Session view-model for one analysed diagnosis file: the device and file it came from,
    /// extracted hardware summaries, whether analysis worked, and its results in a flat list or a
    /// level-one list.
    /// </summary>
    public class DiagAnalysisSession : ObservableObject
    {
        #region Propertys

        private bool _isChoosed;
        //功能框默认不选中
        public bool IsChoosed
        {
            get { return _isChoosed; }

            set
            {
                Set(() => IsChoosed, ref _isChoosed, value);
            }
        }

        private string _deviceName = string.Empty;
        //目标设备名称
        public string DeviceName
        {
            get { return _deviceName; }

            set
            {
                Set(() => DeviceName, ref _deviceName, value);
            }
        }

        private string _diagName = string.Empty;
        //诊断结果名称
        public string DiagName
        {
            get { return _diagName; }

            set
            {
                Set(() => DiagName, ref _diagName, value);
            }
        }


        private string _deviceIp = string.Empty;
        //设备IP
        public string DeviceIp
        {
            get { return _deviceIp; }

            set
            {
                Set(() => DeviceIp, ref _deviceIp, value);
            }
        }

        private string _sourceFileName = string.Empty;
        //源文件名
        public string SourceFileName
        {
            get { return _sourceFileName; }

            set
            {
                Set(() => SourceFileName, ref _sourceFileName, value);
            }
        }

        private string _destFileName = string.Empty;
        //目的文件名
        public string DestFileName
        {
            get { return _destFileName; }

            set
            {
                Set(() => DestFileName, ref _destFileName, value);
            }
        }

        private string _collectTime = string.Empty;
        //诊断结果收集时间
        public string CollectTime
        {
            get { return _collectTime; }

            set
            {
                Set(() => CollectTime, ref _collectTime, value);
            }
        }

        /// <summary>
        /// " —" (a leading space, then a dash) is the placeholder for the four hardware summaries
        /// until analysis fills them; ErrorInfo and DiagTool start empty instead.
        /// </summary>
        private string _deviceInformation = " —";
        //设备信息
        public string DeviceInformation
        {
            get { return _deviceInformation; }

            set
            {
                Set(() => DeviceInformation, ref _deviceInformation, value);
            }
        }

        private string _cpuInfo = " —";
        //CPU信息
        public string CpuInfo
        {
            get { return _cpuInfo; }

            set
            {
                // Uses the string overload of Set like the other hardware fields, so the literal
                // must match the property name for bindings to update.
                Set("CpuInfo", ref _cpuInfo, value);
            }
        }

        private string _memoryInfo = " —";
        //内存信息
        public string MemoryInfo
        {
            get { return _memoryInfo; }

            set
            {
                Set("MemoryInfo", ref _memoryInfo, value);
            }
        }

        private string _storageInfo = " —";
        //存储空间信息
        public string StorageInfo
        {
            get { return _storageInfo; }

            set
            {
                Set("StorageInfo", ref _storageInfo, value);
            }
        }

        private string _errorInfo = string.Empty;
        //报错信息
        public string ErrorInfo
        {
            get { return _errorInfo; }

            set
            {
                Set("ErrorInfo", ref _errorInfo, value);
            }
        }

        private string _diagTool = string.Empty;
        //使用工具
        public string DiagTool
        {
            get { return _diagTool; }

            set
            {
                Set("DiagTool", ref _diagTool, value);
            }
        }

        /// <summary>
        /// Defaults to true, so a session that never records a result reads as successful; a failed
        /// analysis has to set false explicitly.
        /// </summary>
        private bool _analysisSuccess = true;
        //诊断结果类型信息
        public bool AnalysisSuccess
        {
            get { return _analysisSuccess; }

            set
            {
                Set(() => AnalysisSuccess, ref _analysisSuccess, value);
            }
        }

        /// <summary>
        /// Starts false; the code creating the session decides whether the diagnosis file counts as
        /// temporary.
        /// </summary>
        private bool _isTempDiagFile;
        //诊断结果类型信息
        public bool IsTempDiagFile
        {
            get { return _isTempDiagFile; }

            set
            {
                Set(() => IsTempDiagFile, ref _isTempDiagFile, value);
            }
        }

        /// <summary>
        /// Starts Collapsed, so anything bound to IsNewNet is hidden by default.
        /// </summary>
        private Visibility _isNewNet = Visibility.Collapsed;
        public Visibility IsNewNet
        {
            get { return _isNewNet; }

            set
            {
                Set(() => IsNewNet, ref _isNewNet, value);
            }
        }

        /// <summary>
        /// Left at default(Visibility), which is Visibility.Visible. IsNewNet and IsNormalNet are
        /// independent fields, so switching between them means setting both, otherwise both can
        /// show or both hide.
        /// </summary>
        private Visibility _isNormalNet;
        public Visibility IsNormalNet
        {
            get { return _isNormalNet; }

            set
            {
                Set(() => IsNormalNet, ref _isNormalNet, value);
            }
        }

        /// <summary>
        /// Starts null until the analysis assigns a collection; changes to its rows notify through
        /// ObservableCollection, replacement through this setter.
        /// </summary>
        private ObservableCollection<DiagAnalysisResultItem> _diagAnalysisResultList;
        //诊断分析结果列表
        public ObservableCollection<DiagAnalysisResultItem> DiagAnalysisResultList
        {
            get { return _diagAnalysisResultList; }

            set
            {
                Set("DiagAnalysisResultList", ref _diagAnalysisResultList, value);
            }
        }

        /// <summary>
        /// Starts null like DiagAnalysisResultList; replacing it as a whole raises PropertyChanged
        /// for NewNetLevel1List.
        /// </summary>
        private ObservableCollection<DiagAnalysisNewNetListBoxItem> _newNetLevel1List;
        //新版诊断分析结果列表
        public ObservableCollection<DiagAnalysisNewNetListBoxItem> NewNetLevel1List
        {
            get { return _newNetLevel1List; }

            set
            {
                Set("NewNetLevel1List", ref _newNetLevel1List, value);
            }
        }
        #endregion
    }

    /// <summary>
    /// 诊断描述树对象
    /// </summary>
    public class DiagDescripNodeItem : ObservableObject
    {
        //构造方法
        public DiagDescripNodeItem()
        {
            // Children is created here so a fresh node can take child nodes at once; it is a plain
            // List with an unnotifying setter, so nodes added or swapped after binding are not
            // seen by the view, and the tree should be complete before it is shown.
            Children = new System.Collections.Generic.List<DiagDescripNodeItem>();
        }

        private string _descripContent = string.Empty;
        //描述
        public string DescripContent
        {
            get
            {
                return _descripContent;
            }

            set
            {
                Set(() => DescripContent, ref _descripContent, value);
            }
        }

        private string _solutionContent = string.Empty;
        //解决方案
        public string SolutionContent
        {
            get
            {
                return _solutionContent;
            }

            set
            {
                Set(() => SolutionContent, ref _solutionContent, value);
            }
        }


        /// <summary>
        /// Starts false so nodes render collapsed; setting true raises PropertyChanged so a bound
        /// tree can expand the node.
        /// </summary>
        private bool _isExpanded;
        //是否需要展开，默认收缩
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                Set(() => IsExpanded, ref _isExpanded, value);
            }
        }

        /// <summary>
        /// Selection flag for the node; like IsExpanded it raises PropertyChanged only when the
        /// value actually changes.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }

        /// <summary>
        /// Category text kept beside DescripContent and SolutionContent; all three start empty
        /// rather than null.
        /// </summary>
        private string _classContent = string.Empty;
        //分类
        public string ClassContent
        {
            get
            {
                return _classContent;
            }

            set
            {
                Set(() => ClassContent, ref _classContent, value);
            }
        }

        //子节点
        public System.Collections.Generic.List<DiagDescripNodeItem> Children { get; set; }
    }

}
