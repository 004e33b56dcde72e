/*
 * Observable row describing one disk partition. The sizes and usage rate are stored as display
 * strings, so any parsing, units or percentage formatting is up to whoever fills the row. Each
 * setter raises a change event only when the value changes.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class DiveceDiskPatition : ObservableObject
    {    
        /// <summary>
        /// All five fields start null, because they have no initializers.
        /// </summary>
        private string _patition;
        private string _totalSpace;
        private string _usedSpace;
        private string _freeSpace;
        private string _usedRate;
       
        #region Public member.

        public string Patition
        {
            get { return _patition; }
            set { Set(() => Patition, ref _patition, value); }
        }

        public string TotalSpace
        {
            get { return _totalSpace; }
            set { Set(() => TotalSpace, ref _totalSpace, value); }
        }

        public string UsedSpace
        {
            get { return _usedSpace; }
            set { Set(() => UsedSpace, ref _usedSpace, value); }
        }

        public string FreeSpace
        {
            get { return _freeSpace; }
            set { Set(() => FreeSpace, ref _freeSpace, value); }
        }

        /// <summary>
        /// Stored text only; it is not computed from UsedSpace and TotalSpace.
        /// </summary>
        public string UsedRate
        {
            get { return _usedRate; }
            set { Set(() => UsedRate, ref _usedRate, value); }
        }  

        #endregion
    }
}
