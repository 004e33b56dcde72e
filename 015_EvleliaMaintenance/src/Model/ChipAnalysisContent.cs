/*
 * Every property setter goes through MvvmLight's Set, which stores the value and raises
 * PropertyChanged only when the value differs, so bound views refresh.
 */
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    /// <summary>One device's result of the chip loss analysis (shown in the tool and written to the report).</summary>
    public class ChipAnalysisContent : ObservableObject
    {
        /// <summary>
        /// Text fields start empty rather than null; the three-argument constructor overwrites them
        /// with whatever it receives, null included.
        /// </summary>
        private string _analysisHeader = string.Empty;
        private string _lossReason = string.Empty;
        private string _deviceName = string.Empty;
        private Visibility _isInfoVisible = Visibility.Visible;
        /// <summary>
        /// Starts empty, so ChipInfos is non-null unless a caller assigns null; adding items raises
        /// CollectionChanged, while replacing the collection raises PropertyChanged.
        /// </summary>
        private ObservableCollection<ChipInfo> _chipInfos = new ObservableCollection<ChipInfo>();

        public ChipAnalysisContent()
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged fires here; IsInfoVisible
        /// stays Visible and ChipInfos empty.
        /// </summary>
        public ChipAnalysisContent(string headerPara, string lossReasonPara, string deviceNamePara)
        {
            _analysisHeader = headerPara;
            _lossReason = lossReasonPara;
            _deviceName = deviceNamePara;
        }

        public string AnalysisHeader
        {
            get { return _analysisHeader; }
            set { Set(() => AnalysisHeader, ref _analysisHeader, value); }
        }

        public string LossReason
        {
            get { return _lossReason; }
            set { Set(() => LossReason, ref _lossReason, value); }
        }

        public string DeviceName
        {
            get { return _deviceName; }
            set { Set(() => DeviceName, ref _deviceName, value); }
        }

        public Visibility IsInfoVisible
        {
            get { return _isInfoVisible; }
            set { Set(() => IsInfoVisible, ref _isInfoVisible, value); }
        }

        public ObservableCollection<ChipInfo> ChipInfos
        {
            get { return _chipInfos; }
            set { Set(() => ChipInfos, ref _chipInfos, value); }
        }
    }
}
