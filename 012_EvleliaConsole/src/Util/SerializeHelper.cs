/*
 * Converts objects to and from XML strings with XmlSerializer, and to and from files with
 * BinaryFormatter. The XML pair works on UTF-8 bytes in memory and returns null after logging a
 * failure during reading or writing. The file pair logs a failure and then rethrows it as a plain
 * Exception that carries only the original message, so callers lose the original exception type
 * and stack trace.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
namespace Evlelia.Console.Util
{
    /// <summary>
    /// 此类用于xml序列化,反序列化工具类
    /// </summary>
    public class SerializeHelper
    {
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static object DeserializeXml(string xml, Type type)
        {
            // Built outside the try, so an exception from creating the serializer for the type
            // propagates to the caller instead of becoming null.
            XmlSerializer xs = new XmlSerializer(type);
            try
            {
                // The string is wrapped as UTF-8 bytes so that the text reader can consume it as a
                // stream; both using blocks dispose even when deserializing throws.
                using (var strReader = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                using (var xmlReader = new XmlTextReader(strReader))
                {
                    xmlReader.Normalization = false;
                    // With DTD processing prohibited, input that contains a DOCTYPE throws, and
                    // the catch turns that into a null result; the null resolver keeps external
                    // references from being fetched.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    xmlReader.XmlResolver = null;
                    var obj = xs.Deserialize(xmlReader);
                    return obj;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// XML对象序列化
        /// </summary>
        /// <param name="t">类型</param>
        /// <param name="obj">xml</param>
        public static string XmlSerialize<T>(T obj)
        {
            try
            {
                string strXml = string.Empty;
                XmlSerializer xs = new XmlSerializer(typeof(T));
                using (var ms = new MemoryStream())
                {
                    xs.Serialize(ms, obj);
                    // Decoded as UTF-8, the same encoding DeserializeXml uses when it turns a
                    // string back into bytes.
                    strXml = Encoding.UTF8.GetString(ms.ToArray());
                }
                return strXml;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// 串行化对象
        /// </summary>
        /// <param name="t">泛型</param>
        /// <param name="filePath">文件路径</param>
        public static void SerializeObject<T>(T t, string filePath)
        {
            try
            {
                // The parent of the DirectoryInfo built from the file path is the containing
                // folder (for example, a\b.dat gives a); it is created along with any missing
                // ancestors.
                string dirPath = new DirectoryInfo(filePath).Parent.FullName;
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                // FileMode.Create truncates an existing file, so the previous content is replaced
                // entirely.
                using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, t);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 反串行化为对象
        /// </summary>
        /// <typeparam name="T">泛型</typeparam>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static T DeserializeObject<T>(string filePath)
        {
            try
            {
                // OpenOrCreate creates an empty file when none exists; deserializing an empty
                // stream then throws, and that exception reaches the caller through the catch
                // below.
                using (FileStream stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The cast throws InvalidCastException if the stored object is not a T, and
                    // that error is also logged and rethrown as a plain Exception.
                    T t = (T)(formatter.Deserialize(stream));
                    return t;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw new Exception(ex.Message);
            }
        }
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(SerializeHelper));
    }
}
