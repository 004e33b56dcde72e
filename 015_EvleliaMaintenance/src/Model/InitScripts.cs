/*
 * Serves the text or stream of resources embedded in an assembly that is loaded from disk. The
 * shared instance is built once, when the type is first used. Its constructor loads the assembly
 * and caches the manifest resource names, which both lookups scan for an exact match before
 * opening the resource. Failures are logged and reported through the exception helper with an
 * operation-specific error code and the requested name.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using Evlelia.Common.Model.CustomException;

namespace Evlelia.Maintenance.Model
{
    public class InitScripts
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(InitScripts));

        /// <summary>
        /// Created by the static initializer, so the assembly load runs on first access to the type
        /// rather than on each call.
        /// </summary>
        public static readonly InitScripts instance = new InitScripts();

        /// <summary>
        /// Resource names cached by the constructor; both lookup methods compare against them with
        /// ordinal, case-sensitive Equals.
        /// </summary>
        public string[] resourceNameList;

        public Assembly scriptsDll;

        /// <summary>
        /// 初始化构造方法
        /// 加载当前目录下的Hammer.Maintenance.dll并读取其嵌入资源列表
        /// </summary>
        public InitScripts()
        {
            try
            {
                // Resolves against the process working directory, so the load depends on where the
                // process was started, not on where this assembly lives.
                string path = Directory.GetCurrentDirectory() + "\\Evlelia.Maintenance.dll";
                scriptsDll = Assembly.LoadFile(path);
                resourceNameList = scriptsDll.GetManifestResourceNames();
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                // Load or enumeration failures end up here after logging and are reported with the
                // script-DLL load code.
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.TECHANNOCHECK_LOADSCRIPTSDLL_FAILED);
            }
        }

        /// <summary>
        /// 获取文件的内容
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public string getFileContent(string FilePath)
        {
            try
            {
                bool bExist = false;
                // Linear scan; "a.py" does not match "A.py" or a longer, namespace-qualified name.
                foreach (string resourceName in resourceNameList)
                {
                    if (resourceName.Equals(FilePath))
                    {
                        bExist = true;
                        break;
                    }
                }
                if (!bExist)
                {
                    string[] option1 = { FilePath };
                    // The missing name is passed as the message's format argument.
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.FILE_NOT_EXISTS, option1);
                    return null;
                }

                Stream sm = scriptsDll.GetManifestResourceStream(FilePath);
                // Bytes are decoded with Encoding.Default, and the whole resource is read into
                // memory.
                StreamReader sr = new StreamReader(sm, Encoding.Default);
                string result = sr.ReadToEnd();
                sr.Close();
                sm.Close();
                return result;
            }
            catch (EvleliaException ex)
            {
                // Errors already raised as EvleliaException, such as the missing-resource case
                // above, pass through so the general catch below does not rewrap them.
                throw ex;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                string[] option1 = { FilePath };
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.READ_DLL_FILECONTENT_FAILED, option1);
                return null;
            }
        }

        /// <summary>
        /// 获取文件流
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public Stream GetFileStream(string FilePath)
        {
            try
            {
                bool bExist = false;
                foreach (string resourceName in resourceNameList)
                {
                    if (resourceName.Equals(FilePath))
                    {
                        bExist = true;
                        break;
                    }
                }
                if (!bExist)
                {
                    string[] option1 = { FilePath };
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.FILE_NOT_EXISTS, option1);
                    return null;
                }

                // The stream is returned open; the caller owns it and must dispose it.
                Stream sm = scriptsDll.GetManifestResourceStream(FilePath);
                return sm;
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                string[] option1 = { FilePath };
                // Same handling as getFileContent, but with the stream-specific error code.
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.READ_DLL_FILESTREAM_FAILED, option1);
                return null;
            }
        }
    }
}
