/*
 * Bindable holder for details of the device in view: name, address, type, current config text,
 * running lines, paths and a stuck type. Each setter is internal and goes through
 * ViewModelBase.Set, so bound views get PropertyChanged only when a value actually changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using GalaSoft.MvvmLight;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Service.Interface;
using System.ComponentModel.Composition;


namespace Evlelia.PilotDeployment.Service
{
    public class CurDeviceDetail : ViewModelBase
    {
        #region Field
        /// <summary>
        /// Static, so the importing constructor of any instance replaces the service seen by all of
        /// them.
        /// </summary>
        private static IPilotDeploymentBusinessService _businessService;

        private string _deviceName = string.Empty;
        private string _deviceAddress = string.Empty;
        private string _deviceType = string.Empty;
        private string _deviceCurrentCfg = string.Empty;
        /// <summary>
        /// The two lists start as null, unlike the strings, which start empty.
        /// </summary>
        private List<string> _deviceCurrentRun;
        private List<ObservableCollection<string>> _deviceCurrentPath;
        private DeviceStuckType _deviceStuckType;
        #endregion

        public CurDeviceDetail()
        {
        }

        /// <summary>
        /// MEF picks this constructor and supplies both services; the parameterless constructor
        /// leaves the shared field as it was.
        /// </summary>
        [ImportingConstructor]
        public CurDeviceDetail(INotifyService notifyService,IPilotDeploymentBusinessService businessService)
        {
            _businessService = businessService;
        }

        public string DeviceName { get { return _deviceName; } internal set { Set("DeviceName", ref _deviceName, value); } }
        public string DeviceAddress { get { return _deviceAddress; } internal set { Set("DeviceAddress", ref _deviceAddress, value); } }
        public string DeviceType { get { return _deviceType; } internal set { Set("DeviceType", ref _deviceType, value); } }
        public string DeviceCurrentCfg { get { return _deviceCurrentCfg; } internal set { Set("DeviceCurrentCfg", ref _deviceCurrentCfg, value); } }
        /// <summary>
        /// Set compares list references, so adding to the existing list raises no notification;
        /// views refresh only when a new list is assigned.
        /// </summary>
        public List<string> DeviceCurrentRun { get { return _deviceCurrentRun; } internal set { Set("DeviceCurrentRun", ref _deviceCurrentRun, value); } }
        public List<ObservableCollection<string>> DeviceCurrentPath { get { return _deviceCurrentPath; } internal set { Set("DeviceCurrentPath", ref _deviceCurrentPath, value); } }
        public DeviceStuckType DeviceStuckType { get { return _deviceStuckType; } internal set { Set("DeviceStuckType", ref _deviceStuckType, value); } }
    }
}
