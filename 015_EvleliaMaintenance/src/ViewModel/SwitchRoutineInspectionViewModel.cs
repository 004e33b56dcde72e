/*
 * Holds the device choice and step state of the routine inspection, which the view binds to and
 * the module's entry points set. A device list becomes at most ten checked tree items.
 * SetCheckedDevChildrenCompositeNames turns tree items back into CheckedDevices plus a joined name
 * string. CleanEarlierResults resets the summaries and the choice between runs, and
 * GetRoutineInspectionEnabled returns the public busy flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DevSelectTree;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Switch routine inspection: choose devices and an inspection template, inspect, export.
    /// This part holds the state the module's entry points (context menu, MaintenanceLoad, the view) read and set.
    /// </summary>
    public partial class SwitchRoutineInspectionViewModel : ViewModelBase
    {
        /// <summary>True while a step of the job runs.</summary>
        public bool isRoutineInspectionBusying;

        /// <summary>
        /// Names joined by "  ||  ", e.g. devices A and B give "A  ||  B". It is empty at start and
        /// after CleanEarlierResults.
        /// </summary>
        private string _checkedDevChildrenCompositeNames = string.Empty;
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            set { Set(() => CheckedDevChildrenCompositeNames, ref _checkedDevChildrenCompositeNames, value); }
        }

        /// <summary>
        /// Reset to false by CleanEarlierResults, so the next step stays closed until it is set
        /// again.
        /// </summary>
        private bool _isNextStepEnabled;
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set { Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }

        /// <summary>
        /// StepOneEnabled and ShallExpandStepOne are not reset by CleanEarlierResults.
        /// </summary>
        private bool _stepOneEnabled;
        public bool StepOneEnabled
        {
            get { return _stepOneEnabled; }
            set { Set(() => StepOneEnabled, ref _stepOneEnabled, value); }
        }

        private bool _shallExpandStepOne;
        public bool ShallExpandStepOne
        {
            get { return _shallExpandStepOne; }
            set { Set(() => ShallExpandStepOne, ref _shallExpandStepOne, value); }
        }

        private string _stepOneSummary = string.Empty;
        public string StepOneSummary
        {
            get { return _stepOneSummary; }
            set { Set(() => StepOneSummary, ref _stepOneSummary, value); }
        }

        private string _stepOneSummaryToolTip = string.Empty;
        public string StepOneSummaryToolTip
        {
            get { return _stepOneSummaryToolTip; }
            set { Set(() => StepOneSummaryToolTip, ref _stepOneSummaryToolTip, value); }
        }

        /// <summary>
        /// Default is both the starting value and the value CleanEarlierResults restores.
        /// </summary>
        private StepResultEnum _stepOneResult = StepResultEnum.Default;
        public StepResultEnum StepOneResult
        {
            get { return _stepOneResult; }
            set { Set(() => StepOneResult, ref _stepOneResult, value); }
        }

        private string _stepTwoSummary = string.Empty;
        public string StepTwoSummary
        {
            get { return _stepTwoSummary; }
            set { Set(() => StepTwoSummary, ref _stepTwoSummary, value); }
        }

        private string _stepThreeSummary = string.Empty;
        public string StepThreeSummary
        {
            get { return _stepThreeSummary; }
            set { Set(() => StepThreeSummary, ref _stepThreeSummary, value); }
        }

        /// <summary>
        /// Null until SetCheckedDevChildrenCompositeNames runs. CleanEarlierResults empties this
        /// list in place rather than setting it to null.
        /// </summary>
        public List<Device> CheckedDevices { get; private set; }

        /// <summary>The devices chosen in the area tree (at most 10 are shown) as checked tree items.</summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(List<Device> checkedDevicesPara)
        {
            ObservableCollection<DevSelectTreeDev> devs = new ObservableCollection<DevSelectTreeDev>();
            if (checkedDevicesPara == null)
            {
                return devs;
            }
            // For example, fifteen devices give items for the first ten, and a null list gives an
            // empty collection.
            foreach (Device device in checkedDevicesPara.Take(10))
            {
                devs.Add(new DevSelectTreeDev(device, true));
            }
            return devs;
        }

        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            // The names and CheckedDevices both follow the order of the items passed in.
            CheckedDevChildrenCompositeNames = string.Join("  ||  ", checkedDevChildren.Select(dev => dev.TargetDevice.CompositeName));
            // A new list on each call, so a list that CleanEarlierResults emptied is replaced, not
            // refilled.
            CheckedDevices = checkedDevChildren.Select(dev => dev.TargetDevice).ToList();
        }
        /// <summary>Forgets the devices and the step results of an earlier run.</summary>
        public void CleanEarlierResults()
        {
            CheckedDevChildrenCompositeNames = string.Empty;
            if (CheckedDevices != null)
            {
                CheckedDevices.Clear();
            }
            // The busy flag, StepOneEnabled and ShallExpandStepOne are left as they are.
            IsNextStepEnabled = false;
            StepOneSummary = string.Empty;
            StepOneSummaryToolTip = string.Empty;
            StepOneResult = StepResultEnum.Default;
            StepTwoSummary = string.Empty;
            StepThreeSummary = string.Empty;
        }

        public bool GetRoutineInspectionEnabled()
        {
            // Returns the busy flag itself: true while a step runs, false otherwise.
            return isRoutineInspectionBusying;
        }
    }
}
