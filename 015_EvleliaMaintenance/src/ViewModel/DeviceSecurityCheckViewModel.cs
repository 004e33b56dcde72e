/*
 * Holds the bindable state for a three-step device security check: per-step enabled, expanded and
 * success-text flags, progress states for steps two and three, and the list of devices being
 * checked. Every property goes through MvvmLight's Set, so bindings are notified only when a value
 * actually changes. The view passes the devices chosen in the area tree to
 * CheckedDeviceListConvertToObservableCollection, which turns at most ten of them into checked
 * tree items. It then passes the checked items to SetCheckedDevChildrenCompositeNames, which
 * builds the display text and records CheckedDevices. Plain public flags at the end record job
 * states without raising any notification.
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
    /// Device security check: choose devices or configuration files, check them (SecurityCheckService), export the report.
    /// This part holds the state the module's entry points (context menu, MaintenanceLoad, the view) read and set.
    /// </summary>
    public partial class DeviceSecurityCheckViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the composite names of the devices picked for checking, joined into one line for
        /// display; SetCheckedDevChildrenCompositeNames fills it.
        /// </summary>
        private string _checkedDevChildrenCompositeNames = string.Empty;
        public string CheckedDevChildrenCompositeNames
        {
            get { return _checkedDevChildrenCompositeNames; }
            set { Set(() => CheckedDevChildrenCompositeNames, ref _checkedDevChildrenCompositeNames, value); }
        }

        /// <summary>
        /// Holds tooltip text for the same selection; SetCheckedDevChildrenCompositeNames does not
        /// set it, so it stays empty until something else assigns it.
        /// </summary>
        private string _checkedDevChildrenCompositeNamesTooltip = string.Empty;
        public string CheckedDevChildrenCompositeNamesTooltip
        {
            get { return _checkedDevChildrenCompositeNamesTooltip; }
            set { Set(() => CheckedDevChildrenCompositeNamesTooltip, ref _checkedDevChildrenCompositeNamesTooltip, value); }
        }

        private string _newTempDeviceCompositeName = string.Empty;
        public string NewTempDeviceCompositeName
        {
            get { return _newTempDeviceCompositeName; }
            set { Set(() => NewTempDeviceCompositeName, ref _newTempDeviceCompositeName, value); }
        }

        /// <summary>
        /// Drives whether the next-step action is available; starts false like every bool property
        /// here.
        /// </summary>
        private bool _isNextStepEnabled;
        public bool IsNextStepEnabled
        {
            get { return _isNextStepEnabled; }
            set { Set(() => IsNextStepEnabled, ref _isNextStepEnabled, value); }
        }

        private bool _isRealTimeSecurityInfoV;
        public bool IsRealTimeSecurityInfoV
        {
            get { return _isRealTimeSecurityInfoV; }
            set { Set(() => IsRealTimeSecurityInfoV, ref _isRealTimeSecurityInfoV, value); }
        }

        private bool _isSelectedExistedSecurityInfoV;
        public bool IsSelectedExistedSecurityInfoV
        {
            get { return _isSelectedExistedSecurityInfoV; }
            set { Set(() => IsSelectedExistedSecurityInfoV, ref _isSelectedExistedSecurityInfoV, value); }
        }

        /// <summary>
        /// Each of the three steps has an enabled flag, an expand flag and a success text; all
        /// three steps start disabled, collapsed and with empty text.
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

        private string _stepOneSuccessString = string.Empty;
        public string StepOneSuccessString
        {
            get { return _stepOneSuccessString; }
            set { Set(() => StepOneSuccessString, ref _stepOneSuccessString, value); }
        }

        private string _stepOneSuccessStringToolTip = string.Empty;
        public string StepOneSuccessStringToolTip
        {
            get { return _stepOneSuccessStringToolTip; }
            set { Set(() => StepOneSuccessStringToolTip, ref _stepOneSuccessStringToolTip, value); }
        }

        private bool _stepTwoEnabled;
        public bool StepTwoEnabled
        {
            get { return _stepTwoEnabled; }
            set { Set(() => StepTwoEnabled, ref _stepTwoEnabled, value); }
        }

        private bool _shallExpandStepTwo;
        public bool ShallExpandStepTwo
        {
            get { return _shallExpandStepTwo; }
            set { Set(() => ShallExpandStepTwo, ref _shallExpandStepTwo, value); }
        }

        private string _stepTwoSuccessString = string.Empty;
        public string StepTwoSuccessString
        {
            get { return _stepTwoSuccessString; }
            set { Set(() => StepTwoSuccessString, ref _stepTwoSuccessString, value); }
        }

        /// <summary>
        /// Steps two and three also track a progress state, which starts at NoStart.
        /// </summary>
        private StepTwoStateEnum _stepTwoState = StepTwoStateEnum.NoStart;
        public StepTwoStateEnum StepTwoState
        {
            get { return _stepTwoState; }
            set { Set(() => StepTwoState, ref _stepTwoState, value); }
        }

        private bool _stepThreeEnabled;
        public bool StepThreeEnabled
        {
            get { return _stepThreeEnabled; }
            set { Set(() => StepThreeEnabled, ref _stepThreeEnabled, value); }
        }

        private bool _shallExpandStepThree;
        public bool ShallExpandStepThree
        {
            get { return _shallExpandStepThree; }
            set { Set(() => ShallExpandStepThree, ref _shallExpandStepThree, value); }
        }

        private string _stepThreeSuccessString = string.Empty;
        public string StepThreeSuccessString
        {
            get { return _stepThreeSuccessString; }
            set { Set(() => StepThreeSuccessString, ref _stepThreeSuccessString, value); }
        }

        private StepThreeStateEnum _stepThreeState = StepThreeStateEnum.NoStart;
        public StepThreeStateEnum StepThreeState
        {
            get { return _stepThreeState; }
            set { Set(() => StepThreeState, ref _stepThreeState, value); }
        }

        /// <summary>
        /// Starts as an empty collection rather than null, so bindings can enumerate it at once.
        /// Assigning a new collection raises a change notification, while added or removed items
        /// are reported by the collection itself.
        /// </summary>
        private ObservableCollection<SecurityCheck> _securityCheckDeviceList = new ObservableCollection<SecurityCheck>();
        public ObservableCollection<SecurityCheck> SecurityCheckDeviceList
        {
            get { return _securityCheckDeviceList; }
            set { Set(() => SecurityCheckDeviceList, ref _securityCheckDeviceList, value); }
        }

        /// <summary>
        /// Null until SetCheckedDevChildrenCompositeNames runs; only this class can replace it.
        /// </summary>
        public List<Device> CheckedDevices { get; private set; }

        /// <summary>The devices chosen in the area tree (at most 10 are shown) as checked tree items.</summary>
        public ObservableCollection<DevSelectTreeDev> CheckedDeviceListConvertToObservableCollection(List<Device> checkedDevicesPara)
        {
            // A null argument yields this empty collection instead of null.
            ObservableCollection<DevSelectTreeDev> devs = new ObservableCollection<DevSelectTreeDev>();
            if (checkedDevicesPara == null)
            {
                return devs;
            }
            // Take(10) keeps the input order and caps the count: with 15 devices only the first 10
            // become tree items, and with 3 devices all 3 do.
            foreach (Device device in checkedDevicesPara.Take(10))
            {
                // Each tree item is created already marked as checked through the true argument.
                devs.Add(new DevSelectTreeDev(device, true));
            }
            return devs;
        }

        /// <summary>
        /// Rebuilds the display text and CheckedDevices from the checked tree items. An empty
        /// collection gives an empty string and an empty list, and a null collection makes Select
        /// throw.
        /// </summary>
        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<DevSelectTreeDev> checkedDevChildren)
        {
            // Joins the names with two spaces, two bars and two spaces between them, so devices A
            // and B give A  ||  B.
            CheckedDevChildrenCompositeNames = string.Join("  ||  ", checkedDevChildren.Select(dev => dev.TargetDevice.CompositeName));
            // ToList builds a new list, so later changes to the observable collection leave
            // CheckedDevices as it was.
            CheckedDevices = checkedDevChildren.Select(dev => dev.TargetDevice).ToList();
        }
        /// <summary>Job states read by MaintenanceLoad.CanCloseApplication and the context menu.</summary>
        public bool isNextStep;
        /// <summary>
        /// These are plain fields without change notification, so setting them never updates
        /// bindings.
        /// </summary>
        public bool isChecking;
        public bool isExporting;
        public bool isTempDevice;
        public bool isTempSecurityFile;
    }
}
