/*
 * Loads the companion scripts assembly once, from the process's current working directory, when
 * the static instance is built, and caches the names of its embedded resources. Both read methods
 * turn a caller's path into a resource name with the same character replacements and look that
 * name up in the cached list. One method then decodes the whole resource as UTF-8 text, and the
 * other returns the open stream. Failures are logged and reported through the module's error
 * codes, so callers get one code per kind of failure instead of raw IO or reflection exceptions.
 */
#region using Reference

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Evlelia.Common.Model.CustomException;
using log4net;

#endregion

namespace Evlelia.TroubleShooting.Model
{
    public class InitScripts
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof (InitScripts));
        /// <summary>
        /// This instance is built during type initialization, so an exception thrown by the
        /// constructor at that point reaches the first caller wrapped in a
        /// TypeInitializationException.
        /// </summary>
        public static readonly InitScripts instance = new InitScripts();
        public Assembly scriptsDll;
        /// <summary>
        /// Filled once in the constructor and only read afterwards. Both lookups scan it in order
        /// and use exact, case-sensitive comparison.
        /// </summary>
        public string[] resourceNameList;

        public InitScripts()
        {
            try
            {
                //加载Troubleshooting.Scripts.dll程序集
                String path = System.IO.Directory.GetCurrentDirectory() + "\\Evlelia.TroubleShooting.Scripts.dll";
                // The path depends on the working directory, not on the executable's folder, so
                // starting the process from another directory makes this load fail and report
                // TROUBLESHOOT_LOADSCRIPTSDLL_FAILED.
                scriptsDll = Assembly.LoadFile(path);
                resourceNameList = scriptsDll.GetManifestResourceNames();
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.TROUBLESHOOT_LOADSCRIPTSDLL_FAILED);
            }
        }

        /// <summary>
        /// 获取文件内容
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public String getFileContent(String FilePath)
        {
            try
            {
                //将路径转换为资源名称
                FilePath = FilePath.Replace(" ", "_");
                FilePath = FilePath.Replace("-", "_");
                // Example: "a-b (1).txt" becomes "a_b_(1).txt" after the space and hyphen
                // replacements, then "a_b__1_.txt" once each parenthesis is replaced.
                FilePath = FilePath.Replace("(", "_").Replace(")", "_");
                // Every occurrence of 3G故障排查 gets a leading underscore; for example, X.3G故障排查.y
                // becomes X._3G故障排查.y.
                if (FilePath.Contains("3G故障排查"))
                {
                    FilePath = FilePath.Replace("3G故障排查", "_3G故障排查");
                }

                //检查文件是否存在
                bool IsExists = false;
                foreach (String name in this.resourceNameList)
                {
                    if (name.Equals(FilePath))
                    {
                        IsExists = true;
                        break;
                    }
                }
                if (!IsExists)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.FILE_NOT_EXISTS,
                                                     new string[] {FilePath});
                    // This line is reached only if the helper returns instead of throwing.
                    return null;
                }

                Stream stream = scriptsDll.GetManifestResourceStream(FilePath);
                StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);
                string strLine = reader.ReadToEnd();
                // Closing the StreamReader also closes the stream it wraps.
                reader.Close();
                stream.Close();
                return strLine;
            }
            catch (EvleliaException extention)
            {
                // Rethrown so that the FILE_NOT_EXISTS error raised above does not fall into the
                // general handler below and get reported again as READ_DLL_FILECONTENT_FAILED.
                throw extention;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode. READ_DLL_FILECONTENT_FAILED, new string[] {FilePath});
                return null;
            }
        }

        /// <summary>
        /// 获取文件流
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public Stream GetFileStream(String FilePath)
        {
            try
            {
                //将路径转换为资源名称
                FilePath = FilePath.Replace(" ", "_");
                // This is the same conversion getFileContent performs, and the two must stay
                // identical or the two methods will resolve different resource names for the same
                // path.
                FilePath = FilePath.Replace("-", "_");
                FilePath = FilePath.Replace("(", "_").Replace(")", "_");
                if (FilePath.Contains("3G故障排查"))
                {
                    FilePath = FilePath.Replace("3G故障排查", "_3G故障排查");
                }
                //检查文件是否存在
                bool IsExists = false;
                foreach (String name in this.resourceNameList)
                {
                    if (name.Equals(FilePath))
                    {
                        IsExists = true;
                        break;
                    }
                }

                if (!IsExists)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.FILE_NOT_EXISTS,
                                                     new string[] {FilePath});
                    return null;
                }

                Stream stream = scriptsDll.GetManifestResourceStream(FilePath);
                // The stream is returned open, and the caller owns it and must close it.
                return stream;
            }
            catch (EvleliaException extention)
            {
                // As in getFileContent, this keeps FILE_NOT_EXISTS from being reported again as
                // READ_DLL_FILESTREAM_FAILED.
                throw extention;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.READ_DLL_FILESTREAM_FAILED,
                                                 new string[] {FilePath});
                return null;
            }
        }
    }
}
