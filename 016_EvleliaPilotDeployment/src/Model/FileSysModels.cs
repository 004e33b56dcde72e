/*
 * File-system management data: one open device tab (SessionItem), the device and file names of a
 * transfer (FileSysTranslateInfo) and the results FileSysManagementService hands back for a
 * listing, an upload and a download.
 */
using System;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;
using Evlelia.PilotDeployment.ViewModel;

namespace Evlelia.PilotDeployment.Model
{
    public class SessionItem : ObservableObject
    {
        private string _header;
        private UserControl _sessionContent;

        public SessionItem()
        {
            SessionID = Guid.NewGuid().ToString();
        }

        /// <summary>Unique per tab; sessions are told apart by it when tabs are closed.</summary>
        public string SessionID { get; private set; }
        /// <summary>Title before numbering: the device name.</summary>
        public string DefaultHeader { get { return Name; } }
        /// <summary>Number appended to DefaultHeader when several tabs show the same device.</summary>
        public int HeaderRepeat { get; set; }

        public string Header
        {
            get { return _header; }
            set { Set("Header", ref _header, value); }
        }

        public UserControl SessionContent
        {
            get { return _sessionContent; }
            set { Set("SessionContent", ref _sessionContent, value); }
        }

        private bool _isCloseEnabled = true;

        /// <summary>False while a transfer of the tab runs, so the tab cannot be closed.</summary>
        public bool IsCloseEnabled
        {
            get { return _isCloseEnabled; }
            set { Set("IsCloseEnabled", ref _isCloseEnabled, value); }
        }

        public UserControl FileManagementDetailControl { get; set; }
        public string Name { get; set; }
        public string IP { get; set; }
        public bool IsHomePage { get; set; }
        public bool IsConnect { get; set; }
        public bool IsTempDevice { get; set; }
        public NewTempDeviceViewModel TempDeviceVM { get; set; }
        public FileSysTranslateInfo TaskInfo { get; set; }
    }

    public class FileSysTranslateInfo
    {
        public Device DeviceInfo { get; set; }
        /// <summary>Source: a local file for an upload, a device path for a download.</summary>
        public string FileName { get; set; }
        /// <summary>Destination: a device folder for an upload, a local file for a download.</summary>
        public string DestFileName { get; set; }
    }

    public class FileSysGetFilesListResult
    {
        public bool IsSuccess { get; set; }
        public bool IsChoosed { get; set; }
        public string FailReason { get; set; }
        public string DeviceIp { get; set; }
        public string DeviceName { get; set; }
        /// <summary>File name of the listing, &lt;addr&gt;_DirectoryAndFile.xml.</summary>
        public string XmlName { get; set; }
    }

    public class UploadTranslateFileResult
    {
        public bool IsSuccess { get; set; }
        public string DeviceIp { get; set; }
        public string DeviceName { get; set; }
        public string DeviceID { get; set; }
        public string ErrorDec { get; set; }
        public int Progress { get; set; }
    }

    public class DownloadTranslateFileReslt
    {
        public bool IsSuccess { get; set; }
        public string DeviceIp { get; set; }
        public string DeviceName { get; set; }
        public string DeviceID { get; set; }
        public string ErrorDec { get; set; }
        public int Progress { get; set; }
    }
}
