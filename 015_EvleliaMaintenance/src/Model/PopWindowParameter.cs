using Evlelia.Maintenance.Model.DataGridItem;
using System.Collections.ObjectModel;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 弹出窗口的通讯对象
    /// </summary>
    public class PopWindowParameter
    {
        /// <summary>
        /// 临时文件名
        /// </summary>
        public string TempFileName { get; set; }

        /// <summary>
        /// Log文件
        /// </summary>
        public ObservableCollection<LogFile> LogFileList { get; set; }
    }
}
