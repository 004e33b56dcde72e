using Evlelia.Maintenance.Model;
using System.Collections.ObjectModel;
using Evlelia.Model;

namespace Evlelia.Maintenance
{
    public class Constants
    {
        private static ObservableCollection<SessionItem> _sessionList = new ObservableCollection<SessionItem>();
        public static ObservableCollection<SessionItem> SessionList
        {
            get { return Constants._sessionList; }
            set { Constants._sessionList = value; }
        }

        /// <summary>
        /// SSH中vCFC信息记录文件
        /// </summary>
        public static string vCFCInfoRecord = @"Conf\VCFCDevicesInfo.xml";
    }
}
