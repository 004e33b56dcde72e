/*
 * Holds the security check results for a full-screen view, with two commands for it.
 * ExportReportCommand invokes SecEvent so a subscriber can do the export, then sets
 * ExportReportEnabled to false. ExpandCommand toggles one item's expanded state, but only for
 * items whose advice text is not blank after trimming.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.ViewModel
{
    public class DeviceSecurityCheckViewFullScreenDisplayViewModel : ViewModelBase
    {
        public delegate void SecurityCheckEventHandler();
        public event SecurityCheckEventHandler SecEvent;

        public DeviceSecurityCheckViewFullScreenDisplayViewModel(ObservableCollection<SecurityCheckResult> securityCheckList, bool exportReportEnabled)
        {
            SecurityCheckList = securityCheckList;
            ExportReportEnabled = exportReportEnabled;
        }

        private ObservableCollection<SecurityCheckResult> _securityCheckList = new ObservableCollection<SecurityCheckResult>();

        public ObservableCollection<SecurityCheckResult> SecurityCheckList
        {
            get { return _securityCheckList; }
            set
            {
                // Assigning the same instance does nothing; a different collection raises the
                // change even if its contents match.
                if (_securityCheckList == value) { return; }
                _securityCheckList = value;
                RaisePropertyChanged("SecurityCheckList");
            }
        }

        /// <summary>
        /// Defaults to true, but the constructor always overwrites it with its argument.
        /// </summary>
        private bool _exportReportEnabled = true;

        public bool ExportReportEnabled
        {
            get { return _exportReportEnabled; }
            internal set { Set(() => ExportReportEnabled, ref _exportReportEnabled, value); }
        }

        private RelayCommand _exportReportCommand;

        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand ??
                       (_exportReportCommand = new RelayCommand(() =>
                           {
                               // SecEvent runs first, while ExportReportEnabled is still true; the
                               // flag is cleared after it returns.
                               SecEvent();
                               ExportReportEnabled = false;
                           }));
            }
        }

        private RelayCommand<object> _expandCommand;

        public RelayCommand<object> ExpandCommand
        {
            get
            {
                return _expandCommand ??
                       (_expandCommand = new RelayCommand<object>((object o) =>
                           {
                               // The command parameter is cast to SecurityCheckResultItem. Items
                               // whose advice is empty or whitespace are left as they are. For the
                               // others, IsAnyExpanded is set to the new IsExpanded value.
                               var item = o as SecurityCheckResultItem;
                               if (item.CheckAdvice.Trim() != "")
                               {
                                   item.IsExpanded = !item.IsExpanded;
                                   item.IsAnyExpanded = item.IsExpanded;
                               }
                           }));
            }
        }
    }
}
