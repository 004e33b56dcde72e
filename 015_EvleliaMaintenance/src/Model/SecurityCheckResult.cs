/*
 * Bindable result of a security check for one device: version, model, IP, name, checked file name,
 * a selection flag and the list of per-item results. Each setter goes through MvvmLight's Set,
 * which stores the value and raises PropertyChanged only when it differs from the current one.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace Evlelia.Maintenance.Model
{
    public class SecurityCheckResult : ObservableObject
    {
        private bool _isChoosed; //是否是选择的结果

        public bool IsChoosed
        {
            get { return _isChoosed; }
            set { Set(() => this.IsChoosed, ref _isChoosed, value); }
        }

        private string _secDeviceVersion; //版本号

        public string SecDeviceVersion
        {
            get { return _secDeviceVersion; }
            set { Set(() => this.SecDeviceVersion, ref _secDeviceVersion, value); }
        }

        private string _secDeviceType; //产品型号

        public string SecDeviceType
        {
            get { return _secDeviceType; }
            set { Set(() => this.SecDeviceType, ref _secDeviceType, value); }
        }

        private string _secDeviceIp; //产品Ip

        public string SecDeviceIp
        {
            get { return _secDeviceIp; }
            set { Set(() => this.SecDeviceIp, ref _secDeviceIp, value); }
        }

        private string _secDeviceName; //设备名称

        public string SecDeviceName
        {
            get { return _secDeviceName; }
            set { Set(() => this.SecDeviceName, ref _secDeviceName, value); }
        }

        /// <summary>
        /// Starts as string.Empty, while the other strings start as null.
        /// </summary>
        private string _secFileName = string.Empty; //检查文件名称

        public string SecFileName
        {
            get { return _secFileName; }
            set { Set(() => this.SecFileName, ref _secFileName, value); }
        }

        /// <summary>
        /// Computed on every read, with no field or notification of its own. A name of "gw" with an
        /// IP of "ip1" gives "gw(ip1)", while an IP of "" or "-" gives just "gw".
        /// </summary>
        public string SecDeviceTypeAndIp
        {
            get
            {
                if(SecDeviceIp != "" && SecDeviceIp != "-")
                {
                    return SecDeviceName + "(" + SecDeviceIp + ")";
                }
                else
                {
                    return SecDeviceName;
                }
            }
        }

        private ObservableCollection<SecurityCheckResultItem> _securityCheckResultItemList;

        public ObservableCollection<SecurityCheckResultItem> SecurityCheckResultItemList
        {
            get { return _securityCheckResultItemList; }
            // Passes the property name as a string, so renaming the property means updating this
            // literal too.
            set { Set("SecurityCheckResultItemList", ref _securityCheckResultItemList, value); }
        }
    }
}
