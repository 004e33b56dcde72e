/*
 * Drives network devices through one Tcl interpreter, turning each C# call into a Tcl procedure
 * call and each Tcl reply into a return value or a EvleliaDeviceConnException. Initialize must run
 * first: it creates the interpreter and loads the script libraries. Login then stores the
 * connection handle in _handle, and every later call passes that handle back to Tcl. Replies start
 * with a status code, usually followed by a space and a braced payload, and each method maps that
 * code to an enum value, a trimmed string or an exception. The retrying command methods log out on
 * failure, log in again, and replay elevated privilege mode using the password stored by
 * GetLevel3Privilege. FTP transfers share _filestate so that a started transfer can be polled
 * until it ends.
 */
using System;
using System.Text;
using log4net;
namespace Evlelia.DeviceCommuniactionModule
{
    /// <summary>
    /// 设备操作业务类
    /// </summary>
    public class DeviceCommuniaction
    {
        /// <summary>
        /// One logger is shared by all instances; every failure path writes an error entry with the
        /// method name before it throws or retries.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DeviceCommuniaction));

        /// <summary>
        /// The interpreter that holds the loaded scripts and the live connection state; it is
        /// replaced on every Initialize and released only by TclDeleteInterp.
        /// </summary>
        private TclInterpreter _interp = null;
        /// <summary>
        /// Connection settings (mode, serial parameters, address, port, credentials, FTP settings)
        /// that Login and FTP_Login read each time they build a command.
        /// </summary>
        private DeviceCommuniactionConfig _dcf = null;
        /// <summary>
        /// Proxy hops taken from the proxy configuration, or null for a direct connection;
        /// FormatProxyArr turns them into one Tcl list for Login.
        /// </summary>
        private ProxyConfig[] _proxyArr = null;
        /// <summary>
        /// Connection handle returned by Login. Initialize sets it to "-1", and Logout sets it to
        /// the disconnected marker "断开". Every method except TelnetToOtherDev checks these two
        /// values before it talks to the device.
        /// </summary>
        private string _handle = null;
        /// <summary>
        /// Set to true before each automatic re-login done by the retry loops; nothing in this
        /// class sets it back to false except Initialize or an explicit SetIsReConnection call.
        /// </summary>
        private bool _isReConnection = false;
        /// <summary>
        /// Transfer state passed to Get_fileState. FTP_Get, FTP_Put and FTP_GetFileState set it to
        /// "1" while a transfer is running, and every other outcome sets it back to "-1".
        /// </summary>
        private string _filestate = null;
        /// <summary>
        /// Password kept from the last GetLevel3Privilege call so that the retry loops can enter
        /// privilege mode again after they reconnect.
        /// </summary>
        private string _privilegePass = null;
        /// <summary>
        /// Becomes true on the first GetLevel3Privilege call and stays true, so every later
        /// automatic reconnect also enters privilege mode again.
        /// </summary>
        private bool _isPrivilege = false;

        /// <summary>
        /// 获取是否重定连接的，主要用来记录、重新连接的时候是否需要查看3级权限的话用，否则提示要输入密码，但是已经用了
        /// </summary>
        /// <returns>返回是否重定连接的</returns>
        public bool GetIsReConnection()
        {
            // Callers read this to tell a fresh login from one done automatically by ExecCmd,
            // ExecCmdForTclBug, ExecCmdWaitTimeout, ExecCmdSpecialSign or GetLevel3Privilege.
            return _isReConnection;
        }

        /// <summary>
        /// The retry loops call this with true just before they log in again; callers may reset it
        /// to false once they have handled the reconnect.
        /// </summary>
        public void SetIsReConnection(Boolean state)
        {
            _isReConnection = state;
        }

        /// <summary>
        /// 设备通信句柄
        /// </summary>
        /// <returns></returns>
        public String GetHandle()
        {
            // The handle is opaque to this class: it is only checked against "-1" and "断开" and
            // inserted in braces into each Tcl command.
            return _handle;
        }

        /// <summary>
        /// 设备操作业务类构造函数.
        /// </summary>
        public DeviceCommuniaction() { }

        #region 通信模块使用枚举变量定义
        /// <summary>
        /// Status values that the methods return. Zero and positive values mean success or a state
        /// still in progress, such as an FTP transfer that is running or waiting for an overwrite
        /// answer. Negative values mean failure.
        /// </summary>
        public enum DeviceCommuniactionEnum
        {
            /// <summary>
            /// 执行成功
            /// </summary>
            EXECUTION_SUCCEED = 0,
            /// <summary>
            /// 重定连接成功
            /// </summary>
            RECONNECTION_SUCCEED = 4,
            /// <summary>
            /// 执行失败
            /// </summary>
            EXECUTION_FAILD = -1,
            /// <summary>
            /// 重定连接失败
            /// </summary>
            RECONNECTION_FAILD = -2,
            /// <summary>
            /// 没有登录
            /// </summary>
            NOT_LOGIN = -3,
            /// <summary>
            /// FTP_GET，机器上空间不够
            /// </summary>
            NOT_ENOUGH_SPACE = -4,
            /// <summary>
            /// 传送数据中
            /// </summary>
            DATA_TRANSFERING = 1,
            /// <summary>
            /// 需要交互
            /// </summary>
            NEED_INTERACTIVE = 2,
            /// <summary>
            /// 未进行重连
            /// </summary>
            NOT_RECONNECTION = 3,
            /// <summary>
            /// 3级权限模式进入失败
            /// </summary>
            Level3Privilege_FAILD = -5
        };
        #endregion

        /// <summary>
        /// 设备操作业务类构造函数.
        /// </summary>
        /// <param name="dcf">设备通信配置信息.</param>
        /// <param name="proxyParm">设备通信的代理配置信息.</param>
        public DeviceCommuniaction(DeviceCommuniactionConfig dcf, DeviceCommuniactionProxyConfig proxyParm)
        {
            // Performs the full setup at once, so an instance built this way is ready for Login;
            // the parameterless constructor instead leaves Initialize to the caller.
            Initialize(dcf, proxyParm);
        }

        /// <summary>
        /// 初始化方法.
        /// </summary>
        /// <param name="dcf">设备通信配置信息.</param>
        /// <param name="proxyParm">设备通信的代理配置信息.</param>
        public void Initialize(DeviceCommuniactionConfig dcf, DeviceCommuniactionProxyConfig proxyParm)
        {
            try
            {

                // Every field is reset here, so calling Initialize again on a used instance drops
                // the old handle, transfer state and privilege settings and starts over.
                _dcf = dcf;
                // Without a proxy configuration the array stays null, which FormatProxyArr turns
                // into an empty proxy list.
                if (proxyParm == null)
                {
                    _proxyArr = null;
                }
                else
                {
                    _proxyArr = proxyParm.ProxyArr;
                }
                // "-1" marks that no login has happened yet; GetConnectionState and all the handle
                // checks treat it as not connected.
                _handle = "-1";
                _filestate = "-1";
                _isReConnection = false;
                _isPrivilege = false;
                _privilegePass = "error";
                // Each Initialize creates a new interpreter; the old one, if any, is not deleted
                // here.
                _interp = new TclInterpreter();

                // Sets Tcl's system encoding to code page 936 before any script is loaded, so
                // strings passed between the interpreter and the device use that encoding.
                _interp.TCL_ExecString("encoding system cp936");
                // The script libraries are loaded in a fixed order into the same interpreter; the
                // ZALMETIX_CONN_*, FTP_* and Get_fileState procedures called later by this class
                // come from these files.
                _interp.TCL_ExecFile("zalmetix_expect_lib.tcl");
                _interp.TCL_ExecFile("package.tcl");
                _interp.TCL_ExecFile("zalmetix_conn_lib.tcl");
                _interp.TCL_ExecFile("zalmetix_util_lib.tcl");
                _interp.TCL_ExecFile("messages.tcl");
            }
            catch (System.Exception)
            {
                // Any failure while creating the interpreter or loading a script ends up here; the
                // original exception is dropped and a generic exception with an empty message is
                // thrown.
                Lgr.ErrorFormat("创建TCL解释器，加载TCL文件失败");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.GENERIC_EXCEPTION, "");
            }
        }


        /// <summary>
        /// 鉴于TCL有关退出时的死锁问题，特设置此方法，用于显示的销毁解释器.
        /// </summary>
        public void TclDeleteInterp()
        {
            // After this call the instance has no usable interpreter, so every other method fails
            // until Initialize runs again.
            _interp.TclDeleteInterp();
        }

        /// <summary>
        /// 获取连接是否断开.
        /// </summary>
        /// <returns>连接状态.</returns>
        public Boolean GetConnectionState()
        {
            // Only the two marker values count as disconnected; any other string, including one
            // from a failed parse, counts as connected.
            if (_handle == "-1" || _handle == "断开")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 登录设备.
        /// </summary>
        /// <returns>执行是否成功.</returns>
        public DeviceCommuniactionEnum Login()
        {
            // The proxy list is rebuilt on every login, so a re-login from a retry loop uses the
            // same hops as the first one.
            String proxyStr = FormatProxyArr(_proxyArr);

            // Doubled braces in the format produce literal Tcl braces: the four serial settings
            // become one braced list, and the option names -p, -u and -pw are passed as literal
            // words in front of port, user name and password.
            String cmd = "ZALMETIX_CONN_Login {0} {1} {{{2} {3} {4} {5}}} {6} {{-p}} {7} {{-u}} {8} {{-pw}} {9}";
            String errorInfo = "";
            String result = "";
            // Each configured value goes through TclWord, so spaces or Tcl special characters in a
            // setting stay inside one argument instead of splitting the command.
            String cmdtmp = String.Format(cmd, TclWord(proxyStr), TclWord(_dcf.Mode), TclWord(_dcf.BaudRate), TclWord(_dcf.Parity), TclWord(_dcf.DataBits), TclWord(_dcf.StopBits), TclWord(_dcf.Ip), TclWord(_dcf.Port), TclWord(_dcf.Username), TclWord(_dcf.Password));
            // Same command as above, but with the proxy list and password replaced by asterisks,
            // so the debug log never contains either one.
            String cmdLog = String.Format(cmd, "******", TclWord(_dcf.Mode), TclWord(_dcf.BaudRate), TclWord(_dcf.Parity), TclWord(_dcf.DataBits), TclWord(_dcf.StopBits), TclWord(_dcf.Ip), TclWord(_dcf.Port), TclWord(_dcf.Username), "******");

            Lgr.DebugFormat("cmd:{0}", cmdLog);

            #region 调用通信模块登录设备
            result = "";
            // Two attempts at most: a reply whose status is not "0" gets one more try after a 200
            // ms pause, while a Tcl-level error throws at once without a retry.
            for (int i = 0; i < 2; ++i)
            {

                // A nonzero return code means the Tcl call itself failed, for example because a
                // procedure is not defined; this is treated differently from a device-level
                // failure reported inside the reply.
                int code = _interp.TCL_ExecString(cmdtmp);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：Login()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                // The reply starts with a status code; "0" means the login succeeded, and the rest
                // of the reply carries the handle.
                result = _interp.TCL_GetExecResult();

                if (result.Substring(0, 1).Equals("0"))
                {
                    break;
                }
                else if (0 == i)
                {
                    // The pause happens only after the first failed attempt, so a double failure
                    // costs one 200 ms wait in total.
                    System.Threading.Thread.Sleep(200);
                }

            }



            // After both attempts fail, the error text is cut out of the reply and sent to the
            // caller in the exception message.
            if (!result.Substring(0, 1).Equals("0"))
            {
                Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：Login()");
                // The position of the last opening brace after the status code decides the
                // message. If it lies past index 2, the text runs from the fourth character up to
                // that brace; otherwise everything from the fourth character on is used.
                int last = result.Substring(2).LastIndexOf("{");
                String printExecResult = "";
                if (last > 2)
                {
                    printExecResult = result.Substring(3, last - 1);
                }
                else
                {
                    printExecResult = result.Substring(3);
                }
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
            }

            // The reply is split on spaces and the second token becomes the handle; for a reply "0
            // h1" the handle is "h1".
            String[] resultArr = result.Split(' ');
            _handle = resultArr[1];
            return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
            #endregion
        }

        /// <summary>
        /// 登出设备.
        /// </summary>
        public void Logout()
        {
            String errorInfo = "";
            // Logging out is only allowed with a live handle; calling Logout twice in a row throws
            // NO_HANDLE the second time.
            if (_handle != "-1" && _handle != "断开")
            {
                #region 调用通信模块登出设备
                // "{{{0}}}" makes String.Format output the handle wrapped in one pair of literal
                // braces, so Tcl receives it as a single word. The same pattern is used for the
                // handle in every command below.
                String cmd = String.Format("ZALMETIX_CONN_Close {{{0}}}", _handle);
                int code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：Logout()");
                }
                // The handle is marked disconnected even if the close command failed, so the retry
                // loops always log in again on their next attempt.
                _handle = "断开";
                #endregion
            }
            else {
                // The log entry includes the current handle value, so it shows whether the
                // instance was never connected or was already logged out.
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：Logout()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 执行【display device】获取设备名称.
        /// </summary>
        /// <returns>执行返回值.</returns>
        public String GetDeviceName()
        {
            String errorInfo = "";
            String result = "";
            // Each single-shot method below uses the same guard: if Login has not succeeded or
            // Logout has already run, it logs the handle value and throws NO_HANDLE without
            // calling Tcl.
            if (_handle != "-1" && _handle != "断开")
            {
                #region 执行【display device】获取设备名称.
                // Asks the connection scripts for the device name; this method has no retry, so
                // any failure is passed to the caller as an exception.
                String cmd = String.Format("ZALMETIX_CONN_GetDeviceName {{{0}}}", _handle);
                int code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：GetDeviceName()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // Only the first character is checked, so any reply that does not start with "0"
                // is a failure, including negative codes.
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：GetDeviceName()");
                    // The message is cut the same way as in Login, but when no later brace is
                    // found this version keeps everything from the third character on.
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                // The payload after "0 " loses all of its leading opening braces and then all of
                // its trailing closing braces; for example "0 {Sysname}" gives "Sysname".
                result = result.Substring(2).TrimStart('{');
                result = result.TrimEnd('}');

                
                return result;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：GetDeviceName()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 登录3级权限.
        /// </summary>
        /// <param name="PrivilegePass"></param>
        /// <returns>执行返回值.</returns>
        public DeviceCommuniactionEnum GetLevel3Privilege(String PrivilegePass)
        {
            String errorInfo = "";
            String result = "";
            // The flag and password are stored before the handle check, so even a call that throws
            // NO_HANDLE arms privilege replay for later reconnects.
            _isPrivilege = true;
            _privilegePass = PrivilegePass;
            if (_handle != "-1" && _handle != "断开")
            {
                #region 登录3级权限.
                // Up to four attempts. A failed attempt logs out, which sets the handle to
                // disconnected, and the next attempt sees that marker and logs in again first.
                for (int j = 0; j <= 3; j++)
                {
                    // On the first pass the handle is always live because of the guard above; this
                    // branch only runs after a Logout inside this loop.
                    if (_handle == "断开")
                    {
                        SetIsReConnection(true);
                        if (DeviceCommuniaction.DeviceCommuniactionEnum.EXECUTION_FAILD == Login())
                        {
                            continue;
                        }
                    }
                    // The privilege password is escaped as one Tcl word, and the literal -s option
                    // is passed in braces in front of it.
                    String cmd = String.Format("ZALMETIX_CONN_GetLevel3Privilege {{{0}}} {{-s}} {1}", _handle, TclWord(PrivilegePass));
                    int code = _interp.TCL_ExecString(cmd);
                    if (code != 0)
                    {
                        errorInfo = _interp.TCL_GetErrorInfo();
                        Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：GetLevel3Privilege()");
                        // Logging out here makes the next attempt reconnect from scratch instead
                        // of sending the privilege command again on a broken session.
                        Logout();
                        continue;
                    }
                    result = _interp.TCL_GetExecResult();



                    // An empty or whitespace-only reply is not retried; it throws at once with the
                    // empty reply as its message.
                    if (!String.IsNullOrWhiteSpace(result))
                    {
                        // A reply starting with "-2" returns Level3Privilege_FAILD at once,
                        // without logging out and without retrying, so the session stays connected
                        // in its current mode.
                        if (result.Substring(0, 2).Equals("-2"))
                        {
                            Lgr.ErrorFormat("参数或配置错误，登录3级权限失败，现在与设备是连接着的:{0}", result + " 位置：GetLevel3Privilege()");
                            return DeviceCommuniactionEnum.Level3Privilege_FAILD;
                        }
                        else if (!result.Substring(0, 1).Equals("0"))
                        {
                            Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：GetLevel3Privilege()");
                            // Any other non-zero status drops the connection and goes on to the
                            // next attempt, which logs in again.
                            Logout();
                        }
                        else
                        {
                            // Success returns without a Login, because the session that entered
                            // privilege mode is the one that stays in use.
                            return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
                        }

                    }
                    else
                    {
                        // This throw happens inside the loop, so later attempts are skipped and no
                        // logout or re-login happens first.
                        throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, result);
                    }
                }
                // After four failed attempts the connection is opened again, so the instance is
                // left connected, though not in privilege mode, when the exception below is
                // thrown.
                Login();
                Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：GetLevel3Privilege()");
                // The message comes from the last reply received; it is cut the same way as in the
                // single-shot methods.
                int last = result.Length >= 2 ? result.Substring(2).LastIndexOf("{") : -1;
                String printExecResult = "";
                if (last > 2)
                {
                    printExecResult = result.Substring(3, last - 1);
                }
                else
                {
                    printExecResult = result.Length >= 2 ? result.Substring(2) : result;
                }
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：GetLevel3Privilege()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 打开FTP服务.
        /// </summary>
        /// <returns>执行返回值.</returns>
        public DeviceCommuniactionEnum FTP_Login()
        {
            String errorInfo = "";
            String result = "";
            // The FTP methods need a live handle, since the transfer is driven through the
            // existing device session.
            if (_handle != "-1" && _handle != "断开")
            {
                #region 打开FTP服务.
                // The arguments are, in order: the handle, the FTP server address and port, the
                // device address, and the FTP account credentials.
                String cmd = "FTP_Login {{{0}}} {1} {2} {3} {4} {5}";
                String cmdtmp = String.Format(cmd, _handle, TclWord(_dcf.FtpIp), TclWord(_dcf.FtpPort), TclWord(_dcf.Ip), TclWord(_dcf.FtpUser), TclWord(_dcf.FtpPassword));
                int code = _interp.TCL_ExecString(cmdtmp);

                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：FTP_Login()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // The raw reply goes to the debug log before any check, so the log keeps the full
                // reply even when the call succeeds.
                Lgr.DebugFormat("老FTP_Login结果回显:{0}", result);
                // Only a reply starting with "0" counts as success; every other status throws with
                // the cut-out message.
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_Login()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：FTP_Login()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 关闭FTP服务.
        /// </summary>
        /// <returns>执行返回值.</returns>
        public DeviceCommuniactionEnum FTP_Logout()
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 关闭FTP服务.
                // The logout command's own reply is not checked; only the status of the receive
                // call that follows decides the result.
                String cmd = String.Format("FTP_Logout {{{0}}}", _handle);
                int code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：FTP_Logout()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                //接收FTP_Logout操作中所有的回显
                cmd = String.Format("ZALMETIX_CONN_Receive {{{0}}}", _handle);
                // Reading everything the device echoed after the FTP logout clears the session
                // buffer, so the next command does not receive leftover FTP output as its answer.
                code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：FTP_Logout()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_Logout()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：FTP_Logout()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 查看FTP文件传送状态.
        /// </summary>
        /// <returns>执行返回值.</returns>
        public DeviceCommuniactionEnum FTP_GetFileState()
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 查看FTP文件传送状态.
                // The current _filestate is passed in braces, so the script is told whether a
                // transfer was last seen running ("1") or not ("-1").
                String cmd = String.Format("Get_fileState {{{0}}} {{{1}}}", _handle, _filestate);
                int code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：FTP_GetFileState()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // Status "0" means the transfer is finished, so the state goes back to "-1" and
                // the next poll starts from an idle state.
                if (result.Substring(0, 1).Equals("0"))
                {
                    _filestate = "-1";
                    return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
                }
                else if (result.Substring(0, 1).Equals("1"))
                {
                    // Status "1" means the transfer is still running; callers keep calling this
                    // method until it returns EXECUTION_SUCCEED or throws.
                    _filestate = "1";
                    return DeviceCommuniactionEnum.DATA_TRANSFERING;
                }
                else
                {
                    // Any other status ends the transfer state before throwing, so a later poll
                    // does not continue a failed transfer.
                    _filestate = "-1";
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_GetFileState()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：FTP_GetFileState()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 是否覆盖.
        /// </summary>
        /// <param name="IsCover"></param>
        /// <returns>执行返回值.</returns>
        public DeviceCommuniactionEnum FTP_IsCover(String IsCover)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 是否覆盖.
                // Sends the caller's answer to the device's overwrite prompt, which FTP_Get or
                // FTP_Put report as NEED_INTERACTIVE; the answer is escaped as one Tcl word.
                String cmd = String.Format("FTP_IsCover {{{0}}} {1}", _handle, TclWord(IsCover));
                int code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：FTP_IsCover()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // Every outcome sets _filestate to "-1". Even when this call returns
                // DATA_TRANSFERING, a following FTP_GetFileState starts from "-1".
                if (result.Substring(0, 1).Equals("0"))
                {
                    _filestate = "-1";
                    return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
                }
                else if (result.Substring(0, 1).Equals("1"))
                {
                    // Status "1" returns DATA_TRANSFERING, so the caller goes on to polling in the
                    // same way as after FTP_Get or FTP_Put.
                    _filestate = "-1";
                    return DeviceCommuniactionEnum.DATA_TRANSFERING;
                }
                else if (result.Substring(0, 2).Equals("-2"))
                {
                    // A "-2" reply throws the timeout exception, while every other failure below
                    // throws the general execution failure; both carry the cut-out message.
                    _filestate = "-1";
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_IsCover()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT, printExecResult.Trim());
                }
                else
                {
                    // This branch covers every remaining status, so an unexpected code always ends
                    // in an exception instead of a return value.
                    _filestate = "-1";
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_IsCover()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：FTP_IsCover()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 从设备上下载文件到电脑.
        /// </summary>
        /// <param name="srcFileName">设备上待传输的文件名.</param>
        /// <param name="destFileName">本地电脑上的保存路径.</param>
        /// <returns>执行返回值.</returns>
        public DeviceCommuniactionEnum FTP_Get(String srcFileName, String destFileName)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 下载配置文件.
                // Empty source or target names are rejected before anything is sent to the device.
                if ((srcFileName == "") || (destFileName == ""))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", "FTP_Get参数为空 位置：FTP_Get()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, "FTP_Get参数为空");
                }
                // Both names are escaped as single Tcl words, so paths with spaces or brackets
                // reach the script unchanged.
                String cmd = String.Format("FTP_Get {{{0}}} {1} {2}", _handle, TclWord(srcFileName), TclWord(destFileName));
                int code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：FTP_Get()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // The reply's status code chooses the result: "0" done, "1" running (state "1",
                // poll with FTP_GetFileState), "2" waiting for an answer (use FTP_IsCover), "-3"
                // not enough space, "-2" timeout, anything else a general failure.
                if (result.Substring(0, 1).Equals("0"))
                {
                    _filestate = "-1";
                    return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
                }
                else if (result.Substring(0, 1).Equals("1"))
                {
                    // This is the only outcome of FTP_Get that leaves _filestate at "1", which
                    // FTP_GetFileState then receives.
                    _filestate = "1";
                    return DeviceCommuniactionEnum.DATA_TRANSFERING;
                }
                else if (result.Substring(0, 1).Equals("2"))
                {
                    // The transfer is paused at a device prompt; the state stays "-1" until
                    // FTP_IsCover answers and a later call reports progress.
                    _filestate = "-1";
                    return DeviceCommuniactionEnum.NEED_INTERACTIVE;
                }
                else if (result.Substring(0, 2).Equals("-3"))
                {
                    // Not enough space is returned as a value, not thrown, so the caller can
                    // choose a different target without handling an exception.
                    _filestate = "-1";
                    return DeviceCommuniactionEnum.NOT_ENOUGH_SPACE;
                }
                else if (result.Substring(0, 2).Equals("-2"))
                {
                    // The two-character checks come after the one-character ones; since "-" is
                    // never "0", "1" or "2", the order does not hide any code.
                    _filestate = "-1";
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_Get()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT, printExecResult.Trim());
                }
                else
                {
                    _filestate = "-1";
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_Get()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：FTP_Get()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 上传文件到设备.
        /// </summary>
        /// <param name="srcFileName">本地待传输的文件名.</param>
        /// <param name="destFileName">传到设备的名称.</param>
        /// <returns>执行返回值.</returns>
        public DeviceCommuniactionEnum FTP_Put(String srcFileName, String destFileName)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 上传配置文件.
                // Empty source or target names are rejected before anything is sent to the device.
                if ((srcFileName == "") || (destFileName == ""))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", "FTP_Put参数为空 位置：FTP_Put()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, "FTP_Put参数为空");
                }
                // Uploads a local file to the device through the same session, with both names
                // escaped as single Tcl words.
                String cmd = String.Format("FTP_Put {{{0}}} {1} {2}", _handle, TclWord(srcFileName), TclWord(destFileName));
                int code = _interp.TCL_ExecString(cmd);
                if (code != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：FTP_Put()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                if (result.Substring(0, 1).Equals("0"))
                {
                    _filestate = "-1";
                    return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
                }
                else if (result.Substring(0, 1).Equals("1"))
                {
                    // Same status mapping as FTP_Get, but without a separate not-enough-space
                    // value: a "-3" reply here falls into the general failure branch at the end.
                    _filestate = "1";
                    return DeviceCommuniactionEnum.DATA_TRANSFERING;
                }
                else if (result.Substring(0, 1).Equals("2"))
                {
                    _filestate = "-1";
                    // Status "2" returns NEED_INTERACTIVE, and the caller answers the device
                    // prompt through FTP_IsCover.
                    return DeviceCommuniactionEnum.NEED_INTERACTIVE;
                }
                else if (result.Substring(0, 2).Equals("-2"))
                {
                    // A "-2" reply throws the timeout exception with the cut-out message.
                    _filestate = "-1";
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_Put()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT, printExecResult.Trim());
                }
                else
                {
                    _filestate = "-1";
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：FTP_Put()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：FTP_Put()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 执行不需要等待回显的命令.
        /// </summary>
        /// <returns>执行返回值.</returns>
        public String ExecCmdOnlyForIrfQuit()
        {
            String errorInfo = "";
            String result = "";
            // The command is fixed; callers cannot pass their own text to this method.
            string cmd = "quit";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 调用通信模块发送指令
                // The literal quit is sent inside braces, and no reply is read between the two
                // sends.
                String cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {{{1}}}", _handle, cmd);
                int codeHandle = _interp.TCL_ExecString(cmdHandle);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdOnlyForIrfQuit()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                // An empty line follows the quit, presumably to confirm or clear any prompt the
                // quit causes on the device, and the receive below then reads whatever both sends
                // produced.
                cmd = "";
                cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {{{1}}}", _handle, cmd);
                codeHandle = _interp.TCL_ExecString(cmdHandle);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdOnlyForIrfQuit()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }


                // Only this receive's status is checked; the two sends above only fail on
                // Tcl-level errors.
                String cmdResult = String.Format("ZALMETIX_CONN_Receive {{{0}}}", _handle);
                codeHandle = _interp.TCL_ExecString(cmdResult);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdOnlyForIrfQuit()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }
                // There is no retry and no logout on failure; the connection stays in whatever
                // state the quit left it in.
                result = _interp.TCL_GetExecResult();
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdOnlyForIrfQuit() 命令：quit+空字符串");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2); ;
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                // The echo is returned with its outer braces stripped, in the same way as ExecCmd.
                result = result.Substring(2).TrimStart('{');
                result = result.TrimEnd('}');
                return result;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmdOnlyForIrfQuit() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 为G平台临时解决超脑BUG，2012-10-25
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public String ExecCmdForTclBug(String cmd)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                // Four attempts with the same reconnect flow as ExecCmd; the only differences are
                // the receive procedure and the shape of the returned text.
                for (int i = 0; i <= 3; i++)
                {
                    // This branch runs only after a Logout inside this loop, because the guard
                    // above rejects a disconnected handle before the loop starts.
                    if (_handle == "断开")
                    {
                        SetIsReConnection(true);
                        if (DeviceCommuniaction.DeviceCommuniactionEnum.EXECUTION_FAILD == Login())
                        {
                            continue;
                        }

                        //新加的，确认是否需要重定向入3级权限，如果要是需要了，就重定向入
                        if (_isPrivilege)
                        {
                            // Privilege mode is entered again after each automatic reconnect if it
                            // was ever requested; if that throws, the exception leaves this method
                            // at once.
                            GetLevel3Privilege(_privilegePass);
                        }
                    }
                    #region 调用通信模块发送指令
                    // The caller's command is escaped into one Tcl word, so spaces and special
                    // characters in it reach the device unchanged.
                    String cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {1}", _handle, TclWord(cmd));
                    int codeHandle = _interp.TCL_ExecString(cmdHandle);
                    if (codeHandle != 0)
                    {
                        errorInfo = _interp.TCL_GetErrorInfo();
                        Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdForTclBug()");

                        Logout();
                        continue;
                    }

                    // A separate receive procedure collects the echo here instead of
                    // ZALMETIX_CONN_Receive.
                    String cmdResult = String.Format("ZALMETIX_CONN_Receive_For_TCL_BUG {{{0}}}", _handle);
                    codeHandle = _interp.TCL_ExecString(cmdResult);
                    if (codeHandle != 0)
                    {
                        errorInfo = _interp.TCL_GetErrorInfo();
                        Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdForTclBug()");
                        Logout();
                        continue;
                    }
                    result = _interp.TCL_GetExecResult();
                    if (!result.Substring(0, 1).Equals("0"))
                    {
                        Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdForTclBug() 命令：" + cmd);
                        Logout();
                        continue;
                    }
                    // Only the status code and its space are removed; any braces around the
                    // payload stay, unlike ExecCmd which strips them.
                    return result.Substring(2);
                    #endregion
                }
                // After four failures the connection is opened again so that the instance stays
                // usable, and then the last reply is thrown.
                Login();
                Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdForTclBug() 命令：" + cmd);
                // The exception message is the last reply without its status code, with no further
                // cutting.
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, result.Length >= 2 ? result.Substring(2) : result);

            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmdForTclBug() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 执行非duan登录命令
        /// 为G平台临时解决超脑BUG，2012-10-25
        /// </summary>
        /// <param name="cmd">待执行的命令.</param>
        /// <returns>执行返回值.</returns>
        public String ExecCmd(String cmd)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                int i;
                // Four attempts at most: each failure logs, logs out and moves on; the next
                // attempt sees the disconnected marker, logs in again and replays privilege mode
                // if it was requested.
                for (i = 0; i <= 3; i++)
                {
                    // Because the guard rejects a disconnected handle, the first attempt always
                    // uses the caller's live session, and only later attempts reconnect.
                    if (_handle == "断开")
                    {
                        // The flag is set before the login so that callers checking
                        // GetIsReConnection afterwards can tell the session was rebuilt.
                        SetIsReConnection(true);
                        if (DeviceCommuniaction.DeviceCommuniactionEnum.EXECUTION_FAILD == Login())
                        {
                            continue;
                        }

                        //新加的，确认是否需要重定向入3级权限，如果要是需要了，就重定向入
                        if (_isPrivilege)
                        {
                            // GetLevel3Privilege has its own retry loop, so one reconnect here can
                            // cause several more logins before the command is sent.
                            GetLevel3Privilege(_privilegePass);
                        }
                    }
                    #region 调用通信模块发送指令
                    // The caller's command is escaped into one Tcl word, so spaces and special
                    // characters in it reach the device unchanged.
                    String cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {1}", _handle, TclWord(cmd));
                    int codeHandle = _interp.TCL_ExecString(cmdHandle);
                    if (codeHandle != 0)
                    {
                        errorInfo = _interp.TCL_GetErrorInfo();
                        Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmd()");
                        // A Tcl-level send error is handled like a device failure: the session is
                        // dropped and rebuilt, instead of the immediate throw used by the
                        // single-shot methods.
                        Logout();
                        continue;
                    }

                    // Sending and receiving are separate Tcl calls, so the reply read here is the
                    // echo produced by the send above.
                    String cmdResult = String.Format("ZALMETIX_CONN_Receive {{{0}}}", _handle);
                    codeHandle = _interp.TCL_ExecString(cmdResult);
                    if (codeHandle != 0)
                    {
                        errorInfo = _interp.TCL_GetErrorInfo();
                        Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmd()");
                        Logout();
                        continue;
                    }
                    result = _interp.TCL_GetExecResult();
                    // A failed reply drops the session, so a command that keeps failing causes
                    // four logins before the final exception.
                    if (!result.Substring(0, 1).Equals("0"))
                    {
                        Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmd() 命令：" + cmd);
                        Logout();
                        continue;
                    }

                    // On success the status code and the outer braces are removed; for example "0
                    // {ok}" returns "ok". Example of a retry: if the first reply is "1 {...}", the
                    // second attempt logs in again, sends again and returns that attempt's trimmed
                    // echo.
                    result = result.Substring(2).TrimStart('{');
                    result = result.TrimEnd('}');

                    return result;
                    #endregion
                }

                // After four failures the connection is opened again so that the instance is left
                // logged in, though without privilege mode, before the last error is thrown.
                Login();
                Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmd() 命令：" + cmd);
                // The exception message is cut from the last failed reply in the same way as in
                // the single-shot methods.
                int last = result.Length >= 2 ? result.Substring(2).LastIndexOf("{") : -1;
                String printExecResult = "";
                if (last > 2)
                {
                    printExecResult = result.Substring(3, last - 1);
                }
                else
                {
                    printExecResult = result.Length >= 2 ? result.Substring(2) : result;
                }
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmd() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 执行命令的方法，该方法不过滤回显结果.
        /// </summary>
        /// <param name="cmd">待执行的命令.</param> 
        /// <returns>执行返回值.</returns>
        public String ExecCmdSpecialSign(String cmd)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 调用通信模块发送指令
                // A different send procedure is used here; the reply is read with the normal
                // receive below.
                String cmdHandle = String.Format("ZALMETIX_CONN_Send_Special_Sign {{{0}}} {1}", _handle, TclWord(cmd));
                int codeHandle = _interp.TCL_ExecString(cmdHandle);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdSpecialSign()");
                    // A Tcl-level error logs out and throws without reconnecting, so the caller
                    // gets an exception and a disconnected instance.
                    Logout();
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                // Sending and receiving are separate Tcl calls, so the reply read here is the echo
                // produced by the send above.
                String cmdResult = String.Format("ZALMETIX_CONN_Receive {{{0}}}", _handle);
                codeHandle = _interp.TCL_ExecString(cmdResult);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdSpecialSign()");
                    Logout();
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }
                result = _interp.TCL_GetExecResult();
                // When the device reports failure, the session is dropped and rebuilt, but the
                // command is not sent again.
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdSpecialSign() 命令：" + cmd);
                    // The message is cut out before the reconnect attempts below, so a later
                    // exception still shows the device's original reply.
                    Logout();
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2);
                    }

                    // Up to three logins; a login that throws any exception counts as a failed
                    // attempt and the loop tries again.
                    for (int i = 0; i < 3; ++i)
                    {
                        SetIsReConnection(true);
                        try
                        {
                            // Login handles its own two tries, so this loop can make up to six
                            // login attempts in total.
                            Login();
                        }
                        catch (EvleliaDeviceConnException)
                        {
                            continue;
                        }
                        catch (System.Exception)
                        {
                            continue;
                        }
                        // Privilege mode is entered again after the reconnect; an exception from
                        // it is not caught here and leaves the method.
                        if (_isPrivilege)
                        {

                            GetLevel3Privilege(_privilegePass);
                        }


                        // After a successful reconnect, a bare line break is returned in place of
                        // the command's output, so callers get a non-empty result without any
                        // echo.
                        return "\r\n";

                    }

                    // Reached only when all three logins threw, so the instance is left
                    // disconnected when this exception is raised.
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdSpecialSign() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                // On success the status code and the outer braces are removed, as in ExecCmd.
                result = result.Substring(2).TrimStart('{');
                result = result.TrimEnd('}');
                return result;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmdSpecialSign() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 执行命令的方法，该方法不过滤回显结果.
        /// </summary>
        /// <param name="cmd">待执行的命令.</param> 
        /// <returns>执行返回值.</returns>
        public String ExecCmdSlot(String cmd)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 调用通信模块发送指令
                // A single attempt with no reconnect: on any failure this method logs out and
                // throws, so the caller must call Login before sending another command.
                String cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {1}", _handle, TclWord(cmd));
                int codeHandle = _interp.TCL_ExecString(cmdHandle);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdSlot()");
                    // Logging out before the throw leaves the handle disconnected, so every later
                    // single-shot call fails with NO_HANDLE until Login runs again.
                    Logout();
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                // The echo is collected by a slot-specific receive procedure instead of the normal
                // one.
                String cmdResult = String.Format("ZALMETIX_CONN_ReceiveSlot {{{0}}}", _handle);
                codeHandle = _interp.TCL_ExecString(cmdResult);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdSlot()");
                    Logout();
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }
                result = _interp.TCL_GetExecResult();
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdSlot() 命令：" + cmd);
                    // The session is dropped for a device failure too, not only for a Tcl-level
                    // error.
                    Logout();
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2);
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                // On success the status code and the outer braces are removed, as in ExecCmd.
                result = result.Substring(2).TrimStart('{');
                result = result.TrimEnd('}');
                return result;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmdSlot() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 不等待回显的方法.
        /// 当每次只执行一个命令的时候，使用该方法，该方法会取出当前缓存区内的全部数据
        /// </summary>
        /// <param name="cmd">待执行的命令.</param> 
        /// <returns>执行返回值.</returns>
        public String ExecCmdOnce(String cmd,String timeout)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 调用通信模块发送指令
                // The timeout is passed to Tcl as given; only the empty string is rejected, and
                // its format is not checked here.
                if (timeout == "")
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", "ExecCmdOnce时间为空 位置：ExecCmdOnce() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, "ExecCmdOnce时间为空");
                }
                // The caller's command is escaped into one Tcl word. A send failure throws without
                // logging out, so the session stays as it was.
                String cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {1}", _handle, TclWord(cmd));
                int codeHandle = _interp.TCL_ExecString(cmdHandle);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdOnce() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                // The caller's timeout goes as the second argument to the receive procedure, which
                // returns whatever is in the buffer within that time.
                String cmdResult = String.Format("ZALMETIX_CONN_Receive_Once {{{0}}} {1}", _handle, TclWord(timeout));
                codeHandle = _interp.TCL_ExecString(cmdResult);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdOnce() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // "-3" is checked before the general failure test, so a receive timeout throws the
                // timeout exception with an empty message instead of the cut-out reply.
                if (result.Substring(0, 2).Equals("-3"))
                {
                    Lgr.ErrorFormat("接收回显超时,{0}", " 位置：ExecCmdOnce() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT, "");
                }
                // Any other status that is not "0" throws the general execution failure with the
                // cut-out message.
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdOnce() 命令：" + cmd);
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2);
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }

                // On success the status code and the outer braces are removed, as in ExecCmd.
                result = result.Substring(2).TrimStart('{');
                result = result.TrimEnd('}');
                return result;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmdOnce() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        /// 不等待回显的方法.
        /// </summary>
        /// <param name="timelimit">等待时间.</param> 
        /// <returns>执行返回值.</returns>
        public String ReceiveTimeLimit(String timelimit)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 调用通信模块发送指令
                // Only the empty string is rejected; the time limit is passed to Tcl as given.
                if (timelimit == "")
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", "ReceiveTimeLimit时间为空 位置：ReceiveTimeLimit()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, "ReceiveTimeLimit时间为空");
                }
                // Nothing is sent: this only reads what the device has produced within the time
                // limit, for example the rest of the output of an earlier ExecCmdOnce or
                // ExecCmdTimeLimit.
                String cmdResult = String.Format("ZALMETIX_CONN_Receive_Timelimit {{{0}}} {1}", _handle, TclWord(timelimit));
                int codeHandle = _interp.TCL_ExecString(cmdResult);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ReceiveTimeLimit()");
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // Failures throw without logging out, so the session stays open for another read.
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ReceiveTimeLimit()");
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2);
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                // On success the status code and the outer braces are removed, as in ExecCmd.
                result = result.Substring(2).TrimStart('{');
                result = result.TrimEnd('}');
                return result;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ReceiveTimeLimit()");
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

        /// <summary>
        ///执行命令等待时间限制的方法
        /// </summary>
        /// <param name="cmd">待执行的命令.</param> 
        /// <returns>执行返回值.</returns>
        public String ExecCmdTimeLimit(String cmd, String timelimit)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                #region 调用通信模块发送指令
                // Only the empty string is rejected; the time limit is passed to Tcl as given.
                if (timelimit == "")
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", "ExecCmdTimeLimit时间为空 位置：ExecCmdTimeLimit() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, "ExecCmdTimeLimit时间为空");
                }
                // The caller's command is escaped into one Tcl word. A send failure throws without
                // logging out, so the session stays as it was.
                String cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {1}", _handle, TclWord(cmd));
                int codeHandle = _interp.TCL_ExecString(cmdHandle);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdTimeLimit() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                // The same time-limited receive as ReceiveTimeLimit, run right after the send so
                // it collects that command's echo.
                String cmdResult = String.Format("ZALMETIX_CONN_Receive_Timelimit {{{0}}} {1}", _handle, TclWord(timelimit));
                codeHandle = _interp.TCL_ExecString(cmdResult);
                if (codeHandle != 0)
                {
                    errorInfo = _interp.TCL_GetErrorInfo();
                    Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdTimeLimit() 命令：" + cmd);
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                }

                result = _interp.TCL_GetExecResult();
                // No retry and no logout: a device failure throws with the cut-out message and
                // leaves the session open.
                if (!result.Substring(0, 1).Equals("0"))
                {
                    Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdTimeLimit() 命令：" + cmd);
                    int last = result.Substring(2).LastIndexOf("{");
                    String printExecResult = "";
                    if (last > 2)
                    {
                        printExecResult = result.Substring(3, last - 1);
                    }
                    else
                    {
                        printExecResult = result.Substring(2);
                    }
                    throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                }
                // On success the status code and the outer braces are removed, as in ExecCmd.
                result = result.Substring(2).TrimStart('{');
                result = result.TrimEnd('}');
                return result;
                #endregion
            }
            else
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmdTimeLimit() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }


        /// <summary>
        /// 执行非duan登录命令
        /// 为G平台临时解决超脑BUG，2012-10-25
        /// </summary>
        /// <param name="cmd">待执行的命令.</param>
        /// <returns>执行返回值.</returns>
        public String ExecCmdWaitTimeout(String cmd)
        {
            String errorInfo = "";
            String result = "";
            if (_handle != "-1" && _handle != "断开")
            {
                // Four attempts with the same logout, reconnect and privilege replay flow as
                // ExecCmd; only the receive procedure differs.
                for (int i = 0; i <= 3; i++)
                {
                    // This branch runs only after a Logout inside this loop, because the guard
                    // above rejects a disconnected handle before the loop starts.
                    if (_handle == "断开")
                    {
                        SetIsReConnection(true);
                        if (DeviceCommuniaction.DeviceCommuniactionEnum.EXECUTION_FAILD == Login())
                        {
                            continue;
                        }

                        //新加的，确认是否需要重定向入3级权限，如果要是需要了，就重定向入
                        if (_isPrivilege)
                        {
                            GetLevel3Privilege(_privilegePass);
                        }
                    }
                    #region 调用通信模块发送指令
                    // The caller's command is escaped into one Tcl word, so spaces and special
                    // characters in it reach the device unchanged.
                    String cmdHandle = String.Format("ZALMETIX_CONN_Send {{{0}}} {1}", _handle, TclWord(cmd));
                    int codeHandle = _interp.TCL_ExecString(cmdHandle);
                    if (codeHandle != 0)
                    {
                        errorInfo = _interp.TCL_GetErrorInfo();

                        // A send failure is not logged here, but it still drops the session so
                        // that the next attempt reconnects.
                        Logout();
                        continue;
                    }

                    // The echo is collected by a waiting receive procedure instead of
                    // ZALMETIX_CONN_Receive.
                    String cmdResult = String.Format("ZALMETIX_CONN_ReceiveWait {{{0}}}", _handle);
                    codeHandle = _interp.TCL_ExecString(cmdResult);
                    if (codeHandle != 0)
                    {
                        errorInfo = _interp.TCL_GetErrorInfo();
                        Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：ExecCmdWaitTimeout() 命令：" + cmd);
                        Logout();
                        continue;
                    }
                    result = _interp.TCL_GetExecResult();
                    // A failed reply drops the session, so a command that keeps failing causes
                    // four logins before the final exception.
                    if (!result.Substring(0, 1).Equals("0"))
                    {
                        Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdWaitTimeout() 命令：" + cmd);
                        Logout();
                        continue;
                    }

                    // On success the status code and the outer braces are removed, as in ExecCmd.
                    result = result.Substring(2).TrimStart('{');
                    result = result.TrimEnd('}');

                    return result;
                    #endregion
                }

                // After four failures the connection is opened again so that the instance stays
                // logged in, then the last reply's message is thrown.
                Login();
                Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：ExecCmdWaitTimeout() 命令：" + cmd);
                int last = result.Length >= 2 ? result.Substring(2).LastIndexOf("{") : -1;
                String printExecResult = "";
                if (last > 2)
                {
                    printExecResult = result.Substring(3, last - 1);
                }
                else
                {
                    printExecResult = result.Length >= 2 ? result.Substring(2) : result;
                }
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
            }
            else   
            {
                Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：ExecCmdWaitTimeout() 命令：" + cmd);
                throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
            }
        }

         /// <summary>
        /// 格式化代理信息，便于登录源设备的时候，拼接命令行.
        /// </summary>
        /// <param name="proxy_arr">多组代理信息.</param>
        /// <returns>字符串.</returns>
         private String FormatProxyArr(ProxyConfig[] proxy_arr)
         {
             // An empty result stands for no proxies; Login passes it through TclWord, which turns
             // it into an empty braced word.
             String proxyStr = "";
             if (proxy_arr != null)
             {
                 // Hops keep their array order, so the first entry is the first hop the scripts
                 // connect through.
                 for (int i = 0; i < proxy_arr.Length; i++)
                 {
                     // Each hop becomes one braced six-field list (mode, address, port, user,
                     // password, type), with every field escaped by TclWord. Login escapes the
                     // whole string once more, so Tcl receives it as a single list of hop lists.
                     String fomat = "{{{0} {1} {2} {3} {4} {5}}}";
                     String proxyEntry = String.Format(fomat, TclWord(proxy_arr[i].proxyMode), TclWord(proxy_arr[i].proxyIp), TclWord(proxy_arr[i].proxyPort), TclWord(proxy_arr[i].proxyUser), TclWord(proxy_arr[i].proxyPass), TclWord(proxy_arr[i].proxytype));
                     // The hops are joined with single spaces, with no leading space before the
                     // first one; two hops give "{...} {...}".
                     if (proxyStr == "")
                     {
                         proxyStr = proxyEntry;
                     }
                     else
                     {
                         proxyStr = proxyStr + " " + proxyEntry;
                     }
                 }
             }
             else
             {
                 // This sets the same empty value the variable already holds, so a null array and
                 // a zero-length array give the same empty proxy list.
                 proxyStr = "";
             }
            return proxyStr;

         }

         /// <summary>
         /// 将参数转换为单个Tcl单词（反斜杠转义特殊字符）.
         /// </summary>
         /// <param name="value">参数值.</param>
         /// <returns>Tcl单词.</returns>
         private static String TclWord(object value)
         {
             // Non-string values such as port numbers are turned into text first; null gives an
             // empty string and takes the branch below.
             String text = Convert.ToString(value);
             // An empty value becomes "{}", an empty Tcl word, so the argument keeps its position
             // instead of disappearing from the command.
             if (String.IsNullOrEmpty(text))
             {
                 return "{}";
             }
             // Twice the length is enough, because each character becomes at most two characters.
             StringBuilder sb = new StringBuilder(text.Length * 2);
             foreach (char c in text)
             {
                 // Each character that Tcl would treat as a separator, substitution, quote,
                 // comment or brace gets a backslash in front of it, so the whole value stays one
                 // literal word; for example "a b$c" becomes "a\ b\$c".
                 switch (c)
                 {
                     // Control characters become backslash letter sequences, which Tcl turns back
                     // into the same characters when it parses the word.
                     case '\n': sb.Append("\\n"); break;
                     case '\r': sb.Append("\\r"); break;
                     case '\t': sb.Append("\\t"); break;
                     case '\v': sb.Append("\\v"); break;
                     case '\f': sb.Append("\\f"); break;
                     // A backslash is escaped as well; otherwise a value ending in a backslash
                     // would combine with the next character of the command.
                     case '\\': case '{': case '}': case '[': case ']':
                     case '$': case '"': case ';': case ' ': case '#':
                         sb.Append('\\').Append(c); break;
                     default: sb.Append(c); break;
                 }
             }
             return sb.ToString();
         }

         /// <summary>
         /// 登录远程设备.
         /// </summary>
         /// <param name="ip">远程设备地址.</param>
         /// <param name="username">用户名.</param>
         /// <param name="password">密码.</param>
          /// <returns>登录结果。</returns>
        
         public DeviceCommuniactionEnum TelnetToOtherDev(String ip, String username, String password)
         {
             String proxyStr = FormatProxyArr(_proxyArr);
             String cmd = "ZALMETIX_CONN_OpenTelnetToOtherDev {{{0}}} {1} {2} {3}";
             String errorInfo = "";
             String result = "";
             // Opens a telnet session from the connected device to another one; the address and
             // credentials are escaped as Tcl words, and the handle is inserted without the
             // connected check used by the other methods.
             String cmdtmp = String.Format(cmd, _handle, TclWord(ip), TclWord(username), TclWord(password));

             #region 调用通信模块登录设备
             // A Tcl-level error throws at once; there is no retry and no logout.
             int code = _interp.TCL_ExecString(cmdtmp);
             if (code != 0)
             {
                 errorInfo = _interp.TCL_GetErrorInfo();
                 Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：TelnetToOtherDev()");
                 throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
             }

             result = _interp.TCL_GetExecResult();
             // Any status other than "0" throws with the cut-out message; a failed hop leaves the
             // current session open.
             if (!result.Substring(0, 1).Equals("0"))
             {
                 Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：TelnetToOtherDev()");
                 int last = result.Substring(2).LastIndexOf("{");
                 String printExecResult = "";
                 if (last > 2)
                 {
                     printExecResult = result.Substring(3, last - 1);
                 }
                 else
                 {
                     printExecResult = result.Substring(2);
                 }
                 throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
             }
             // Success returns only a status; output from the remote login is not returned to the
             // caller.
             return DeviceCommuniactionEnum.EXECUTION_SUCCEED;
             #endregion
         }

         /// <summary>
         /// 退出登录远程设备.
         /// </summary>
         public String QuitTelnetToOtherDev()
         {
             String errorInfo = "";
             String result = "";
             // Closing the onward telnet session needs a live handle, unlike TelnetToOtherDev.
             if (_handle != "-1" && _handle != "断开")
             {
                 #region 退出登录远程设备.
                 // Asks the scripts to leave the remote device and go back to the device the
                 // handle was opened on.
                 String cmd = String.Format("ZALMETIX_CONN_QuitTelnetToOtherDev {{{0}}}", _handle);
                 int code = _interp.TCL_ExecString(cmd);
                 if (code != 0)
                 {
                     errorInfo = _interp.TCL_GetErrorInfo();
                     Lgr.ErrorFormat("加载设备通信模块失败  {0}", errorInfo + " 位置：QuitTelnetToOtherDev()");
                     throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.LOAD_DEVIICECOMUNIACTION_MODULE_FAILD, "");
                 }

                 result = _interp.TCL_GetExecResult();
                 // Failures throw without logging out, so the original session stays open.
                 if (!result.Substring(0, 1).Equals("0"))
                 {
                     Lgr.ErrorFormat("执行设备通信模块失败，原因：{0}", result + " 位置：QuitTelnetToOtherDev()");
                     int last = result.Substring(2).LastIndexOf("{");
                     String printExecResult = "";
                     if (last > 2)
                     {
                         printExecResult = result.Substring(3, last - 1);
                     }
                     else
                     {
                         printExecResult = result.Substring(2);
                     }
                     throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_FAILD, printExecResult.Trim());
                 }
                 // On success the status code and the outer braces are removed, and the remaining
                 // echo of the quit is returned.
                 result = result.Substring(2).TrimStart('{');
                 result = result.TrimEnd('}');

                 return result;
                 #endregion
             }
             else
             {
                 Lgr.ErrorFormat("未创建连接或创建连接失败,handle = {0}", _handle + " 位置：QuitTelnetToOtherDev()");
                 throw new EvleliaDeviceConnException((int)DeviceCommuniactionException.NO_HANDLE, "");
             }
         }
    }
}
