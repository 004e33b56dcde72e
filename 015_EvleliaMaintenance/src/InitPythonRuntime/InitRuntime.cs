/*
 * IronPython host of the maintenance jobs: one engine and one scope per instance; each loaded
 * script's functions land in that scope, and GetDPython hands the scope out as a dynamic object
 * (d.callPython(...), d.analysisCpuEcho(...)).
 * loadPythonFile takes the name of a script embedded in Evlelia.Maintenance.dll; those scripts are
 * shipped encrypted and no decoder is part of this build, so it reports the script as not loadable.
 */
using System;
using System.IO;
using System.Text;
using Evlelia.Common.Model.CustomException;
using Evlelia.Maintenance.Model;
using IronPython.Hosting;
using log4net;
using Microsoft.Scripting.Hosting;

namespace Evlelia.Maintenance.InitPythonRuntime
{
    public class InitRuntime
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(InitRuntime));

        private readonly ScriptEngine engine;
        private readonly ScriptScope scope;

        public InitRuntime()
        {
            try
            {
                engine = Python.CreateEngine();
                scope = engine.CreateScope();
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.INIT_PYTHONRUNTIME_FAILED);
            }
        }

        /// <summary>The scope of the loaded scripts, its functions callable by name.</summary>
        public dynamic GetDPython()
        {
            return scope;
        }

        /// <summary>Loads an encrypted script embedded in the module (no decoder in this build).</summary>
        public void loadPythonFile(string resourceName)
        {
            using (Stream stream = InitScripts.instance.GetFileStream(resourceName))
            {
                Lgr.Error(string.Format("脚本{0}为加密脚本，无法解密加载", resourceName));
                string[] option = { resourceName };
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOAD_PYTHONFILE_FAILED, option);
            }
        }

        /// <summary>Runs a plain .py file in this runtime's scope.</summary>
        public void loadPythonFileNoEncrypted(string filePath)
        {
            try
            {
                string code = File.ReadAllText(filePath, Encoding.UTF8);
                engine.CreateScriptSourceFromString(code, filePath, Microsoft.Scripting.SourceCodeKind.File).Execute(scope);
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                string[] option = { filePath };
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.LOAD_PYTHONFILE_FAILED, option);
            }
        }
    }
}
