/*
 * Reads a text resource embedded in the module's assembly, which is loaded from the application's
 * base directory, and returns it decoded as UTF-8.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace Evlelia.DocumentSearch.Util
{
    public class DocumentSearchHelper
    {
        /// <summary>
        /// filePath is a manifest resource name, not a disk path. Any failure, a missing resource
        /// included, is rethrown as a plain Exception whose message is the original's full text.
        /// </summary>
        public static string GetFileContent(string filePath)
        {
            string ret = string.Empty;
            try
            {
                string dllPath = AppDomain.CurrentDomain.BaseDirectory + "Evlelia.DocumentSearch.dll";
                var assembly = Assembly.LoadFile(dllPath);
                using (Stream stream = assembly.GetManifestResourceStream(filePath))
                {
                    StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                    ret = sr.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
            return ret;
        }
    }
}
