/*
 * Locates the gather script for a device. It loads a pre-check script into the shared Python
 * runtime and asks its confirmGather function for a file name that matches the device model and
 * software version. It then returns that name joined under path. A blank answer becomes a
 * SELECT_DEVVICE_SCRIPT_NOTMATCH error; other failures are logged and reported as
 * LOCATE_TROUBLESCRIPT_BYTYPE_FAILED.
 */
using System;
using Evlelia.Maintenance.Service.Interface;
using Newtonsoft.Json;
using log4net;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Newtonsoft.Json.Linq;
using Evlelia.Common.Model.CustomException;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// 调用python脚本（最重要的脚本池的调用服务）
    /// </summary>
    public class CallPythonService : ICallPythonService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ICallPythonService));
        /// <summary>
        /// 调用预检查脚本，返回匹配的采集脚本路径
        /// </summary>
        /// <param name="path">脚本路径</param>
        /// <param name="deviceType">设备型号</param>
        /// <param name="deviceVersion">设备软件版本</param>
        /// <returns>采集脚本路径</returns>
        public string GetGatherPath(string path, string deviceType, string deviceVersion,InitRuntime initRuntime)
        {
            try
            {
                // The pre-check file is formed by appending to path: for path 'x' it loads
                // 'x.preCheck.py', and the result is 'x\name'.
                initRuntime.loadPythonFile(path + ".preCheck.py");
                dynamic resultList = initRuntime.GetDPython();
                // A null result makes the Equals check below throw NullReferenceException, which
                // the general catch converts into the locate-failure code.
                string scriptFileName = resultList.confirmGather(deviceType, deviceVersion);//调用python进行匹配返回需要的采集脚本
                //若没有匹配到，则返回""
                if (scriptFileName.Equals(""))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.SELECT_DEVVICE_SCRIPT_NOTMATCH);
                }
                return path + "\\" + scriptFileName;
            }
            catch(EvleliaException e)
            {
                // EvleliaException is rethrown as is, so it is neither logged here nor remapped by
                // the general handler below.
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOCATE_TROUBLESCRIPT_BYTYPE_FAILED);
                return null;
            }
        }
    }
}
