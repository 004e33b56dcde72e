using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    /// <summary>
    /// 封装上传或下载的工作信息
    /// </summary>
    public class UpOrDownWork
    {
        /// <summary>
        /// 当前文件对象
        /// </summary>
        public FileInformation FileInformation { get; set; }

        /// <summary>
        /// 上传或下载的文件对象
        /// </summary>
        public FileUpOrLoadInfo FileUpOrLoadInfo { get; set; }

        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string LocalFilePath { get; set; }
    }
}
