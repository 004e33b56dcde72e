/*
 * Asks a Python pre-check script which gathering script fits a device. It loads path plus
 * ".preCheck.py" into the supplied runtime, then calls confirmGather with the type and version
 * through dynamic dispatch. A null or empty answer raises EvleliaException 200010005. Any other
 * failure is logged and reported as 200010006.
 */
using System;
using Evlelia.TroubleShooting.Service.Interface;
using Evlelia.TroubleShooting.InitPythonRuntime;
using Evlelia.Common.Model.CustomException;
using log4net;
using Evlelia.TroubleShooting.Model;

namespace Evlelia.TroubleShooting.Service
{
    public class CallPythonService : ICallPythonService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ICallPythonService));
        public string GetGatherPath(string path, string deviceType, string deviceVersion, InitRuntime initRuntime)
        {
            try
            {
                initRuntime.loadPythonFile(path + ".preCheck.py");
                dynamic DPython = initRuntime.GetDPython();
                // The name is bound at runtime, so a script without confirmGather, or one
                // returning a non-string, fails here and lands in the general catch.
                string gatherScript = DPython.confirmGather(deviceType, deviceVersion);
                if (gatherScript == null || gatherScript.Equals(""))
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SELECT_DEVVICE_SCRIPT_NOTMATCH);
                }
                return gatherScript;
            }
            catch (EvleliaException e)
            {
                // Rethrown as is, so 200010005 is not rewrapped as 200010006 by the next handler.
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.LOCATE_TROUBLESCRIPT_BYTYPE_FAILED);
                return null;
            }
           
        }
    }
}
