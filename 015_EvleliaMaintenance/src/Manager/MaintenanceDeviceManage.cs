/*
 * Opens a session to one device, starts it when the connection is new, and closes it again on
 * every path. Connection failures are turned into MaintenanceEvleliaException carrying the device
 * IP. ConnectionStatus lists the outcomes makeConnection can report.
 */
using System;
using System.Threading;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model;
using Evlelia.Common.Model.CustomException;

namespace Evlelia.Maintenance.Manager
{
    /// <summary>
    /// 内部类，表示建立连接的状态
    /// </summary>
    public enum ConnectionStatus
    {
        NEW,            //设备首次建立连接
        CONNECTED,      //设备已建立连接，无需再次连接
        NEED_REUSE,     //设备已建立连接，但是需要复用连接
        BUSY            //一台设备不允许被多个会话使用
    }

    /// <summary>
    /// Static helper. It returns true whenever it doesn't throw, including when an unexpected
    /// exception was caught and stored in device.connResult.
    /// </summary>
    public class MaintenanceDeviceManage
    {
        /// <summary>
        /// 多线程控制多个设备执行会话
        /// </summary>
        public static bool ThreadOperationDevice(Device device)
        {
            if (device != null)
            {
                /// 定义采集模块会话结果
                String strSessionOutResult = "";
                // Starts as the device name; only the generic catch at the end reads it.
                String errMessage = device.devName;

                //建立会话连接
                Model.DeviceCommuniToConnPara deviceCommuniToConnPara = CustomInputToParamUtil.convertDeviceToParam(device);
                // Created before the try block so the finally block can close the connection on
                // every path.
                MaintenanceDeviceService mgntDevService = new MaintenanceDeviceService(strSessionOutResult);
                try
                {
                    // Only NEW starts session execution. CONNECTED, NEED_REUSE and BUSY leave the
                    // session as it is and go straight to closing.
                    ConnectionStatus ret = mgntDevService.makeConnection(deviceCommuniToConnPara);
                    /// 如果该新细节允许连接，则在“无设备会话资源”下重建新会话；反之如果该新细节不允许连接或者“已建立的会话维持着旧细节为基础，如果是（非默认端口的）
                    /// 非法端口，仍然要强制重建新会话（已建立会话以恢复默认端口为基础细节）；反之如果端口合法，则复用已存在会话为其分配新应用ConnID直接操作（已建立会话以恢复
                    /// 默认端口为基础细节）；如果端口合法的，也允许设备会话独占模式的，也要用已存在会话为其分配新应用ConnID直接操作
                    if (ret == ConnectionStatus.NEW)
                    {
                        mgntDevService.sessionBeginExec();
                    }
                }
                catch (ArgumentException ex)
                {
                    // Bad connection data gets the invalid-info marker and is rethrown with the
                    // session output after "IP" as the result text.
                    device.connResult = device.INVALID_CONNECTION_INFO;
                    /// 如果登录设备的用户名或者密码错误，则错误信息为：登录设备失败：username或者password错误?
                    errMessage += Thread.CurrentThread.ManagedThreadId + "\r\n" + "," + LocalVarParameters.Instance.sessionOutPut;
                    /// 在抛出异常后，因为mgntDevService没有被初始化过，执行mgntDevService.CloseConnection()会出现异常
                    /// 将mgntDevService.CloseConnection()这一块，封装成一个函数，让MaintenanceDeviceService去执行
                    /// 同时这个函数必须封装到finally语句块里面，不管异常怎样都要去执行
                    throw new MaintenanceEvleliaException(Helper.MaintenanceLogModuleName, ExceptionCodeConstants.MAINTENANCE_GATHER_DEVICE_CREATE_CONNECTION_FAILED,
                        new LogReplace("objectName", device.devIP, 0), new LogReplace("result", "IP" + LocalVarParameters.Instance.sessionOutPut, 1));
                }
                catch (EvleliaDeviceConnException ce)
                {
                    // A connection failure gets the failed marker, and the session output goes
                    // into the rethrown exception.
                    device.connResult = device.CONNECT_FAILED;
                    errMessage += Thread.CurrentThread.ManagedThreadId + "\r\n" + "," + LocalVarParameters.Instance.sessionOutPut + strSessionOutResult; 
                    throw new MaintenanceEvleliaException(Helper.MaintenanceLogModuleName, ExceptionCodeConstants.MAINTENANCE_GATHER_DEVICE_CREATE_CONNECTION_FAILED,
                        new LogReplace("objectName", device.devIP, 0), new LogReplace("result", "原因" + LocalVarParameters.Instance.sessionOutPut + strSessionOutResult, 1));
                }
                catch (EvleliaException he)
                {
                    // Other Evlelia exceptions pass up untouched. Exceptions thrown from the catch
                    // blocks above are not caught again here.
                    throw he;
                }
                catch (Exception e)
                {
                    // Anything else is swallowed. connResult becomes name, thread id, CRLF, comma
                    // and the exception text; for example, device "sw1" on thread 7 gives
                    // "sw17\r\n,System..." and the method still returns true.
                    device.connResult = errMessage + Thread.CurrentThread.ManagedThreadId + "\r\n" + "," + e.ToString(); ;
                }
                finally
                {
                    // Runs after every branch, including the rethrows.
                    mgntDevService.CloseConnection();
                }

                return true;
            }
            // A null device is reported with an empty object name.
            throw new MaintenanceEvleliaException( Helper.MaintenanceLogModuleName, ExceptionCodeConstants.MAINTENANCE_GATHER_DEVICE_GET_DEVICES_FAILED, 
                new LogReplace("objectName", string.Empty, 0), new LogReplace("result", "IP" + LocalVarParameters.Instance.sessionOutPut, 1));
        }
    }
}
