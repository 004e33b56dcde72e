/*
 * Device file-system management (FileSysManagementService): list a device's files into
 * <addr>_DirectoryAndFile.xml, upload and download one file through the local FTP server, and
 * number the titles of the device tabs.
 */
using System.Collections.ObjectModel;
using Evlelia.Common.Model.DbMap;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.ViewModel;

namespace Evlelia.PilotDeployment.Service.Interface
{
    public interface IFileSysManagementService
    {
        FileSysGetFilesListResult FileSysGetFilesList(Device device, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        UploadTranslateFileResult UploadTranslateFile(FileSysTranslateInfo info, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        DownloadTranslateFileReslt DownloadTranslateFile(FileSysTranslateInfo info, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm);

        string SetSessionHeader(ObservableCollection<SessionItem> sessionList, SessionItem session);
    }
}
