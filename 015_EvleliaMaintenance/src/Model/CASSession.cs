/*
 * Bindable record of one trunk device's diagnosis session. It holds the device's identity, the
 * source and destination file names of its uploaded diagnostic file and that file's time, and
 * summary strings for fingerprint, CPU, memory and storage. It also keeps any error text, the tool
 * used, and the analysis outcome with two result collections. New-network and old-network flows
 * are marked by two separate Visibility properties that do not affect each other. Properties
 * notify through MvvmLight's Set, some by expression and some by a string name.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using System.Windows;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 诊断管理Cas干线设备单选
    /// </summary>
    public class CASSession : ObservableObject
    {
 
        /// <summary>
        /// 诊断分析全局弹窗全选CheckBox是否选中（表示是否进行分析）
        /// </summary>
        private bool _isChoosed;
        /// <summary>
        /// Only stored and announced here; CASSession does not update other sessions or any
        /// select-all state when it changes.
        /// </summary>
        public bool IsChoosed
        {
            get
            {
                return _isChoosed;
            }
            set
            {
                Set(() => IsChoosed, ref _isChoosed, value);
            }
        }


        #region 设备信息

        /// <summary>
        /// 设备名，非模板名
        /// </summary>
        private string _deviceName = string.Empty;
        /// <summary>
        /// Empty string by default, like the other identity and file fields, so bindings never see
        /// null here.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
            set
            {
                Set(() => DeviceName, ref _deviceName, value);
            }
        }

        private string _diagName = string.Empty;
        public string DiagName
        {
            get
            {
                return _diagName;
            }
            set
            {
                Set(() => DiagName, ref _diagName, value);
            }
        }

        /// <summary>
        /// 设备IP
        /// </summary>
        private string _deviceIp = string.Empty;
        public string DeviceIp
        {
            get { return _deviceIp; }
            set
            {
                Set(() => DeviceIp, ref _deviceIp, value);
            }
        }
        #endregion

        #region 文件和路径

        /// <summary>
        /// 文件上传ftp路径
        /// </summary>
        private string _sourceFileName = string.Empty;
        public string SourceFileName
        {
            get
            {
                return _sourceFileName;
            }
            set
            {
                Set(() => SourceFileName, ref _sourceFileName, value);
            }
        }

        /// <summary>
        /// 将文件上传至文件目录
        /// </summary>
        private string _destFileName = string.Empty;
        public string DestFileName
        {
            get
            {
                return _destFileName;
            }
            set
            {
                Set(() => DestFileName, ref _destFileName, value);
            }
        }

        /// <summary>
        /// 上传的诊断文件的生成时间
        /// </summary>
        private string _collectTime = string.Empty;
        public string CollectTime
        {
            get
            {
                return _collectTime;
            }
            set
            {
                Set(() => CollectTime, ref _collectTime, value);
            }
        }

        #endregion

        #region 设备基础信息

        /// <summary>
        /// 设备指纹，主要包括厂家版本信息，机框类型，槽位类型，槽位信息
        /// </summary>
        private string _deviceInformation = " —";
        /// <summary>
        /// The base-information strings start as a space and an em dash, which is what the view
        /// shows until real values are assigned.
        /// </summary>
        public string DeviceInformation
        {
            get
            {
                return _deviceInformation;
            }
            set
            {
                Set(() => DeviceInformation, ref _deviceInformation, value);
            }
        }

        private string _cpuInfo = " —";
        /// <summary>
        /// CPU利用率信息
        /// </summary>
        public string CpuInfo
        {
            get
            {
                return _cpuInfo;
            }
            set
            {
                // String-name overload: the string must match the property name exactly or bound
                // views will not refresh, so renaming the property means changing this string too.
                // The same holds for MemoryInfo, StorageInfo, ErrorInfo, DiagTool and the two
                // collections.
                Set("CpuInfo", ref _cpuInfo, value);
            }
        }
        private string _memoryInfo = " —";
        /// <summary>
        /// 内存利用率信息
        /// </summary>
        public string MemoryInfo
        {
            get
            {
                return _memoryInfo;
            }
            set
            {
                Set("MemoryInfo", ref _memoryInfo, value);
            }
        }
        private string _storageInfo = " —";
        /// <summary>
        /// 硬盘利用率信息
        /// </summary>
        public string StorageInfo
        {
            get
            {
                return _storageInfo;
            }
            set
            {
                Set("StorageInfo", ref _storageInfo, value);
            }
        }
        /// <summary>
        /// 诊断过程出错信息
        /// </summary>
        private string _errorInfo = string.Empty;
        public string ErrorInfo
        {
            get
            {
                return _errorInfo;
            }
            set
            {
                Set("ErrorInfo", ref _errorInfo, value);
            }
        }

        private string _diagTool = string.Empty;
        public string DiagTool
        {
            get
            {
                return _diagTool;
            }
            set
            {
                Set("DiagTool", ref _diagTool, value);
            }
        }
        #endregion

        #region 分析结果信息

        /// <summary>
        /// Defaults to true, so a session counts as successful until something sets it to false.
        /// </summary>
        private bool _analysisSuccess = true;
        /// <summary>
        /// 分析是否成功
        /// </summary>
        public bool AnalysisSuccess
        {
            get
            {
                return _analysisSuccess;
            }
            set
            {
                Set(() => AnalysisSuccess, ref _analysisSuccess, value);
            }
        }

        /// <summary>
        /// 是否为临时诊断文件
        /// </summary>
        private bool _isTempDiagFile;
        public bool IsTempDiagFile
        {
            get
            {
                return _isTempDiagFile;
            }
            set
            {
                Set(() => IsTempDiagFile, ref _isTempDiagFile, value);
            }
        }

        /// <summary>
        /// Collapsed by default, so the new-network part starts hidden.
        /// </summary>
        private Visibility _isNewNet = Visibility.Collapsed;
        /// <summary>
        /// 是否为新网流程
        /// </summary>
        public Visibility IsNewNet
        {
            get
            {
                return _isNewNet;
            }
            set
            {
                Set(() => IsNewNet, ref _isNewNet, value);
            }
        }

        /// <summary>
        /// Has no initializer, so it starts as Visible, the zero value of Visibility, and the
        /// old-network part shows by default. The two flags are not linked, so switching flows
        /// means setting both.
        /// </summary>
        private Visibility _isNormalNet;
        /// <summary>
        /// 是否为老网流程
        /// </summary>
        public Visibility IsNormalNet
        {
            get
            {
                return _isNormalNet;
            }
            set
            {
                Set(() => IsNormalNet, ref _isNormalNet, value);
            }
        }

        /// <summary>
        /// 诊断分析结果
        /// </summary>
        private ObservableCollection<CASInspectionResultItem> _cASInspectionResultList;
        /// <summary>
        /// Null until assigned. Replacing the whole collection raises a change here, while adds and
        /// removes inside an existing collection are reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<CASInspectionResultItem> CASInspectionResultList
        {
            get
            {
                return _cASInspectionResultList;
            }
            set
            {
                Set("CASInspectionResultList", ref _cASInspectionResultList, value);
            }
        }

        /// <summary>
        /// Also null until assigned, with the same split between replacing and editing as the list
        /// above.
        /// </summary>
        private ObservableCollection<DiagAnalysisNewNetListBoxItem> _newNetLevel1List;
        /// <summary>
        /// 诊断分析结果
        /// </summary>
        public ObservableCollection<DiagAnalysisNewNetListBoxItem> NewNetLevel1List
        {
            get
            {
                return _newNetLevel1List;
            }
            set
            {
                Set("NewNetLevel1List", ref _newNetLevel1List, value);
            }
        }

        /// <summary>
        /// Null by default, unlike the empty-string fields above.
        /// </summary>
        private string _content;
        /// <summary>
        /// 读取datagrid底部按钮内容
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                Set(() => Content, ref _content, value);
            }
        }
        #endregion
    }
}
