/*
 * Bindable grid row for one server inspection: IP address, state and its description, progress,
 * time, done and total counts, and a flag for the check-log control. Setters use the Set method
 * inherited through DataGridItemBase.
 */
using GalaSoft.MvvmLight;
using Evlelia.Maintenance.Model.DataGridItem;

namespace Evlelia.Maintenance.Model
{
    public class ServerInspectionCheckItem : DataGridItemBase
    {
        //IP地址
        private string _ipAddress;

        public string IpAddress
        {
            get { return _ipAddress; }
            set { Set(() => IpAddress, ref _ipAddress, value); }
        }

        //服务器巡检状态
        private string _inspectionCheckState;

        /// <summary>
        /// The state and its description are set independently, and neither setter touches the
        /// other.
        /// </summary>
        public string InspectionCheckState
        {
            get { return _inspectionCheckState; }
            set { Set(() => InspectionCheckState, ref _inspectionCheckState, value); }
        }

        //服务器巡检状态描述
        private string _inspectionCheckStateDecription;

        public string InspectionCheckStateDecription
        {
            get { return _inspectionCheckStateDecription; }
            set { Set(() => InspectionCheckStateDecription, ref _inspectionCheckStateDecription, value); }
        }

        // 测试进度
        private int _testProgress;

        /// <summary>
        /// Progress is an int that starts at 0, and nothing here limits its range.
        /// </summary>
        public int TestProgress
        {
            get { return _testProgress; }
            set { Set(() => TestProgress, ref _testProgress, value); }
        }

        //巡检时间
        private string _testTime;

        public string TestTime
        {
            get { return _testTime; }
            set { Set(() => TestTime, ref _testTime, value); }
        }

        //完成数and总数
        private string _testTotal;

        /// <summary>
        /// TestTotal and TestDone are separate strings, so updating one never refreshes the other.
        /// Callers must keep them consistent.
        /// </summary>
        public string TestTotal
        {
            get { return _testTotal; }
            set { Set(() => TestTotal, ref _testTotal, value); }
        }

        //完成数
        private string _testDone;

        public string TestDone
        {
            get { return _testDone; }
            set { Set(() => TestDone, ref _testDone, value); }
        }

        private bool _checkLogEnabled;

        /// <summary>
        /// Starts false until a caller enables it.
        /// </summary>
        public bool CheckLogEnabled
        {
            get { return _checkLogEnabled; }
            set { Set(() => CheckLogEnabled, ref _checkLogEnabled, value); }
        }
    }
}
