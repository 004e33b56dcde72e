/*
 * Bindable entry for one offline tech announcement: its name, path, year and whether it is
 * selected. Setters pass string property names, so each literal must match its property for
 * PropertyChanged to reach bindings.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class OfflineTechAnnoInfo : ObservableObject
    {
        public OfflineTechAnnoInfo()
        {
        }

        private string _techAnnoName;
        public string TechAnnoName
        {
            get { return _techAnnoName; }
            set { Set("TechAnnoName", ref _techAnnoName, value); }
        }

        private string _techAnnoPath;
        public string TechAnnoPath
        {
            get { return _techAnnoPath; }
            set { Set("TechAnnoPath", ref _techAnnoPath, value); }
        }


        /// <summary>
        /// An int year that starts at 0, so an entry whose year was never set reads as 0.
        /// </summary>
        private int _techAnnoYear;
        public int TechAnnoYear
        {
            get { return _techAnnoYear; }
            set { Set("TechAnnoYear", ref _techAnnoYear, value); }
        }


        private bool _isSelectedTechAnno;
        public bool IsSelectedTechAnno
        {
            get { return _isSelectedTechAnno; }
            set { Set("IsSelectedTechAnno", ref _isSelectedTechAnno, value); }
        }

    }
}
