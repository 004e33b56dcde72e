/*
 * Bindable state for a device initialisation run: a BackgroundWorker, a JobItem and an IsControl
 * flag, each with an internal setter that notifies through ViewModelBase.Set.
 */
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Service.Interface;
using System.ComponentModel.Composition;
using Evlelia.Common.Model.Job;

namespace Evlelia.PilotDeployment.Service
{
    public class CurInitDeviceInfo : ViewModelBase
    {
        #region Field
        private static IPilotDeploymentBusinessService _businessService;
        /// <summary>
        /// The worker and the job item are created with the instance, so their getters return
        /// non-null values unless a setter assigns null.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        private JobItem _jobItem = new JobItem();
        private bool _isControl;
        #endregion

        public CurInitDeviceInfo()
        {
        }

        /// <summary>
        /// The MEF constructor stores the business service in a static field shared by every
        /// instance.
        /// </summary>
        [ImportingConstructor]
        public CurInitDeviceInfo(INotifyService notifyService,IPilotDeploymentBusinessService businessService)
        {
            _businessService = businessService;
        }
        /// <summary>
        /// Replacing the worker swaps only the reference, and handlers attached to the old worker
        /// stay on it.
        /// </summary>
        public BackgroundWorker BackgroundWorker { get { return _backgroundWorker; } internal set { Set("BackgroundWorker", ref _backgroundWorker, value); } }
        public JobItem JobItem { get { return _jobItem; } internal set { Set("JobItem", ref _jobItem, value); } }
        public bool IsControl { get { return _isControl; } internal set { Set("IsControl", ref _isControl, value); } }
    }
}
