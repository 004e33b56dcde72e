/*
 * Each instance is a selectable list entry for one log file, holding its name, creation time as
 * text, size, and two selection flags. Name, time and size are fixed at construction without
 * notification, while the two flags raise PropertyChanged through Set when they change.
 */
using GalaSoft.MvvmLight;
using Evlelia.Common.Utils;

namespace Evlelia.Maintenance.Model.DataGridItem
{
    public class LogFile : ObservableObject, ISelectable
    {

        #region 构造函数
        /// <summary>
        /// Name, time and size have private setters and are assigned only here.
        /// </summary>
        public LogFile(string name, string time, long size)
        {
            Name = name;
            CreateTime = time;
            Size = size;
        }

        /// <summary>
        /// Leaves Name and CreateTime null and Size at 0.
        /// </summary>
        public LogFile()
        {
        }
        #endregion

        #region Properties
        public string Name { get; private set; }
        public string CreateTime { get; private set; }
        public long Size { get; private set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                Set("IsSelected", ref _isSelected, value);
            }
        }

        /// <summary>
        /// A second selection flag, kept apart from IsSelected and notified independently.
        /// </summary>
        private bool _isSelectedDevice;
        public bool IsSelectedDevice
        {
            get
            {
                return _isSelectedDevice;
            }
            set
            {
                Set("IsSelectedDevice", ref _isSelectedDevice, value);
            }
        }
        #endregion
    }
}
