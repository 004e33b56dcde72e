/*
 * Observable list-box entry that pairs an IP text with its list of second-level diagnosis items,
 * notifying bindings when either is replaced.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class DiagAnalysisNewNetListBoxItem : ObservableObject
    {
        #region private member.

        //IP初始化为dash；暂时不使用，直接采用一级导航中的Protocol_Info-IP地址;如果采取二级导航IP地址，和一级导航不一致时，以listbox为准。
        private string _newNetIP = "--";                                                 
        /// <summary>
        /// This stays null until a list is assigned, so it must be checked before it is enumerated.
        /// </summary>
        private ObservableCollection<DiagAnalysisNewNetItem> _newNetLevel2List;

        #endregion

        #region Public member.

        public string NewNetIP
        {
            get { return _newNetIP; }
            set { Set(() => NewNetIP, ref _newNetIP, value); }
        }

        public ObservableCollection<DiagAnalysisNewNetItem> NewNetLevel2List
        {
            get { return _newNetLevel2List; }
            set { Set(() => NewNetLevel2List, ref _newNetLevel2List, value); }
        }

        #endregion
    }
}
