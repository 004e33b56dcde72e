/*
 * The data service MainViewModel is given (DataService): local and remote listings, the path
 * drop-down history, login and the stop flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    /// <summary>
    /// The stop flag and the stop lock come from the caller through two separate calls,
    /// InitStopConnectFlag and InitStopLock, and the lock is passed as a plain object.
    /// </summary>
    public interface IDataService
    {
        ObservableCollection<FileInformation> GetFileInfoList(ComboxItem item, ComboxItem cboxItem);

        ObservableCollection<ComboxItem> GetComboxList(FileInformation selectedFileInformation, ComboxItem inCombox, ObservableCollection<ComboxItem> comboxList, int serverFlag);

        bool WetherHasAdd(ComboxItem cbxItem, ObservableCollection<ComboxItem> comboxList);

        bool GetTextFileType(string fileName);

        void InitStopConnectFlag(bool flag);

        void InitStopLock(object stopLock);

        ComboxItem GetComboxItem();

        /// <summary>
        /// Login takes the client, a ListBoxItem collection and the parameters as a string list,
        /// and returns an Int32; GetRemoteFileList takes an Int32 loginNum along with an FtpClient.
        /// </summary>
        Int32 LoginFtpServerInfo(FtpClient client, ObservableCollection<ListBoxItem> infoList, List<string> paramList);

        string CreateFtpServerFilePath();

        string GetValue(string key);

        ObservableCollection<FileInformation> GetRemoteFileList(string filePath, ComboxItem item, Int32 loginNum, FtpClient ftpClient);
    }
}
