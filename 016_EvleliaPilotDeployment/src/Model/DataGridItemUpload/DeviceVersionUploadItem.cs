/*
 * Row for uploading a firmware version to one slot of a device, holding the slot name, the current
 * version and the chosen upload directory. The constructor only builds the slot-qualified display
 * name. Every other property starts empty and is set afterwards, raising change notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.PilotDeployment.Model.DataGridItemUpload
{
    public class DeviceVersionUploadItem : DeviceUploadItemBase
    {
        public DeviceVersionUploadItem(Device  device,string deviceVersion, string slotID, ObservableCollection<string> spaceList, List<string> curSoftVersion)
            : base(device)
        {

            this.DeviceName = this.ItemName + ":" + slotID;
        }

        private string _deviceName = string.Empty;
        public string DeviceName
        {
            get { return _deviceName; }
            internal set { base.Set(() => this.DeviceName, ref _deviceName, value); }
        }


        string _itemSerial = string.Empty;
        public string ItemSerial
        {
            get { return _itemSerial; }
            internal set { base.Set(() => this.ItemSerial, ref _itemSerial, value); }
        }

        /// <summary>
        /// A single string, even though the constructor takes a list of current versions.
        /// </summary>
        string _curSoftVersion = string.Empty;
        public string CurSoftVersion
        {
            get { return _curSoftVersion; }
            set { base.Set(() => this.CurSoftVersion, ref _curSoftVersion, value); }
        }

        ObservableCollection<string> _versionUploadDirs = new ObservableCollection<string>();
        /// <summary>
        /// Starts as an empty collection of its own; replacing it through the setter notifies the
        /// binding of the new instance.
        /// </summary>
        public ObservableCollection<string> VersionUploadDirs
        {
            get { return _versionUploadDirs; }
            set { base.Set(() => this.VersionUploadDirs, ref _versionUploadDirs, value); }
        }

        string _selectedVersionUploadDir = string.Empty;
        public string SelectedVersionUploadDir
        {
            get { return _selectedVersionUploadDir; }
            set { base.Set(() => this.SelectedVersionUploadDir, ref _selectedVersionUploadDir, value); }
        }

        string _deviceChassisIDSlotID = string.Empty;
        public string DeviceChassisIDSlotID
        {
            get { return _deviceChassisIDSlotID; }
            // Only this assembly can set the slot identifier; it starts empty.
            internal set { base.Set(() => this.DeviceChassisIDSlotID, ref _deviceChassisIDSlotID, value); ;}
        }
    
    }
}
