/*
 * Runs a configuration check on a CAS host through an already open CLI session. The check program
 * is staged on a local FTP server; the host fetches it, runs it and uploads its result file. The
 * program is copied into FtpRoot/CASInspection and the FTP server is started on the local address
 * chosen for the device. The host's FTP client then gets the program, the host runs it with
 * python, and its FTP client puts CAS-config-result.txt back under the caller's resultName.
 * progress receives 5, 20, 80 and 100 as each stage succeeds, any failure or stop request is
 * thrown, and the finally block deletes both files on the host in every case.
 */
using System;
using System.IO;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.Service.Interface;
using log4net;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// CAS automatic inspection on one CAS host, in the steps of the CAS configuration check
    /// (CASAutomaticConfigurationQueryViewModel.ExecuteConfigQuery): the host fetches the CAS check
    /// program from the FTP root, runs it and puts its XML result back.
    /// </summary>
    public class CASInspectionService : ICASInspectionService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CASInspectionService));

        /// <summary>
        /// Bare file name used for the local copy under the FTP folder, for the FTP get path, and
        /// for the host-side chmod, python and rm commands, which all act on the host's current
        /// directory.
        /// </summary>
        private const string ProgramName = "CAS-getConf.pyc";
        /// <summary>
        /// Subfolder of FtpRoot; the same name forms the FTP paths in the get and put commands, so
        /// the local folder and the server-side path match only while both use this constant.
        /// </summary>
        private const string FtpFolder = "CASInspection";

        /// <summary>The CAS check program shipped beside the program (the maker's compiled file).</summary>
        public string ProgramFile = AppDomain.CurrentDomain.BaseDirectory + @"Resources\Python\" + ProgramName;

        /// <summary>Root of the FTP server the CAS host fetches from and puts to.</summary>
        public string FtpRoot = Constants.APP_START_PATH + @"\FtpServerTemp";

        public string Inspect(NewDeviceCommunication communication, string deviceIp, string resultName, Action<double, string> progress, Func<bool> isStop)
        {
            string folder = Path.Combine(FtpRoot, FtpFolder);
            Directory.CreateDirectory(folder);
            if (!File.Exists(ProgramFile))
            {
                throw new FileNotFoundException("缺少CAS检查程序文件：" + ProgramFile, ProgramFile);
            }
            // Overwrite is on, so a copy left by an earlier run is replaced by the current program
            // file.
            File.Copy(ProgramFile, Path.Combine(folder, ProgramName), true);

            var utils = new CommonUtils();
            string ip = utils.GetlocalIp(22, deviceIp);
            // The server is started before the try block, so a start failure throws before any
            // host-side cleanup, when there is nothing on the host to clean yet.
            if (!FtpServerCommon.instance.StartServer(ip, FtpRoot))
            {
                throw new InvalidOperationException("无法开启FTP，请查看联机帮助！");
            }
            string ftpTarget = ip + " " + FtpServerCommon.instance.GetListenPort(ip);
            progress(5, "开启FTP成功！");
            try
            {
                if (!communication.loginFtp(ftpTarget))
                {
                    throw new InvalidOperationException("登录FTP失败，请查看联机帮助！");
                }
                // Sent while the host's FTP client is logged in, and success is judged only by
                // "Transfer complete" in the echo. logoutFtp runs before the result is checked, so
                // the host leaves its FTP client before any throw.
                bool fetched = communication.ExecCmd("get /" + FtpFolder + "/" + ProgramName + " " + ProgramName, 20).Contains("Transfer complete");
                communication.logoutFtp();
                if (!fetched)
                {
                    throw new InvalidOperationException("下载Python文件失败！");
                }
                progress(20, "下载Python脚本成功！");
                // Stop throws OperationCanceledException inside the try, so a stop still runs the
                // host-side cleanup in finally.
                Stop(isStop);

                communication.ExecCmd("chmod u+x " + ProgramName, 20);
                string echo = communication.ExecCmd("python " + ProgramName, 20);
                // Output is read one more chunk at a time until the program prints its success or
                // failure marker or the shell prompt ~# appears. If none of these appears, the
                // loop ends only when isStop returns true or a read throws.
                while (!(echo.Contains("ZALMETIX CAS-getConf failed") || echo.Contains("ZALMETIX CAS-getConf Successful") || echo.Contains("~#")))
                {
                    Stop(isStop);
                    echo += communication.SSHGetReceiveMsgForSecond(1);
                }
                // Reaching the prompt or the failure marker without the success marker counts as
                // failure.
                if (!echo.Contains("ZALMETIX CAS-getConf Successful"))
                {
                    throw new InvalidOperationException("执行Python脚本失败，请确保CAS设备版本在3.0以上，或查看联机帮助。");
                }
                progress(80, "执行Python脚本完成！");
                Stop(isStop);

                if (!communication.loginFtp(ftpTarget))
                {
                    throw new InvalidOperationException("登录FTP失败，请查看联机帮助！");
                }
                // The host uploads its fixed result file under the caller's resultName. Because
                // the server's root is FtpRoot, the file lands at folder\resultName, which is the
                // path returned below.
                bool sent = communication.ExecCmd("put CAS-config-result.txt /" + FtpFolder + "/" + resultName, 20).Contains("Transfer complete");
                communication.logoutFtp();
                if (!sent)
                {
                    throw new InvalidOperationException("上传XML结果文件失败！");
                }
                progress(100, "获取XML结果文件成功！");
                return Path.Combine(folder, resultName);
            }
            finally
            {
                // Runs on success, failure and stop alike. The echoes of these rm commands are not
                // checked, so a missing file does not change the outcome.
                communication.ExecCmd("rm " + ProgramName, 20);
                communication.ExecCmd("rm CAS-config-result.txt", 20);
            }
        }

        private static void Stop(Func<bool> isStop)
        {
            if (isStop())
            {
                throw new OperationCanceledException("CAS巡检已停止！");
            }
        }
    }
}
