/*
 * IronPython host of the troubleshooting wizard: one engine and one scope per instance. Each loaded
 * script's functions land in that scope, and GetDPython hands the scope out as a dynamic object
 * (d.callPython("analysisGatherResult", path), d.isLegal(...)).
 * A path that names a file on disk (a custom script: checkCpuMemory.py, preCondition.py, analysis.py
 * in its folder) is run as plain UTF-8 Python. Any other path is the resource name of a built-in
 * script in Evlelia.TroubleShooting.Scripts.dll; those are shipped encrypted and no decoder is part of
 * this build, so such a script is reported as not loadable.
 * (Part 015 has its own InitRuntime; 017 cannot reference 015's assembly, hence this one.)
 */
using System;
using System.IO;
using System.Text;
using Evlelia.Common.Model.CustomException;
using Evlelia.TroubleShooting.Model;
using IronPython.Hosting;
using log4net;
using Microsoft.Scripting.Hosting;

namespace Evlelia.TroubleShooting.InitPythonRuntime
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
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.INIT_PYTHONRUNTIME_FAILED);
            }
        }

        /// <summary>The scope of the loaded scripts, its functions callable by name.</summary>
        public dynamic GetDPython()
        {
            return scope;
        }

        /// <summary>Runs a script in this runtime's scope: a plain .py file on disk, or a built-in script resource.</summary>
        public void loadPythonFile(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    string code = File.ReadAllText(path, Encoding.UTF8);
                    engine.CreateScriptSourceFromString(code, path, Microsoft.Scripting.SourceCodeKind.File).Execute(scope);
                    return;
                }
                catch (Exception e)
                {
                    Lgr.Error(e.ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.LOAD_PYTHONFILE_FAILED, new string[] { path });
                }
            }
            // A built-in script: InitScripts reports one that the scripts assembly lacks.
            using (InitScripts.instance.GetFileStream(path))
            {
                Lgr.Error(string.Format("脚本{0}为加密脚本，无法解密加载", path));
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.LOAD_PYTHONFILE_FAILED, new string[] { path });
            }
        }
    }
}
