/*
 * Logs into a network device and uses that session to list the device's file systems into an XML
 * file, or to move one file between the device and this host through the local FTP server. Every
 * public operation first reserves the device through the resource service, then logs in with one
 * of the two LoginDevice overloads, runs its commands and finally logs out and releases the
 * reservation in a finally block. Transfers stage files in the FtpServerTemp folder, which is also
 * the root handed to the FTP server at login. Before any transfer the device must pass the CPU and
 * memory checks, and uploads also need enough free flash. The static helpers parse the text that
 * device commands return.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Evlelia.PilotDeployment.Model;
using Evlelia.PilotDeployment.ViewModel;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Modules.FtpServerCommon;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Common.Model.Extensions;
using System.Windows;
using System.Net.Sockets;
using System.Windows.Forms;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.Res;
using log4net;

namespace Evlelia.PilotDeployment.Service
{
    /// <summary>
    /// Holds no per-call state except the resource service instance, so concurrent operations on
    /// different devices share only the static paths, the flash limits and the FTP server
    /// singleton.
    /// </summary>
    public class FileSysManagementService : IFileSysManagementService
    {
        /// <summary>
        /// Builds a connection configuration from a stored device's COM, SSH or Telnet settings and
        /// logs in, directly or through the device's proxy chain. For network connections it also
        /// starts the shared FTP server, so later FTP commands on the returned session can reach
        /// this host. is3PreSuccess reports whether the optional admin-privilege step worked; a
        /// failure there is logged but the logged-in session is still returned.
        /// </summary>
        public NewDeviceCommunication LoginDevice(Device device, out bool is3PreSuccess)
        {
            // The flag starts true and is cleared only when admin access is enabled and the
            // privilege request does not return Success.
            is3PreSuccess = true;
            try
            {
                if (device == null)
                {
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }
                string port = string.Empty;
                string userName = string.Empty;
                string password = string.Empty;
                string adminPassword = string.Empty;
                string connType = string.Empty;
                DeviceCommunicationConfiguration communicationConfig = new DeviceCommunicationConfiguration();
                // When the connection type matches none of the three branches, port and
                // credentials stay empty; the network branch below then fails in int.Parse, and
                // the general catch converts that into error 220010008.
                if (device.ConnectionType == ConnectionType.Com)
                {
                    // COM logins carry no user name or password; only the port and, further down,
                    // the serial line settings are used.
                    port = device.ConnectionCom().Port;
                    connType = "com";
                    userName = "";
                    password = "";
                }
                else if (device.ConnectionType == ConnectionType.SSH)
                {
                    password = device.ConnectionSsh().Password;
                    userName = device.ConnectionSsh().UserName;
                    adminPassword = device.ConnectionSsh().AdminPassword;
                    connType = "ssh";
                    port = device.ConnectionSsh().Port.ToString();
                }
                else if (device.ConnectionType == ConnectionType.Telnet)
                {
                    password = device.ConnectionTelnet().Password;
                    userName = device.ConnectionTelnet().UserName;
                    adminPassword = device.ConnectionTelnet().AdminPassword;
                    connType = "telnet";
                    port = device.ConnectionTelnet().Port.ToString();
                }

                // The folder is created before StartServer because the server is given it as its
                // root; uploads stage files there by staging name and downloads land there.
                FtpServerCommon ftps = FtpServerCommon.instance;
                DirectoryInfo ftpsPath = new DirectoryInfo(Constants.APP_START_PATH + "\\FtpServerTemp");
                if (!ftpsPath.Exists)
                {
                    ftpsPath.Create();
                }
                CommonUtils util = new CommonUtils();
                // Serial connections skip the FTP server entirely, so passing null for the FTP
                // address and port leaves the session without file transfer support.
                if (device.ConnectionType.Equals(ConnectionType.Com))
                {
                    communicationConfig.SetLoginDeviceConfig(port, connType, device.DeviceAddress, userName, password, null, null);
                    communicationConfig.SetComConfig(device.ConnectionCom().BaudRate.ToString(), device.ConnectionCom().Parity.ToStringEx(), device.ConnectionCom().DataBits.ToString(), device.ConnectionCom().StopBits.ToStringEx());
                }
                else
                {
                    // GetlocalIp is called with the device port and address each time, and the
                    // same result is used as the FTP bind address, the lookup key for the listen
                    // port and the address the device is told to connect back to.
                    bool isSucessFtpStart = ftps.StartServer(util.GetlocalIp(int.Parse(port), device.DeviceAddress), ftpsPath.ToString());
                    Lgr.Info("启动ftp server " + isSucessFtpStart.ToString());
                    string ftps_port = ftps.GetListenPort(util.GetlocalIp(int.Parse(port), device.DeviceAddress)).ToString();
                    Lgr.Info("启动ftp server port: " + ftps_port);
                    communicationConfig.SetLoginDeviceConfig(port, connType, device.DeviceAddress, userName, password, util.GetlocalIp(int.Parse(port), device.DeviceAddress), ftps_port);
                }
                DeviceCommunicationProxyConfiguration proxyCommunicationConfig = new DeviceCommunicationProxyConfiguration();
                // Only devices with proxies enabled get a proxy configuration; a null proxy list
                // leaves ProxyArr unset, and the session is still built with that empty
                // configuration.
                if(device.IsProxyEnable)
                {
                    var proxies = device.DeviceProxies();
                    if (proxies != null)
                    {
                        proxyCommunicationConfig.ProxyArr = proxies.ToProxyConfigurations().ToArray();
                    }
                    NewDeviceCommunication newComm = new NewDeviceCommunication(communicationConfig, proxyCommunicationConfig);
                    // Only a Fail result raises 220010008 here; any other login result lets the
                    // session be returned.
                    if (newComm.Login() == NewDeviceCommunication.DeviceCommunicationEnum.Fail)
                    {
                        EvleliaExceptionThrowHelper.Throw(220010008);
                    }
                    // Raising to admin level is attempted only when the device asks for it; a
                    // refusal is logged and reported through is3PreSuccess instead of aborting the
                    // login.
                    if (device.IsAdminAccessEnable)
                    {
                        NewDeviceCommunication.DeviceCommunicationEnum l3Res = newComm.GetLevel3Privilege(adminPassword);
                        if (l3Res != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            is3PreSuccess = false;
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220000037));
                        }
                    }
                    return newComm;
                }
                else
                {
                    // Without proxies the session is built with a null proxy configuration rather
                    // than an empty one.
                    NewDeviceCommunication newComm = new NewDeviceCommunication(communicationConfig, null);
                    if (newComm.Login() == NewDeviceCommunication.DeviceCommunicationEnum.Fail)
                    {
                        EvleliaExceptionThrowHelper.Throw(220010008);
                    }
                    if (device.IsAdminAccessEnable)
                    {
                        NewDeviceCommunication.DeviceCommunicationEnum l3Res = newComm.GetLevel3Privilege(adminPassword);
                        if (l3Res != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            is3PreSuccess = false;
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220000037));
                        }
                    }
                    return newComm;
                }

            }
            catch (EvleliaDeviceConnException exc)
            {
                Lgr.Error(exc);
                throw;
            }
            catch (EvleliaException exc)
            {
                Lgr.Error(exc);
                throw;
            }
            catch (Exception exc)
            {
                Lgr.Error(exc);
                EvleliaExceptionThrowHelper.Throw(220010008);
                // Callers test the returned session for null, so this value reaches them as a
                // missing connection if no exception propagates.
                return null;
            }

        }
        /// <summary>
        /// Same login as the Device overload, but it reads its settings from the temporary-device
        /// view model. Here any login result other than Success raises 220040004, and unexpected
        /// exceptions become 230030049.
        /// </summary>
        public NewDeviceCommunication LoginDevice(NewTempDeviceViewModel vm, out bool is3PreSuccess)
        {
            is3PreSuccess = true;
            try
            {
                #region 获取位置信息
                string port = string.Empty;
                string userName = string.Empty;
                string password = string.Empty;
                string adminPassword = string.Empty;
                string connType = string.Empty;
                // The selected type is compared in lower case, so "SSH" and "ssh" behave alike; an
                // unknown type leaves port empty and int.Parse below throws, which ends up as
                // error 230030049.
                switch (vm.SelectedConnectionType.ToLower())
                {
                    case "com":
                        // The COM port name is lower-cased before it is passed on.
                        port = vm.ComVm.Port.ToLower();
                        connType = "com";
                        userName = "";
                        password = "";
                        break;
                    case "ssh":
                        password = vm.SshVm.Password;
                        userName = vm.SshVm.UserName;
                        adminPassword = vm.SshVm.AdminPassword;
                        // SSH and Telnet both take the port from vm.DevicePort, not from their own
                        // sub-view-models.
                        port = vm.DevicePort;
                        connType = "ssh";
                        break;
                    case "telnet":
                        password = vm.TelnetVm.Password;
                        userName = vm.TelnetVm.UserName;
                        adminPassword = vm.TelnetVm.AdminPassword;
                        port = vm.DevicePort;
                        connType = "telnet";
                        break;
                    default:
                        break;
                }
                #endregion
                //连接设置model
                DeviceCommunicationConfiguration communicationConfig = new DeviceCommunicationConfiguration();
                FtpServerCommon ftps = FtpServerCommon.instance;
                DirectoryInfo ftpsPath = new DirectoryInfo(Constants.APP_START_PATH + "\\FtpServerTemp");
                if (!ftpsPath.Exists)
                {
                    ftpsPath.Create();
                }
                CommonUtils util = new CommonUtils();
                if (vm.SelectedConnectionType.ToLower().Equals("com"))
                {
                    // The device address is trimmed at every use, so stray spaces typed into the
                    // form do not reach the login or the local-address lookup.
                    communicationConfig.SetLoginDeviceConfig(port, connType, vm.DeviceAddress.Trim(), userName, password, null, null);
                    // The serial settings are passed as the strings selected in the form, with no
                    // conversion.
                    communicationConfig.SetComConfig(vm.ComVm.SelectedBaudRate, vm.ComVm.SelectedParity, vm.ComVm.SelectedDataBits, vm.ComVm.SelectedStopBits);
                }
                else
                {
                    bool isSucessFtpStart = ftps.StartServer(util.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim()), ftpsPath.ToString());
                    Lgr.Info("启动ftp server " + isSucessFtpStart.ToString());
                    string ftps_port = ftps.GetListenPort(util.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim())).ToString();
                    Lgr.Info("启动ftp server port: " + ftps_port);
                    communicationConfig.SetLoginDeviceConfig(port, connType, vm.DeviceAddress.Trim(), userName, password, util.GetlocalIp(int.Parse(port), vm.DeviceAddress.Trim()), ftps_port);
                }
                ///代理
                if(vm.IsProxyEnabled && vm.ProxiesVm.ResultProxies.Count > 0)
                {
                    DeviceCommunicationProxyConfiguration proxyCommunicationConfig = new DeviceCommunicationProxyConfiguration();
                    // The proxy count is declared before the individual entries are filled in.
                    proxyCommunicationConfig.SetProxyNumber(vm.ProxiesVm.ResultProxies.Count);
                    foreach (var p in vm.ProxiesVm.ResultProxies)
                    {
                        // Each entry is placed by its proxy level cast to int. The stored password
                        // is decrypted first, the login mode is mapped to its enum name in lower
                        // case, and the proxy type to its enum name as is.
                        proxyCommunicationConfig.SetProxyConfig(p.ProxyLevel, p.LoginMode.MapProxyLoginModeShortToEnum().ToString().ToLower(), p.IP, p.Port.ToString(), p.UserName, SecretHelper.DecryptPasswordStr(p.Password), p.ProxyType.MapProxyTypeShortToEnum().ToString());
                    }
                    NewDeviceCommunication newComm = new NewDeviceCommunication(communicationConfig, proxyCommunicationConfig);
                    // Unlike the Device overload, every result other than Success is treated as a
                    // failed login.
                    if (newComm.Login() != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        Common.Model.CustomException.EvleliaExceptionThrowHelper.Throw(220040004);
                    }
                    //高级管理员权限检查
                    if (vm.IsAdminEnable)
                    {
                        if (newComm.GetLevel3Privilege(adminPassword) != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            is3PreSuccess = false;
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220000037));
                        }
                    }
                    return newComm;
                }
                else
                {
                    NewDeviceCommunication newComm = new NewDeviceCommunication(communicationConfig, null);
                    if (newComm.Login() != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                    {
                        Common.Model.CustomException.EvleliaExceptionThrowHelper.Throw(220040004);
                    }
                    //高级管理员权限检查
                    if (vm.IsAdminEnable)
                    {
                        if (newComm.GetLevel3Privilege(adminPassword) != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            is3PreSuccess = false;
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(220000037));
                        }
                    }
                    return newComm;
                }
            }
            catch (EvleliaDeviceConnException exc)
            {
                Lgr.Error(exc);
                throw;
            }
            catch (EvleliaException exc)
            {
                Lgr.Error(exc);
                throw;
            }
            catch (Exception exc)
            {
                Lgr.Error(exc);
                // Unexpected errors in this overload are reported as 230030049, not the 220010008
                // used by the Device overload.
                EvleliaExceptionThrowHelper.Throw(230030049);
                return null;
            }
        }
        /// <summary>
        /// Reserves the device, logs in and asks it which file systems it has. Each one is then
        /// walked recursively into a &lt;root&gt;&lt;flash name=..&gt;…&lt;/flash&gt;&lt;/root&gt;
        /// XML document saved under TempData\FileSysListed. The result starts as a failure and
        /// becomes a success only after the file is saved. A temporary device logs in with the
        /// view-model credentials, but the Device is still used for the reservation and the names.
        /// </summary>
        public FileSysGetFilesListResult FileSysGetFilesList(Device device, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            NewDeviceCommunication comm = null;
            FileSysGetFilesListResult res = new FileSysGetFilesListResult();
            bool is3GetPreSuccess = true;
            res.IsSuccess = false;
            res.FailReason = "";
            res.IsChoosed = false;
            res.DeviceIp = device.DeviceAddress;
            res.DeviceName = device.DeviceName;
            // The file name is derived from the device address as
            // "<address>_DirectoryAndFile.xml", so listing the same device again overwrites the
            // earlier file.
            res.XmlName = device.DeviceAddress + "_DirectoryAndFile.xml";
            string fileName = Path.Combine(baseFilesListOutPutPath, res.XmlName);
            try
            {

                // 添加资源占用
                var task = new ResDevice(device, device, ResUsageType.Read, string.Format("相同IP地址或相同COM口连接的设备{0}正在获取文件列表中", device.CompositeName));
                var msg = string.Empty;
                if (!_resService.TryAddRes(task, ref msg))
                {
                    Lgr.Info(device.DeviceName + msg);
                    res.FailReason = device.DeviceName + msg;
                    return res;
                }
                comm = isTempDevice ? LoginDevice(tempDeviceVm, out is3GetPreSuccess) : LoginDevice(device, out is3GetPreSuccess);
                // A one-second pause after login, before the first command is sent.
                System.Threading.Thread.Sleep(1000);
                if (comm == null)
                {
                    // A null session is turned into an exception so that it takes the same catch
                    // and cleanup path as other failures.
                    throw new Exception(LocalMessageManager.Instance.GetMessage(220040004));
                }
                else
                {

                    if (!System.IO.Directory.Exists(baseFilesListOutPutPath))
                        Directory.CreateDirectory(baseFilesListOutPutPath);

                    XDocument document = new XDocument();
                    document.Declaration = new XDeclaration("1.0", "utf-8", string.Empty);
                    XElement rootElement = new XElement("root");

                    // "dir ?" makes the device list its file systems; each token before a colon
                    // that is followed by "Device name" is taken as a file system name. For
                    // example, "flash: Device name" gives "flash", which is then listed from
                    // "flash:/".
                    string output = comm.ExecCmd("dir ?", 20);
                    string p_flash = @"(\S+):\s+(Device\s+name)";
                    MatchCollection flash = Regex.Matches(output, p_flash, RegexOptions.IgnoreCase);
                    if (flash != null && flash.Count > 0)
                    {
                        foreach (Match m in flash)
                        {
                            XElement flashElement = new XElement("flash");
                            flashElement.SetAttributeValue("name", m.Groups[1].ToString());
                            WriteFileListToXml(comm, flashElement, m.Groups[1].ToString() + ":/");
                            rootElement.Add(flashElement);
                        }
                    }
                    else
                    {
                        // No file system found ends the run without saving XML; the message asks
                        // the user to check whether the account has enough privilege.
                        res.FailReason = ("获取设备文件列表失败，请确认账号权限是否足够！");
                        return res;
                    }
                    document.Add(rootElement);
                    // The document is saved only after every file system has been walked, so an
                    // exception during any recursive listing leaves no new XML file behind.
                    document.Save(fileName);
                    res.IsSuccess = true;
                }
            }
            catch (Exception exc)
            {
                Lgr.Error(exc.Message);
                // Exceptions leave FailReason as it was, except that a failed admin-privilege step
                // puts message 220040040 in front of it.
                if (!is3GetPreSuccess)
                {
                    res.FailReason = LocalMessageManager.Instance.GetMessage(220040040) + "\n" + res.FailReason;
                }
            }
            finally
            {
                // 删除资源占用
                try
                {
                    // Runs on every exit, including the early returns. It logs out only if a
                    // session was made and always releases the reservation; errors during cleanup
                    // are logged and swallowed so they cannot hide the result.
                    if (comm != null)
                    {
                        comm.Logout();
                    }

                    _resService.DeleteRes(device);
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
            }
            return res;
        }
        /// <summary>
        /// Copies a local file to the device. The file is staged in the FTP folder, the device is
        /// checked (model banner, CPU, memory, free flash), and the device is told to fetch the
        /// file from this host's FTP server under info.DestFileName. Every failure is reported in
        /// ErrorDec with Progress 100 rather than thrown; only IsSuccess true with an empty
        /// ErrorDec means the copy finished.
        /// </summary>
        public UploadTranslateFileResult UploadTranslateFile(FileSysTranslateInfo info, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            UploadTranslateFileResult res = new UploadTranslateFileResult();
            NewDeviceCommunication comm = null;
            // The local path is split on backslashes to get the bare name; the FTP server serves
            // it under a name of this transfer's own, so that transfers of the same name for other
            // devices at the same time don't share the staged file. For example,
            // C:\images\main.bin gives <32 hex digits>_main.bin.
            string[] filenameSplit = info.FileName.Split('\\');
            string filename = Guid.NewGuid().ToString("N") + "_" + filenameSplit[filenameSplit.Length - 1];
            res.DeviceIp = info.DeviceInfo.DeviceAddress;
            res.DeviceName = info.DeviceInfo.DeviceName;
            res.DeviceID = info.DeviceInfo.DeviceId.ToString();
            // ErrorDec is preset to a generic failure message and cleared only on the success
            // path.
            res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040010);
            res.Progress = 0;
            res.IsSuccess = false;
            bool is3PreSuccess = true;
            try
            {
                Lgr.Info(LocalMessageManager.Instance.GetMessage(220040001));

                // 添加资源占用
                var task = new ResDevice(info.DeviceInfo, info.DeviceInfo, ResUsageType.Read, string.Format("相同IP地址或相同COM口连接的设备{0}正在上传文件中", info.DeviceInfo.CompositeName));
                var msg = string.Empty;
                if (!_resService.TryAddRes(task, ref msg))
                {
                    Lgr.Info(info.DeviceInfo.DeviceName + msg);
                    res.ErrorDec = info.DeviceInfo.DeviceName + msg;
                    return res;
                }
                Lgr.Info(LocalMessageManager.Instance.GetMessage(220040002));
                if (info.DeviceInfo == null)
                {
                    res.Progress = 100;
                    res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040011);
                    return res;
                }

                // LoginDevice throws on failure, so login errors go to the outer catch, where the
                // exception message becomes ErrorDec.
                comm = isTempDevice ? LoginDevice(tempDeviceVm, out is3PreSuccess) : LoginDevice(info.DeviceInfo, out is3PreSuccess);

                //复制文件到ftp server目录
                CopyFileToFtpServerPath(info.FileName, filename);
                if (comm != null)
                {

                    // The returned model string is not used. The call matters because it throws
                    // for devices whose version output lacks the expected platform banner and
                    // uptime line, which stops the upload through the outer catch.
                    GetDeviceVersion(comm, info.DeviceInfo);

                    //设备硬件检测
                    try
                    {
                        string checkResult = "";
                        string cpuinfo = comm.ExecCmd("display cpu-usage", 20);
                        Lgr.Info("CPUInfo:" + cpuinfo);
                        // Keeps only the text before the first "<" (the prompt that follows the
                        // output) and removes the echoed command. If the output has no "<",
                        // Substring gets -1 and throws, which the catch below reports as
                        // 220040016.
                        string tmpCpustr = cpuinfo.Substring(0, cpuinfo.IndexOf("<")).Replace("display cpu-usage", "").Trim();
                        // CheckCpu fails the device when any five-second reading is above 85
                        // percent, and throws when no such reading is found at all.
                        bool cpuRes = CheckCpu(tmpCpustr);
                        if (!cpuRes)
                        {
                            checkResult = LocalMessageManager.Instance.GetMessage(220040013);
                        }
                        string meminfo = comm.ExecCmd("display memory", 20);
                        Lgr.Info("MemoryInfo:" + meminfo);
                        string tmpMemstr = meminfo.Substring(0, meminfo.IndexOf("<")).Replace("display memory", "").Trim();
                        bool memRes = CheckMemory(tmpMemstr);
                        if (!memRes)
                        {
                            // When both checks fail, the two messages are joined with "、" and
                            // inserted into message 220040015.
                            if (checkResult == "")
                            {
                                checkResult = LocalMessageManager.Instance.GetMessage(220040014);
                            }
                            else
                            {
                                checkResult += string.Format("、{0}", LocalMessageManager.Instance.GetMessage(220040014));
                            }

                        }

                        if (checkResult != "")
                        {
                            Lgr.Info(checkResult);
                            res.Progress = 100;
                            res.ErrorDec = string.Format(LocalMessageManager.Instance.GetMessage(220040015), checkResult);
                            return res;
                        }
                        // Free flash is checked only for uploads. GetFlashInfo picks the first "N
                        // KB total (M KB free)" fragment from the "dir" output, and an empty
                        // result means the output could not be read.
                        string flashInfo = comm.ExecCmd("dir", 20);
                        Lgr.Debug("FlashInfo:" + flashInfo);
                        string tmpFlashstr = GetFlashInfo(flashInfo);
                        if (string.IsNullOrWhiteSpace(tmpFlashstr))
                        {
                            res.Progress = 100;
                            res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040016);
                            return res;
                        }
                        // CheckFlash returns a non-empty message only when free space is under
                        // both the absolute and the percentage limit.
                        string flashRes = CheckFlash(tmpFlashstr);
                        if (!string.IsNullOrWhiteSpace(flashRes))
                        {
                            res.Progress = 100;
                            res.ErrorDec = string.Format(LocalMessageManager.Instance.GetMessage(220040023), flashRes);
                            return res;
                        }
                    }
                    catch (Exception exc)
                    {
                        Lgr.Error(exc);
                        res.Progress = 100;
                        res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040016);
                        return res;
                    }
                    //检测以上信息

                    NewDeviceCommunication.DeviceCommunicationEnum ftpLoginEnum = NewDeviceCommunication.DeviceCommunicationEnum.Fail;
                    try
                    {
                        // Runs display version again to choose how the transfer is awaited below;
                        // it is called before the FTP login so that it runs as a normal command on
                        // the session.
                        bool bIsV5V35V7 = IsDeviceV35(info.DeviceInfo, comm);

                        ftpLoginEnum = comm.FTP_Login();
                        Lgr.Debug("Login FTP: " + ftpLoginEnum);
                        if (ftpLoginEnum == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {
                            NewDeviceCommunication.DeviceCommunicationEnum ftpGetEnum = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                            bool bisOutTime = false;
                            try
                            {
                                // The device fetches the staging name from the FTP server root
                                // and stores it as info.DestFileName on its own file system.
                                ftpGetEnum = comm.FTP_Get(filename, info.DestFileName);
                                Lgr.Debug("Upload to ftp: " + ftpGetEnum);
                            }
                            catch (EvleliaDeviceConnException exc)
                            {
                                Lgr.Error(exc);
                                ftpGetEnum = NewDeviceCommunication.DeviceCommunicationEnum.Fail;
                                // Only error code 110010009 sets the timeout flag; the exception
                                // is logged and not rethrown.
                                if (exc.ErrorCode == 110010009)
                                {
                                    bisOutTime = true;
                                }
                            }
                            // For devices where IsDeviceV35 returned false and the command timed
                            // out, progress is read from the local FTP server by device address.
                            // The loop keeps polling while the state is 1; -1 counts as a failure,
                            // and any other value leads to a one-second wait and then a state
                            // query to the device.
                            if (!bIsV5V35V7 && bisOutTime)
                            {
                                Lgr.Debug("version: V7; overtime true");
                                int uploadState = FtpServerCommon.instance.GetClientTransferState(info.DeviceInfo.DeviceAddress);
                                Lgr.Debug("uploadState: " + uploadState.ToString());
                                while (uploadState == 1)
                                {
                                    uploadState = FtpServerCommon.instance.GetClientTransferState(info.DeviceInfo.DeviceAddress);
                                }
                                if (uploadState == -1)
                                {
                                    ftpGetEnum = NewDeviceCommunication.DeviceCommunicationEnum.Fail;
                                    Lgr.Debug("uploadState: " + "-1" + "; ftpGetEnum: " + ftpGetEnum);
                                }
                                else
                                {
                                    Lgr.Debug("updatestate: " + uploadState);
                                    Thread.Sleep(1000);
                                    ftpGetEnum = comm.FTP_GetFileState();
                                }
                            }
                            else
                            {

                                Lgr.Debug("version: V3V5V7");

                                // Otherwise the device is queried repeatedly for the transfer
                                // state until it stops reporting Doing.
                                while (ftpGetEnum == NewDeviceCommunication.DeviceCommunicationEnum.Doing)
                                {
                                    ftpGetEnum = comm.FTP_GetFileState();
                                    Lgr.Debug("v357 ftpGetEnum: " + ftpGetEnum);
                                }
                            }
                            Lgr.Debug("ftpGetEnum: " + ftpGetEnum);
                            // Any final state other than Success is reported as 220040019.
                            if (ftpGetEnum != NewDeviceCommunication.DeviceCommunicationEnum.Success)
                            {
                                res.Progress = 100;
                                res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040019);
                                return res;
                            }
                        }
                        else
                        {
                            res.Progress = 100;
                            res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040020);
                            return res;
                        }
                    }
                    catch (Exception exc)
                    {
                        Lgr.Error(exc);
                        res.Progress = 100;
                        res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040019);
                        return res;
                    }
                }
                // Also reached when comm is null, which LoginDevice does not return on its normal
                // paths.
                res.IsSuccess = true;
                res.ErrorDec = string.Empty;
                res.Progress = 100;

                return res;
            }
            catch (Exception exc)
            {
                // The privilege message is logged here; ErrorDec then receives the exception's own
                // message.
                if (!is3PreSuccess)
                {
                    res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040040);
                    Lgr.Error(res.ErrorDec);
                }
                Lgr.DebugFormat("文件上传失败:{0}", info.DeviceInfo.DeviceAddress);
                Lgr.Error(exc);
                res.IsSuccess = false;
                res.Progress = 100;
                res.ErrorDec = exc.Message;
                return res;
            }
            finally
            {
                // 删除资源占用
                try
                {
                    // The staged copy is deleted and the session closed only when a login
                    // succeeded; the reservation is released on every path, and cleanup errors are
                    // logged at debug level only.
                    if (comm != null)
                    {
                        DeleteFileFromFtpServerPath(filename);
                        Lgr.Debug("文件上传，释放设备连接");
                        comm.Logout();
                    }
                    _resService.DeleteRes(info.DeviceInfo);
                }
                catch (Exception ex)
                {
                    Lgr.Debug(ex);
                }
            }
        }
        /// <summary>
        /// Copies a file from the device to this host. The device is told to put info.FileName onto
        /// the local FTP server under a staging name, and the finally block then copies it from the
        /// FTP folder to info.DestFileName. Only CPU and memory are checked first, because the
        /// device's flash is not written.
        /// </summary>
        public DownloadTranslateFileReslt DownloadTranslateFile(FileSysTranslateInfo info, bool isTempDevice, NewTempDeviceViewModel tempDeviceVm)
        {
            DownloadTranslateFileReslt res = new DownloadTranslateFileReslt();
            NewDeviceCommunication comm = null;
            // Device paths use forward slashes, so for example flash:/logs/a.log gives a.log; the
            // file gets that name in the FTP folder behind a prefix of this transfer's own, as in
            // the upload.
            string[] filenameSplit = info.FileName.Split('/');
            string filename = Guid.NewGuid().ToString("N") + "_" + filenameSplit[filenameSplit.Length - 1];
            res.DeviceIp = info.DeviceInfo.DeviceAddress;
            res.DeviceName = info.DeviceInfo.DeviceName;
            res.DeviceID = info.DeviceInfo.DeviceId.ToString();
            // Starts with a generic failure message that is cleared only when the transfer state
            // ends as Success.
            res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040021);
            res.Progress = 0;
            bool is3PreSuccess = true;
            try
            {
                Lgr.Info(LocalMessageManager.Instance.GetMessage(220040001));


                // 添加资源占用
                var task = new ResDevice(info.DeviceInfo, info.DeviceInfo, ResUsageType.Read, string.Format("相同IP地址或相同COM口连接的设备{0}正在上传文件中", info.DeviceInfo.CompositeName));
                var msg = string.Empty;
                if (!_resService.TryAddRes(task, ref msg))
                {
                    Lgr.Info(info.DeviceInfo.DeviceName + msg);
                    res.IsSuccess = false;
                    res.ErrorDec = info.DeviceInfo.DeviceName + msg;
                    return res;
                }
                Lgr.Info(LocalMessageManager.Instance.GetMessage(220040002));
                if (info.DeviceInfo == null)
                {
                    res.Progress = 100;
                    res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040011);
                    return res;
                }
                comm = isTempDevice ? LoginDevice(tempDeviceVm, out is3PreSuccess) : LoginDevice(info.DeviceInfo, out is3PreSuccess);
                if (comm != null)
                {
                    GetDeviceVersion(comm, info.DeviceInfo);
                    //设备硬件检测
                    try
                    {
                        string checkResult = "";
                        string cpuinfo = comm.ExecCmd("display cpu-usage", 20);
                        Lgr.Info("CPUInfo:" + cpuinfo);
                        string tmpCpustr = cpuinfo.Substring(0, cpuinfo.IndexOf("<")).Replace("display cpu-usage", "").Trim();
                        bool cpuRes = CheckCpu(tmpCpustr);
                        if (!cpuRes)
                        {
                            checkResult = LocalMessageManager.Instance.GetMessage(220040013);
                        }
                        string meminfo = comm.ExecCmd("display memory", 20);
                        Lgr.Info("MemoryInfo:" + meminfo);
                        string tmpMemstr = meminfo.Substring(0, meminfo.IndexOf("<")).Replace("display memory", "").Trim();
                        bool memRes = CheckMemory(tmpMemstr);
                        if (!memRes)
                        {
                            if (checkResult == "")
                            {
                                checkResult = LocalMessageManager.Instance.GetMessage(220040014);
                            }
                            else
                            {
                                checkResult += string.Format("、{0}", LocalMessageManager.Instance.GetMessage(220040014));
                            }

                        }
                        // Any failed check returns before the FTP login, so the finally block
                        // finds no staged file to copy but still logs out.
                        if (checkResult != "")
                        {
                            Lgr.Info(checkResult);
                            res.IsSuccess = false;
                            res.Progress = 100;
                            res.ErrorDec = string.Format(LocalMessageManager.Instance.GetMessage(220040015), checkResult);
                            return res;
                        }
                    }
                    catch (Exception exc)
                    {
                        Lgr.Error(exc);
                        res.IsSuccess = false;
                        res.Progress = 100;
                        res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040016);
                        return res;
                    }
                    //检测以上信息


                    NewDeviceCommunication.DeviceCommunicationEnum ftpLoginEnum = NewDeviceCommunication.DeviceCommunicationEnum.Fail;
                    try
                    {
                        // The result decides between polling the local FTP server after a timeout
                        // and polling the device for the transfer state.
                        bool bIsV5V35V7 = IsDeviceV35(info.DeviceInfo, comm);
                        ftpLoginEnum = comm.FTP_Login();
                        Lgr.Debug("Login FTP: " + ftpLoginEnum);
                        if (ftpLoginEnum == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                        {

                            NewDeviceCommunication.DeviceCommunicationEnum ftpGetEnum = NewDeviceCommunication.DeviceCommunicationEnum.Success;
                            //通信响应时间过长 直接退出
                            bool bisOutTime = false;
                            try
                            {
                                // FTP_Put sends the device file info.FileName to the FTP server,
                                // stored under the staging name filename.
                                ftpGetEnum = comm.FTP_Put(info.FileName, filename);
                                Lgr.Debug("Download to ftp: " + ftpGetEnum);
                            }
                            catch (EvleliaDeviceConnException exc)
                            {
                                Lgr.Error(exc);
                                ftpGetEnum = NewDeviceCommunication.DeviceCommunicationEnum.Fail;
                                if (exc.ErrorCode == 110010009)
                                {
                                    bisOutTime = true;
                                }
                            }
                            // This handles the timeout case just as the upload does: it polls the
                            // local FTP server's state for the device address while it is 1,
                            // treats -1 as a failure, and otherwise waits one second and asks the
                            // device.
                            if (!bIsV5V35V7 && bisOutTime)
                            {
                                Lgr.Debug("version: V7; overtime true");
                                int downloadState = FtpServerCommon.instance.GetClientTransferState(info.DeviceInfo.DeviceAddress);
                                Lgr.Debug("downloadState: " + downloadState.ToString());
                                while (downloadState == 1)
                                {
                                    downloadState = FtpServerCommon.instance.GetClientTransferState(info.DeviceInfo.DeviceAddress);
                                }
                                if (downloadState == -1)
                                {
                                    ftpGetEnum = NewDeviceCommunication.DeviceCommunicationEnum.Fail;
                                    Lgr.Debug("downloadState: " + "-1" + "; ftpGetEnum: " + ftpGetEnum);
                                }
                                else
                                {
                                    Lgr.Debug("updatestate: " + downloadState);
                                    Thread.Sleep(1000);
                                    ftpGetEnum = comm.FTP_GetFileState();
                                }
                            }
                            else
                            {

                                Lgr.Debug("version: V3V5V7");

                                while (ftpGetEnum == NewDeviceCommunication.DeviceCommunicationEnum.Doing)
                                {
                                    ftpGetEnum = comm.FTP_GetFileState();
                                    Lgr.Debug("v357 ftpGetEnum: " + ftpGetEnum);
                                }

                            }

                            Lgr.Debug("ftpGetEnum: " + ftpGetEnum);
                            // Success is recorded here, but the file reaches the user's path only
                            // in the finally block.
                            if (ftpGetEnum == NewDeviceCommunication.DeviceCommunicationEnum.Success)
                            {
                                res.IsSuccess = true;
                                res.ErrorDec = string.Empty;
                                res.Progress = 100;
                            }
                            else
                            {
                                res.IsSuccess = false;
                                res.Progress = 100;
                                res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040022);
                                return res;
                            }
                        }
                        else
                        {
                            res.IsSuccess = false;
                            res.Progress = 100;
                            res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040020);
                            return res;

                        }
                    }
                    catch (Exception exc)
                    {
                        Lgr.Error(exc);
                        res.IsSuccess = false;
                        res.Progress = 100;
                        res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040022);
                        return res;
                    }
                }
                // If no session was made, the preset failure message and the default IsSuccess are
                // returned.
                return res;
            }

            catch (Exception exc)
            {
                if (!is3PreSuccess)
                {
                    res.ErrorDec = LocalMessageManager.Instance.GetMessage(220040040);
                    Lgr.Error(res.ErrorDec);
                }
                Lgr.DebugFormat("文件下载失败:{0}", info.DeviceInfo.DeviceAddress);
                Lgr.Error(exc);
                res.IsSuccess = false;
                res.Progress = 100;
                res.ErrorDec = exc.Message;
                return res;
            }
            finally
            {
                try
                {
                    // 删除资源占用
                    if (comm != null)
                    {
                        // Runs on every exit after a login, whatever the transfer result. The
                        // staged file is copied to the user's target only when the transfer
                        // succeeded, and then removed; if no file was staged, CopyFileToUserPath
                        // just logs the copy error.
                        if (!string.IsNullOrEmpty(info.DestFileName))
                        {
                            if (res.IsSuccess)
                            {
                                CopyFileToUserPath(filename, info.DestFileName);
                            }
                            DeleteFileFromFtpServerPath(filename);
                        }
                        Lgr.Debug("文件下载，释放设备连接");
                        comm.Logout();
                    }
                    _resService.DeleteRes(info.DeviceInfo);
                }
                catch (Exception ex)
                {
                    Lgr.Debug(ex);
                }
            }
        }
        /// <summary>
        /// Gives a new session tab a unique title. The method scans the list from the end for the
        /// nearest other session with the same DefaultHeader and takes its HeaderRepeat plus one.
        /// For example, if the list holds "AUX" with repeat 0 and "AUX(1)" with repeat 1, the new
        /// AUX session gets repeat 2 and the title "AUX(2)". The session object itself is changed.
        /// </summary>
        public string SetSessionHeader(ObservableCollection<SessionItem> sessionList, SessionItem session)
        {
            try
            {
                if (sessionList == null)
                {
                    EvleliaExceptionThrowHelper.Throw(220050002);
                }
                if (session == null)
                {
                    EvleliaExceptionThrowHelper.Throw(220050003);
                }
                if (sessionList.Count > 0)
                {
                    int tmpCount = sessionList.Count;
                    // Only the last match counts, so the number follows the most recently added
                    // session with that title, not the highest number in the list.
                    for (int i = tmpCount - 1; i >= 0; i--)
                    {
                        //必须是同名不同session的才设置（也就是重复同名的AUX会多于1个的时候 才需要改变名称）
                        if (sessionList[i].DefaultHeader == session.DefaultHeader && sessionList[i].SessionID != session.SessionID)
                        {
                            session.HeaderRepeat = sessionList[i].HeaderRepeat + 1;
                            break;
                        }
                    }
                }
                // A session that already has a positive HeaderRepeat keeps it and its suffix even
                // when no match is found.
                if (session.HeaderRepeat > 0)
                {
                    return session.DefaultHeader + "(" + session.HeaderRepeat + ")";
                }
                return session.DefaultHeader;
            }
            catch (EvleliaException exc)
            {
                // The two null-argument codes are logged with their own messages and rethrown. Any
                // other Evlelia error code leaves the switch and the method returns null.
                switch (exc.ErrorCode)
                {
                    case 220050002:
                        Lgr.Error(LocalMessageManager.Instance.GetMessage("filesys_setsessionheadersessionlistnull_fail"));
                        throw exc;
                    case 220050003:
                        Lgr.Error(LocalMessageManager.Instance.GetMessage("filesys_setsessionheadersessionitemnull_fail"));
                        throw exc;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Non-Evlelia exceptions are logged and replaced by error 220050004.
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(220050004);
            }
            return null;
        }

        /// <summary>
        /// Lists one folder with "dir &lt;folder&gt;" and adds a file or directory element for
        /// every line the pattern matches, recursing into each directory. The groups are: index,
        /// attribute string, size, timestamp (Mmm dd yyyy hh:mm:ss) and name. Lines that do not fit
        /// the pattern are skipped without notice.
        /// </summary>
        private static void WriteFileListToXml(NewDeviceCommunication comm, XElement flashElement, string folderName)
        {
            try
            {
                string input = string.Format("dir {0}", folderName);
                string output = comm.ExecCmd(input, 20);
                Lgr.Debug(output);
                string p_dir = @"(\d+)\s+(\S+)\s+(\S+)\s+(\S+\s\d+\s\d+\s\S+)\s+(\S+)";

                MatchCollection dirs = Regex.Matches(output, p_dir);
                foreach (Match m in dirs)
                {
                    // An entry counts as a directory whenever its attribute string contains "d".
                    // Its path is built by appending the name and a slash; for example, "flash:/"
                    // plus "logs" lists "flash:/logs/" next.
                    if (m.Groups[2].ToString().Contains("d"))
                    {
                        XElement dirElement = new XElement("directory");
                        dirElement.SetAttributeValue("name", m.Groups[5].ToString());
                        dirElement.SetAttributeValue("modifytime", (ConvertDateTime(m.Groups[4].ToString())));
                        flashElement.Add(dirElement);
                        string folder = m.Groups[5].ToString() + "/";
                        // Recursion depth follows the device's folder nesting, and each level
                        // sends one more command on the same session.
                        WriteFileListToXml(comm, dirElement, folderName + folder);
                    }
                    else
                    {
                        XElement xeFile = new XElement("file");
                        xeFile.SetAttributeValue("name", m.Groups[5].ToString());
                        xeFile.SetAttributeValue("modifytime", (ConvertDateTime(m.Groups[4].ToString())));
                        // Only files get a size attribute, taken as the raw text of the size
                        // column.
                        xeFile.SetAttributeValue("size", m.Groups[3].ToString());
                        flashElement.Add(xeFile);

                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are rethrown so that FileSysGetFilesList abandons the whole document.
                throw exc;
            }
        }
        /// <summary>
        /// Turns "Mmm dd yyyy hh:mm:ss" into "yyyy-MM-dd hh:mm:ss" by splitting on single spaces.
        /// The month abbreviation is mapped to two digits, while the day and time are copied as
        /// written. An unknown month leaves the month part empty, and fewer than four parts throws,
        /// which is logged and returns an empty string.
        /// </summary>
        private static string ConvertDateTime(string msg)
        {
            string month = string.Empty;
            string result = string.Empty;
            try
            {
                string[] substr = msg.Split(' ');
                string monthString = substr[0];
                switch (monthString)
                {
                    case "Jan":
                        month = "01";
                        break;
                    case "Feb":
                        month = "02";
                        break;
                    case "Mar":
                        month = "03";
                        break;
                    case "Apr":
                        month = "04";
                        break;
                    case "May":
                        month = "05";
                        break;
                    case "Jun":
                        month = "06";
                        break;
                    case "Jul":
                        month = "07";
                        break;
                    case "Aug":
                        month = "08";
                        break;
                    case "Sep":
                        month = "09";
                        break;
                    case "Oct":
                        month = "10";
                        break;
                    case "Nov":
                        month = "11";
                        break;
                    case "Dec":
                        month = "12";
                        break;
                    default:
                        break;
                }
                result = string.Format("{0}-{1}-{2} {3}", substr[2], month, substr[1], substr[3]);
            }
            catch (Exception exc)
            {
                Lgr.Error(exc.Message);
                result = string.Empty;
            }
            return result;
        }
        /// <summary>
        /// Runs display version and builds a model label. The output must contain the platform's
        /// "Software, Version" banner and a line of the form "&lt;model&gt; uptime is … days, …
        /// hours, … minutes"; otherwise it throws. The model is the text before "uptime", with the
        /// vendor prefix the code checks for added if missing, followed by " CMW V" and part of the
        /// parsed version. The dev parameter is not read.
        /// </summary>
        public static string GetDeviceVersion(NewDeviceCommunication dc, Device dev)
        {
            try
            {
                string version = dc.ExecCmd("display version", 20);
                Lgr.Debug("device model: " + version);
                string model;
                Regex P_FlshNotEnough = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                Regex Plat_model = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                if (Plat_model.IsMatch(version))
                {
                    if (P_FlshNotEnough.IsMatch(version))
                    {
                        model = Plat_model.Match(version).Groups[1].ToString().Trim();
                        if (!model.ToUpper().StartsWith("H3C "))
                        {
                            model = "H3C " + model;
                        }
                        string versionInfo = GetDeviceVersion(version);
                        // For models matching the CR16 family, everything after the first three
                        // characters of the parsed version is appended. For other models only one
                        // character is appended: for example, "CMW7.1.045-Release 1234" gives "7".
                        if (new Regex(@".*(H3C\s+CR16[0-9]+\s*)", RegexOptions.IgnoreCase).IsMatch(model))
                        {
                            model = model + " CMW V" + versionInfo.Substring(3);
                        }
                        else
                        {
                            model = model + " CMW V" + versionInfo.Substring(3, 1);
                        }
                    }
                    else
                    {
                        throw new Exception("设备为非Comware平台设备或为非H3C设备！");
                    }
                }
                else
                {
                    throw new Exception("设备为非Comware平台设备或为非H3C设备");
                }
                return model;
            }
            catch (Exception exc)
            {
                Lgr.Error(exc);
                // Errors are logged and rethrown unchanged, so callers see the platform message or
                // the empty exception from the string overload.
                throw;
            }
        }
        public static string GetDeviceVersion(string versionInfo)
        {
            string result;
            try
            {
                string model = "";
                Regex regex = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                if (regex.Match(versionInfo).Success)
                {
                    Regex P_version = new Regex(@"Comware Software,\s*Version (3.*|5.20.*|(7.[0-9\.]+))\s*,\s*(((Beta|Test|Release|Feature|Customer|ESS|Feture|Ess|Demo) ([^\s,]+).*)|([A-Z][0-9]+.*))Copyright", RegexOptions.Multiline);
                    versionInfo = versionInfo.Replace("\n", "");
                    versionInfo = versionInfo.Replace("\r", "");
                    if (P_version.IsMatch(versionInfo))
                    {
                        model += "CMW" + P_version.Match(versionInfo).Groups[1] + "-" + P_version.Match(versionInfo).Groups[3];
                    }
                }
                else
                {
                    Regex Hp_model = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);
                    Match Hp_model_get = Hp_model.Match(versionInfo);
                    if (Hp_model_get.Success)
                    {
                        var model_Groups = Hp_model_get.Groups;
                        model = model_Groups[1].ToString().Trim();
                    }
                }
                if (model == "")
                {
                    throw new Exception();
                }
                result = model;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                Lgr.Error("解析display version信息错误！");
                throw new Exception();
            }
            return result;
        }
        /// <summary>
        /// Scans the CPU output line by line and fails on the first "N% in last 5 seconds" reading
        /// above 85; a reading of exactly 85 passes. For example, "12% in last 5 seconds" passes
        /// and "90% in last 5 seconds" fails. Output with no such reading throws message 220040005
        /// instead of returning.
        /// </summary>
        public static bool CheckCpu(string cpuInfo)
        {
            Regex pattern = new Regex(@"(?:.*?)(\d+)%\sin\slast\s5\sseconds", RegexOptions.Multiline);
            string[] lines = cpuInfo.Split('\n');
            if (pattern.IsMatch(cpuInfo))
            {
                foreach (string s in lines)
                {
                    if (pattern.IsMatch(s))
                    {
                        string p = pattern.Match(s).Groups[1].ToString();
                        if (int.Parse(p) > 85)
                        {
                            return false;
                        }
                    }
                }
                return true;

            }
            else
            {
                throw new Exception(LocalMessageManager.Instance.GetMessage(220040005));
            }
        }
        /// <summary>
        /// Accepts two output forms. With "Used Rate: N%" the device passes when N is below 85, so
        /// 85 fails. Otherwise it reads the percentage after six integer columns on a "Mem:" row,
        /// and there the device passes when that value is above 15. Only the first match of either
        /// form is used; if neither form appears, it throws message 220040005.
        /// </summary>
        public static bool CheckMemory(string memoryInfo)
        {
            Regex pattern = new Regex(@"(?:.*?)Used\sRate:\s(\d+)%", RegexOptions.Multiline);
            //system
            Regex patternComware = new Regex(@"Mem:\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+[0-9]+\s+([0-9]+.?[0-9]*)%", RegexOptions.Multiline);
            string result = "";
            if (pattern.IsMatch(memoryInfo))
            {
                result = pattern.Match(memoryInfo).Groups[1].ToString();
                if (double.Parse(result) < 85)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (patternComware.IsMatch(memoryInfo))
            {
                result = patternComware.Match(memoryInfo).Groups[1].ToString();
                if (double.Parse(result) > 15)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                throw new Exception(LocalMessageManager.Instance.GetMessage(220040005));
            }
        }
        /// <summary>
        /// Returns the first "N KB total (M KB free)" fragment unchanged, for CheckFlash to parse
        /// again, or an empty string when there is none.
        /// </summary>
        public static string GetFlashInfo(string flashInfo)
        {
            Regex pattern = new Regex(@"(?:.*?)((\d+)\s*KB\s*total\s*\((\d+)\s*KB\s*free\))", RegexOptions.Multiline);

            if (pattern.IsMatch(flashInfo))
            {
                return pattern.Match(flashInfo).Groups[1].ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Returns an error message only when free flash is below FlashConfine KB and also below
        /// FlashConfinePre percent of the total, using integer division. For example, 20480 KB free
        /// of 262144 gives 7 percent, so both limits are missed and the message shows 30 and 20.
        /// 40000 KB free passes whatever the percentage. An unparsable input returns message
        /// 220040005, and an empty string means the device passes.
        /// </summary>
        public static string CheckFlash(string flashInfo)
        {
            Regex pattern = new Regex(@"(?:.*?)((\d+)\s*KB\s*total\s*\((\d+)\s*KB\s*free\))", RegexOptions.Multiline);

            if (pattern.IsMatch(flashInfo))
            {
                string total = pattern.Match(flashInfo).Groups[2].ToString();
                string free = pattern.Match(flashInfo).Groups[3].ToString();
                if (int.Parse(free) < FlashConfine && int.Parse(free) * 100 / int.Parse(total) < FlashConfinePre)
                {
                    return string.Format(LocalMessageManager.Instance.GetMessage(220040008), (FlashConfine / 1024).ToString(), FlashConfinePre.ToString());
                }
            }
            else
            {
                return LocalMessageManager.Instance.GetMessage(220040005);
            }
            return "";
        }
        /// <summary>
        /// Decides which way transfers are awaited by running display version and reading the major
        /// version and the model name that follows the vendor prefix before "uptime is". It returns
        /// true for major version 3, for major version 5, and for major version 7 when the model
        /// starts with CR16, R61 or R62; everything else returns false. Any error, including a null
        /// session, is logged and rethrown as message 220040009.
        /// </summary>
        public static bool IsDeviceV35(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    throw new Exception(LocalMessageManager.Instance.GetMessage(220040004));
                }

                List<string> deviceList = new List<string>();
                deviceList.Add("CR16");
                deviceList.Add("R61");
                deviceList.Add("R62");
                string verInfo = dc.ExecCmd("display version", 20);
                // Only line feeds are removed, so carriage returns remain and the pattern's "."
                // has to match them.
                verInfo = verInfo.Replace("\n", "");
                Regex p_Ver = new Regex(@"Comware Software, Version ([0-9]+).[0-9]+.*reserved.H3C (.*) uptime is", RegexOptions.IgnoreCase);
                string tmpVer = "";
                // When the pattern does not match, tmpVer stays empty and groups read from the
                // failed match are empty, so the method logs the final else branch and returns
                // false.
                if (p_Ver.IsMatch(verInfo))
                {
                    tmpVer = p_Ver.Match(verInfo).Groups[1].ToString();
                    Lgr.Info("设备版本:" + tmpVer);
                }
                if (tmpVer == "3")//3fake,and rel
                {
                    return true;
                }
                bool bIs7Fake5 = false;
                foreach (string dl in deviceList)
                {
                    string pat = p_Ver.Match(verInfo).Groups[2].ToString();
                    if (pat.ToUpper().StartsWith(dl))
                    {
                        bIs7Fake5 = true;
                        break;
                    }
                }
                if (bIs7Fake5 && tmpVer == "7")
                {
                    Lgr.InfoFormat("设备类型假V7，为V5");
                    return true;
                }
                if (tmpVer == "5")//5V35,true rel
                {
                    Lgr.InfoFormat("设备类型为V5");
                }
                else
                {
                    Lgr.InfoFormat("设备类型为V7");
                }
                return tmpVer == "5";
            }
            catch (Exception exc)
            {
                Lgr.Error(exc.ToString());
                throw new Exception(LocalMessageManager.Instance.GetMessage(220040009));
            }

        }
        /// <summary>
        /// Copies a local file into the FTP folder under the given staging name, overwriting any
        /// earlier copy, and creates the folder first if needed. Errors are only logged, so the
        /// caller continues and the failure shows up later in the FTP transfer.
        /// </summary>
        public static void CopyFileToFtpServerPath(string sourceFile, string filename)
        {
            try
            {
                if (!System.IO.Directory.Exists(baseTranslateFilePath))
                {
                    System.IO.Directory.CreateDirectory(baseTranslateFilePath);
                }

                System.IO.File.Copy(sourceFile, Path.Combine(baseTranslateFilePath, filename), true);
            }
            catch (Exception exc)
            {
                Lgr.Error(exc);
            }
        }
        /// <summary>
        /// Copies a staged file from the FTP folder to the user's chosen path, overwriting an
        /// existing file there. Errors such as a missing staged file are logged, not thrown.
        /// </summary>
        public static void CopyFileToUserPath(string srcFileName, string destFile)
        {
            try
            {
                if (!System.IO.Directory.Exists(baseTranslateFilePath))
                {
                    System.IO.Directory.CreateDirectory(baseTranslateFilePath);
                }
                System.IO.File.Copy(Path.Combine(baseTranslateFilePath, srcFileName), destFile, true);
            }
            catch (Exception exc)
            {
                Lgr.Error(exc);
            }
        }
        /// <summary>
        /// Removes a staged file from the FTP folder if it exists; errors are logged, not thrown.
        /// </summary>
        public static void DeleteFileFromFtpServerPath(string srcFileName)
        {
            try
            {
                string srcFile = Path.Combine(baseTranslateFilePath, srcFileName);
                if (System.IO.File.Exists(srcFile))
                {
                    System.IO.File.Delete(srcFile);
                }
            }
            catch (Exception exc)
            {
                Lgr.Error(exc);
            }
        }

        #region 成员
        /// <summary>
        /// 资源管理服务
        /// </summary>
        private IResService _resService = new ResService();
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(FileSysManagementService));
        /// <summary>
        /// XML listings are written under the application's base directory, separate from the FTP
        /// staging folder.
        /// </summary>
        private static string baseFilesListOutPutPath = AppDomain.CurrentDomain.BaseDirectory + @"TempData\FileSysListed";
        /// <summary>
        /// The same folder LoginDevice creates and gives to the FTP server as its root, so files
        /// staged here are what the device sees by name.
        /// </summary>
        private static string baseTranslateFilePath = Path.Combine(Constants.APP_START_PATH, @"FtpServerTemp");

        private static readonly object _loginDevLock = new object();
        /// <summary>
        /// The value is in KB, because CheckFlash compares it with the KB figures from "dir"; the
        /// warning shows 30720 / 1024 = 30.
        /// </summary>
        private static int FlashConfine = 30720; //固定30MB大小
        /// <summary>
        /// A percentage compared with free * 100 / total, using integer division.
        /// </summary>
        private static int FlashConfinePre = 20;
        #endregion
    }
}
