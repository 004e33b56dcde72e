using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Rail-transit traffic analysis (job 13, TrackTrafficAnalysisService). This part holds the state
    /// MaintenanceLoad.CanCloseApplication reads.
    /// </summary>
    public partial class TrackTrafficViewModel : ViewModelBase
    {
        /// <summary>True while an analysis runs.</summary>
        public bool isTrackTrafficWorking;

        public bool IsTrackTrafficWorking()
        {
            return isTrackTrafficWorking;
        }
    }
}
