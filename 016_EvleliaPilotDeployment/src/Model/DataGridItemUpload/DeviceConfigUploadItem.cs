/*
 * Row for uploading a configuration file to one slot of a device. The constructor picks the file
 * name to show and builds a slot-qualified display name. It keeps the list of upload directories
 * and preselects the first one. The other properties are plain notifying fields that the dialog
 * fills in and reads back.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Evlelia.Common.Model.DbMap;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.PilotDeployment.Model.DataGridItemUpload
{
    public class DeviceConfigUploadItem : DeviceUploadItemBase
    {
        /// <summary>
        /// The base constructor has already set TargetDevice, so ItemName can be read here.
        /// </summary>
        public DeviceConfigUploadItem(string deviceVersion, string deviceConfigFileName, string slotID, ObservableCollection<string> spaceList, DataGridItemDeviceBackupUpload deviceItem, Device device,CfgFile cfgFile)
            : base(device)
        {
            // A given cfgFile takes precedence; otherwise the file name comes from
            // deviceItem.CfgInfo, so deviceItem must not be null when cfgFile is null.
            if (cfgFile!=null)
            {
                this.CfgFileToUpload = cfgFile.FileName;
            }else
            {
                this.CfgFileToUpload = deviceItem.CfgInfo;
            }
            
            this.DeviceName = this.ItemName + ":" + slotID;
            this.ItemSerial = deviceVersion;
            this.CurCfgFileName = deviceConfigFileName;
            // Stores the caller's collection instance, so later changes the caller makes to it
            // show up in this row's list.
            this.FileUploadDirs = spaceList;

            // An empty directory list gives an empty selection instead of throwing from First().
            this.SelectedFileUploadDir = this.FileUploadDirs.Count == 0 ? "" : this.FileUploadDirs.First();

            this.DeviceChassisIDSlotID = slotID;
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

        string _deviceChassisIDSlotID = string.Empty;
        public string DeviceChassisIDSlotID
        {
            get { return _deviceChassisIDSlotID; }
            internal set { base.Set(() => this.DeviceChassisIDSlotID, ref _deviceChassisIDSlotID, value); ; }
        }

        string _cfgFileToUpload = string.Empty;
        public string CfgFileToUpload
        {
            get { return _cfgFileToUpload; }
            set { base.Set(()=>this.CfgFileToUpload,ref _cfgFileToUpload,value); }
        }

        string _cfgFilePath = string.Empty;
        public string CfgFilePath
        {
            get { return _cfgFilePath; }
            set { base.Set(() => this.CfgFilePath, ref _cfgFilePath, value); }
        }

        bool _isCfgFileChoseBtnEnable = true;
        public bool IsCfgFileChoseBtnEnable
        {
            get { return _isCfgFileChoseBtnEnable; }
            set{ base.Set(()=>this.IsCfgFileChoseBtnEnable,ref _isCfgFileChoseBtnEnable,value); }
        }

        string _curCfgFileName = string.Empty;
        public string CurCfgFileName
        {
            get { return _curCfgFileName; }
            set { base.Set(() => this.CurCfgFileName, ref _curCfgFileName, value); }
        }

        ObservableCollection<string> _fileUploadDirs = new ObservableCollection<string>();
        public ObservableCollection<string> FileUploadDirs
        {
            get { return _fileUploadDirs; }
            set { base.Set(()=>this.FileUploadDirs,ref _fileUploadDirs,value); }
        }

        string _selectedFileUploadDir =string.Empty;
        public string SelectedFileUploadDir
        {
            get { return _selectedFileUploadDir; }
            set { base.Set(() => this.SelectedFileUploadDir, ref _selectedFileUploadDir, value); }
        }

        string _gatherInfoProgress= string.Empty;
        /// <summary>
        /// Hides the base double with a string; code holding this row as DeviceUploadItemBase reads
        /// and writes the separate double field.
        /// </summary>
        public new string  GatherInfoProgress
        {
            get {return _gatherInfoProgress; }
            set { base.Set(()=>this.GatherInfoProgress,ref _gatherInfoProgress,value); }
        }
    }
}
