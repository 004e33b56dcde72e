/*
 * Holds the inspection log for one server address: fast-diagnosis and status-diagnosis rows, an
 * error log, system-diagnosis data and a display message. The outer class creates its child
 * collections when it is constructed. The three row classes are plain holders whose setters raise
 * no change notification.
 */
using System.Collections.ObjectModel;

namespace Evlelia.Maintenance.Model
{
    public class ServerInspectionCheckLog
    {
        public string AddressIP { get; set; }

        //快速诊断
        public ObservableCollection<ServerInspectionCheckFastLog> FastLog { get; set; }

        //状态诊断
        public ObservableCollection<ServerInspectionCheckStatusLog> StatusLog { get; set; }

        //错误日志
        public string ErrorLog { get; set; }

        //系统诊断
        public ServerInspectionCheckLogHapi Hapi { get; set; }

        //用于控件显示
        public string Message { get; set; }

        //构造函数
        public ServerInspectionCheckLog()
        {
            // Creating both collections and Hapi here lets callers add rows or set Code without
            // null checks. AddressIP, ErrorLog and Message stay null until they are assigned.
            FastLog = new ObservableCollection<ServerInspectionCheckFastLog>();
            StatusLog = new ObservableCollection<ServerInspectionCheckStatusLog>();
            Hapi = new ServerInspectionCheckLogHapi();
        }
    }

    /// <summary>
    /// One fast-diagnosis row per device, with the time and the date kept as separate strings.
    /// </summary>
    public class ServerInspectionCheckFastLog
    {
        //设备名称
        private string _deviceName;

        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        //巡检时间
        private string _testTime;

        public string TestTime
        {
            get { return _testTime; }
            set { _testTime = value; }
        }

        //巡检日期
        private string _testDate;

        public string TestDate
        {
            get { return _testDate; }
            set { _testDate = value; }
        }

        //设备状态
        private string _deviceStatus;

        public string DeviceStatus
        {
            get { return _deviceStatus; }
            set { _deviceStatus = value; }
        }
    }

    /// <summary>
    /// One status-diagnosis row: a device, the named check, its time, an explanation and a status,
    /// all held as text.
    /// </summary>
    public class ServerInspectionCheckStatusLog
    {
        //设备名称
        private string _deviceName;

        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        //检查项名称
        private string _testName;

        public string TestName
        {
            get { return _testName; }
            set { _testName = value; }
        }

        //巡检时间
        private string _testTime;

        public string TestTime
        {
            get { return _testTime; }
            set { _testTime = value; }
        }

        //说明
        private string _information;

        public string Information
        {
            get { return _information; }
            set { _information = value; }
        }

        //状态
        private string _testStatus;

        public string TestStatus
        {
            get { return _testStatus; }
            set { _testStatus = value; }
        }
    }

    /// <summary>
    /// System-diagnosis data. Code is an int defaulting to 0, and Modules is a string defaulting to
    /// null.
    /// </summary>
    public class ServerInspectionCheckLogHapi
    {
        //巡检状态
        private int _code;

        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }

        private string _modules;

        public string Modules
        {
            get { return _modules; }
            set { _modules = value; }
        }
    }
}
