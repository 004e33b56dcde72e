/*
 * Exposes a native FTP library through public instance wrappers and registers the tool with the
 * host suite through MEF. FtpClient holds no state: each public method passes its arguments
 * straight to the matching cdecl import and returns the native result unchanged. The int count
 * argument of most calls is the session number returned by the login call, which DataService
 * passes on when listing and then reads the listing back from the local file named by outputfile.
 * FtpClientMvvmLoad gives the suite the tool's icon, name, executable path, type and an update
 * description embedded in the assembly.
 */
using System;
using System.Runtime.InteropServices;

namespace Evlelia.CommonTools.FtpClientMvvm
{
    using System.Windows.Threading;
    using System.Windows.Controls;
    /// <summary>
    /// Hammer工具-FtpClient类（用于直接对dll进行调用）
    /// </summary>
    public class FtpClient
    {
        #region 注入C的dll方法
        // lib\FtpClient.dll can't be had: each import forwards to its stand-in, stubs/FtpClientNative (FluentFTP).

        /// <summary>
        /// 通过ip地址登录ftpServer
        /// </summary>
        private static int FtpConnect(string host) => FtpClientNative.FtpClientLib.FtpConnect(host);

        /// <summary>
        /// 输入登陆用户名和密码
        /// </summary>
        private static int FtpLogin(string user, string pass) => FtpClientNative.FtpClientLib.FtpLogin(user, pass);

        /// <summary>
        /// 显示目录下的所有文件，不包括子目录
        /// </summary>
        /// <returns></returns>
        private static int FtpList(int count,string outputfile,string path) => FtpClientNative.FtpClientLib.FtpList(count, outputfile, path);

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <returns></returns>
        private static int FtpGet(int count,string outputfile,string path,Char mode) => FtpClientNative.FtpClientLib.FtpGet(count, outputfile, path, mode);

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <returns></returns>
        private static int FtpPut(int count,string inputfile,string path,Char mode) => FtpClientNative.FtpClientLib.FtpPut(count, inputfile, path, mode);

        /// <summary>
        /// 退出与服务器的连接
        /// </summary>
        /// <returns></returns>
        private static int FtpQuit(int count) => FtpClientNative.FtpClientLib.FtpQuit(count);

        /// <summary>
        /// 停止操作
        /// </summary>
        /// <returns></returns>
        private static int FtpStop(int count) => FtpClientNative.FtpClientLib.FtpStop(count);

        /// <summary>
        /// 获取当前工作目录的路径
        /// </summary>
        /// <returns></returns>
        private static string FtpPwd(int count) => FtpClientNative.FtpClientLib.FtpPwd(count);

        /// <summary>
        /// 删除FTP服务器上的文件
        /// </summary>
        /// <param name="count"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static int FtpDel(int count, string path) => FtpClientNative.FtpClientLib.FtpDel(count, path);

        /// <summary>
        /// 在FTP服务器中创建一个文件夹
        /// </summary>
        /// <param name="count"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static int FtpMkdir(int count, string path) => FtpClientNative.FtpClientLib.FtpMkdir(count, path);

        /// <summary>
        /// 在FTP服务器中删除后一个文件夹
        /// </summary>
        /// <param name="count"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static int FtpRmdir(int count, string path) => FtpClientNative.FtpClientLib.FtpRmdir(count, path);

        /// <summary>
        /// 获取指定传输号的传输大小
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private static long GetFtpTransSize(int count) => FtpClientNative.FtpClientLib.GetFtpTransSize(count);

        /// <summary>
        /// 获取当前的连接状态是否存在
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        private static int FtpCkeckLink(int count) => FtpClientNative.FtpClientLib.FtpCkeckLink(count); 

        #endregion 注入C的dll方法

        #region 将C dll方法封装
        /// <summary>
        /// The int result is returned unchanged and is not checked here.
        /// </summary>
        public int FtpClientConnect(string host)
        {
            return FtpConnect(host);
        }

        /// <summary>
        /// DataService treats a result of 1 or more as a successful login and passes that value as
        /// the count argument of later calls.
        /// </summary>
        public int FtpClientLogin(string user, string pass)
        {
            return FtpLogin(user, pass);
        }

        /// <summary>
        /// DataService reads the listing from the local file outputfile after this call returns,
        /// and treats a result of 0 as failure.
        /// </summary>
        public int FtpClientList(int count,string outputfile,string path)
        {
            return FtpList(count, outputfile, path);
        }

        /// <summary>
        /// mode is a single character passed through unchanged, as in FtpClientPut.
        /// </summary>
        public int FtpClientGet(int count, string outputfile, string path, Char mode)
        {
            return FtpGet(count, outputfile, path, mode);
        }

        public int FtpClientPut(int count,string inputfile,string path,Char mode)
        {
            return FtpPut(count, inputfile, path, mode);
        }

        public int FtpClientQuit(int count)
        { 
            return FtpQuit(count);
        }

        public int FtpClientStop(int count)
        {
            return FtpStop(count);
        }

        public string FtpClientPwd(int count)
        {
            return FtpPwd(count);
        }

        public int FtpClientDel(int count, string path)
        {
            return FtpDel(count, path);
        }

        public int FtpClientMkdir(int count, string path)
        {
            return FtpMkdir(count, path);
        }
        public int FtpClientRmdir(int count, string path)
        {
            return FtpRmdir(count, path);
        }
        public long FtpGetTransSize(int count)
        { 
            return GetFtpTransSize(count);
        }

        public int FtpClientCkeckLink(int count)
        {
            return FtpCkeckLink(count);
        } 
        #endregion 将C dll方法封装
    }

    /// <summary>
    /// 本FtpClient已集成了“Evlelia.CommonTools.Util.IToolFrame”接口
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(Evlelia.CommonTools.Util.IToolFrame))]
    public class FtpClientMvvmLoad : Evlelia.CommonTools.Util.IToolFrame
    {
        #region IToolFrame 成员

        /// <summary>
        /// A new Image is built on every call, because a WPF element can have only one parent, so
        /// each caller gets its own. The pack URI points into the FtpClientMvvm assembly's
        /// Resources/Images/StarrySky folder, so the PNG must be compiled there as a Resource.
        /// </summary>
        public System.Windows.Controls.Image GetIconUri()
        {
            return new System.Windows.Controls.Image
            { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Resources/Images/StarrySky/FtpClient_Normal.png", "FtpClientMvvm"))) };
        }

        public string GetToolName()
        {
           return "FTP客户端";
        }

        /// <summary>
        /// Built from Environment.CurrentDirectory at call time, so the result follows the
        /// process's working directory, not the assembly's location.
        /// </summary>
        public string GetExeDir()
        {
            return System.IO.Path.Combine(Environment.CurrentDirectory, "FtpClientMvvm.exe");
        }

        public Evlelia.CommonTools.Model.ToolType GetToolType()
        {
            return Evlelia.CommonTools.Model.ToolType.BuiltIn;
        }

        public Evlelia.CommonTools.Util.BuiltInToolType GetBuiltInToolType()
        {
            return Evlelia.CommonTools.Util.BuiltInToolType.FtpClient;
        }

        public System.Xml.XmlDocument GetUpdateInfo()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Xml.XmlDocument updateInfo = new System.Xml.XmlDocument();
            // With a null resolver, external references in the loaded document are not resolved.
            updateInfo.XmlResolver = null;
            // The resource name is the root namespace plus the file name; if it does not match,
            // GetManifestResourceStream returns null and Load fails.
            using (System.IO.Stream stream = assembly.GetManifestResourceStream("Evlelia.CommonTools.FtpClientMvvm.FtpClientMvvmCloudSync.xml"))
            {
                updateInfo.Load(stream);
            }
            return updateInfo;
        }
        #endregion
    }
}
