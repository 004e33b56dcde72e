/*
 * Shared base for the upload dialog rows: binds each row to one Device and gives it a display name
 * and an observable progress value.
 */
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight;

namespace Evlelia.PilotDeployment.Model.DataGridItemUpload
{
    public abstract class DeviceUploadItemBase : ObservableObject
    {
        protected DeviceUploadItemBase(Device device )
        {
            this.TargetDevice = device;
        }

        public Device TargetDevice { get; private set; }

        public string ItemName
        { 
            get 
            {
                return string.Format( "{0}({1})", TargetDevice.DeviceName, TargetDevice.DeviceAddress);
            }
        }

        /// <summary>
        /// Starts at the smallest positive double, not zero.
        /// </summary>
        double _gatherInfoProgress = double.Epsilon;
        public double GatherInfoProgress
        {
            get { return _gatherInfoProgress; }
            set { base.Set(() => this.GatherInfoProgress, ref _gatherInfoProgress, value); }
        }
    }
}
