/*
 * Groups one transfer's FileUpOrLoadInfo with the local and server folder paths it belongs to, as
 * plain settable properties with no logic.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    public class CollectInfo
    {
        /// <summary>
        /// 上传或会在的客户端和服务端信息
        /// </summary>
        public FileUpOrLoadInfo UpOrLoadInfo { get; set; }

        /// <summary>
        /// 本地文件夹路径信息
        /// </summary>
        public string LocalPath { get; set; }

        /// <summary>
        /// 服务端文件夹路径信息
        /// </summary>
        public string ServerPath { get; set; } 
    }
}
