/*
 * Stores one board record as plain string properties; only ChildrenBoard raises PropertyChanged,
 * so bound controls refresh for that property alone and miss edits to the others.
 */
namespace Evlelia.CommonTools.SwitchSingleBoardQuery
{
    public class SingleBoardInfo : System.ComponentModel.INotifyPropertyChanged
    {
        public string SwitchSerial { get; set; }
        public string SimpleSwitchSerial { get; set; }
        public string SingleBoard { get; set; }
        public string FullSingleBoard { get; set; }
        private string childrenboard;
        public string ChildrenBoard
        {
            get { return childrenboard; }
            set
            {
                // Stored before notifying so handlers reading ChildrenBoard see the new value;
                // with no equality check, reassigning the same string still raises the event.
                childrenboard = value;
                NotifyPropertyChanged("ChildrenBoard");
            }
        }
        public string SupportSoftVersion { get; set; }
        public string FullSupportSoftVersion { get; set; }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string properName)
        {
            // Skips raising when nothing is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(properName));
        }

        #endregion
    }
}
