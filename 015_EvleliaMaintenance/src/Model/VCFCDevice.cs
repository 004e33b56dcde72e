/*
 * View model for one VCFC device's connection settings: its number, name, address, HTTP port and
 * login. Each property raises PropertyChanged through ObservableObject only when its value
 * changes. Every string starts empty rather than null, so bindings and string checks need no null
 * handling.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// VCFC设备信息
    /// </summary>
    public class VCFCDevice : ObservableObject
    {
        /// <summary>
        /// 最大设备数量
        /// </summary>
        public const int MaxDeviceCount = 5;

        /// <summary>
        /// 设备序号
        /// </summary>
        private short _deviceNum = 1;
        /// <summary>
        /// Numbering starts at 1 for a new entry, and the short type limits it to 32767.
        /// </summary>
        public short DeviceNum
        {
            get { return _deviceNum; }
            set { Set(() => DeviceNum, ref _deviceNum, value); }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        private string _deviceName = string.Empty;
        public string DeviceName
        {
            get { return _deviceName; }
            set { Set(() => DeviceName, ref _deviceName, value); }
        }
        /// <summary>
        /// 设备地址
        /// </summary>
        private string _ipAddress = string.Empty;
        public string IpAddress
        {
            get { return _ipAddress; }
            set { Set(() => IpAddress, ref _ipAddress, value); }
        }
        /// <summary>
        /// HTTP端口
        /// </summary>
        private string _httpPort = "";
        /// <summary>
        /// The port is held as text, so nothing here checks that it is numeric or in range.
        /// </summary>
        public string HttpPort
        {
            get { return _httpPort; }
            set { Set(() => HttpPort, ref _httpPort, value); }
        }
        /// <summary>
        /// 用户名
        /// </summary>
        private string _userName = string.Empty;
        public string UserName
        {
            get { return _userName; }
            set { Set(() => UserName, ref _userName, value); }
        }
        /// <summary>
        /// 密码
        /// </summary>
        private string _password = string.Empty;
        public string Password
        {
            get { return _password; }
            set { Set(() => Password, ref _password, value); }
        }
    }
}
