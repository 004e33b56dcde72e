/*
 * Bindable row describing one deployed component: name, edition, deployed version, deployment
 * location, state and description. Each value is a string that starts as null and notifies through
 * MvvmLight's Set only when it changes. The class has no logic of its own.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class ComponentDeploymentModel : ObservableObject
    {
        private string _componentName;
        public string ComponentName
        {
            get
            {
                return _componentName;
            }
            set
            {
                Set(() => ComponentName, ref _componentName, value);
            }
        }

        private string _componentEdition;
        public string ComponentEdition
        {
            get
            {
                return _componentEdition;
            }
            set
            {
                Set(() => ComponentEdition, ref _componentEdition, value);
            }
        }

        private string _componentDeployedVersion;
        public string ComponentDeployedVersion
        {
            get
            {
                return _componentDeployedVersion;
            }
            set
            {
                Set(() => ComponentDeployedVersion, ref _componentDeployedVersion, value);
            }
        }

        private string _componentDeploymentLocation;
        public string ComponentDeploymentLocation
        {
            get
            {
                return _componentDeploymentLocation;
            }
            set
            {
                Set(() => ComponentDeploymentLocation, ref _componentDeploymentLocation, value);
            }
        }

        /// <summary>
        /// State is kept as free text, not an enum, so the view displays whatever string is
        /// assigned.
        /// </summary>
        private string _componentDeploymentState;
        public string ComponentDeploymentState
        {
            get
            {
                return _componentDeploymentState;
            }
            set
            {
                Set(() => ComponentDeploymentState, ref _componentDeploymentState, value);
            }
        }

        /// <summary>
        /// Null until assigned, like every field in this class.
        /// </summary>
        private string _componentDeploymentDescr;
        public string ComponentDeploymentDescr
        {
            get
            {
                return _componentDeploymentDescr;
            }
            set
            {
                Set(() => ComponentDeploymentDescr, ref _componentDeploymentDescr, value);
            }
        }
    }
}
