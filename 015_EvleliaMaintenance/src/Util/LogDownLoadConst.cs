/*
 * A singleton holding folder names for log downloads: the local download folder and a temporary
 * FTP folder.
 */
namespace Evlelia.Maintenance.Util
{
    public class LogDownLoadConst
    {
        public static readonly LogDownLoadConst Instance = new LogDownLoadConst();

        public string DownLoadToLocalPath = "LogDownLoad";
        public static string FtpServerPath = "FtpServerTemp";//临时文件
    }
}
