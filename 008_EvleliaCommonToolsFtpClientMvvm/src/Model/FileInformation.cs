/*
 * Plain data objects for the file panes and transfers. DataService fills FileInformation: FileSize
 * holds kilobytes rounded up as text, and FileType is "文件夹" for folders or an extension label. The
 * "..." entry has neither, and GetComboxList treats it as a folder. FileUpOrLoadInfo derives from
 * ObservableObject, so a bound transfer row updates when Status, TransRate or FileSize change.
 * HandleInfo carries two flags with no logic.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    /// <summary>
    /// 文件对象
    /// </summary>
    public class FileInformation
    {
        private string _fileName = null;

        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private string _fileSize = null;

        /// <summary>
        /// 文件大小
        /// </summary>
        public string FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        private string _fileType = null;

        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        private HandleType _upOrDownload;

        /// <summary>
        /// 用它来表示上载状态
        /// </summary>
        public HandleType UpOrDownload
        {
            get { return _upOrDownload; }
            set { _upOrDownload = value; }
        }
    }

    /// <summary>
    /// 文件上传或下载对象
    /// </summary>
    public class FileUpOrLoadInfo: ObservableObject
    {
        private string _status = String.Empty;
        /// <summary>
        ///状态
        /// </summary>
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Set raises PropertyChanged only when the new value differs from the stored one.
                Set(() => Status, ref _status, value); 
            }
        }

        private string _transrate = String.Empty;
        /// <summary>
        /// 传输速度
        /// </summary>
        public String TransRate
        {
            get
            {
                return _transrate;
            }
            set
            {
                Set(() => TransRate, ref _transrate, value);
            }
        }

        /// <summary>
        /// Plain auto-properties: changes to these are not announced to bindings.
        /// </summary>
        public string FileName { get; set; }

        public string HostIp { get; set; }

        public string From { get; set; }

        public string To { get; set; }

        public string Type { get; set; }

        private string _fileSize = String.Empty;
        /// <summary>
        /// 文件大小
        /// </summary>
        public string FileSize
        {
            get
            {
                return _fileSize;
            }
            set 
            {
                Set(() => FileSize, ref _fileSize, value); 
            }
        }
    }

    /// <summary>
    /// 表示传输状态
    /// </summary>
    public class HandleInfo
    {
        /// <summary>
        /// 是否忙碌
        /// </summary>
        public Boolean IsBusy { get; set; }

        /// <summary>
        /// 是否停止
        /// </summary>
        public Boolean IsStop { get; set; }
    }
}
