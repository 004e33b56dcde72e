/*
 * Exposes the file comparison tool to a host that finds it through its MEF export as an
 * IToolFrame, and then asks it for a display name, an executable location, its tool kind and
 * built-in identity, and a sync manifest. Each method stands alone and keeps no state, so the host
 * may call them in any order and as often as it likes.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.IO;
using System.Xml;
using System.Reflection;

using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;


namespace Evlelia.CommonTools.Compare
{
    [Export(typeof(IToolFrame))]
    public class CompareFileToolLoad : IToolFrame
    {
        /// <summary>
        /// 获得工具名
        /// </summary>
        /// <returns></returns>
        public string GetToolName()
        {
            return "配置文件对比工具";
        }

        /// <summary>
        /// 获得可执行路径
        /// </summary>
        /// <returns></returns>
        public string GetExeDir()
        {
            // The path is resolved against the process's current directory at call time, not this
            // assembly's folder, so the result follows any change to that directory.
            return Path.Combine(Environment.CurrentDirectory, "CompareFileTool.exe");
        }
        /// <summary>
        /// 工具类型
        /// </summary>
        /// <returns></returns>
        public ToolType GetToolType()
        {
            return ToolType.BuiltIn;

        }
        /// <summary>
        /// 工具内置类型
        /// </summary>
        /// <returns></returns>
        public BuiltInToolType GetBuiltInToolType()
        {
            return BuiltInToolType.CompareFileTool;


        }

        /// <summary>
        /// 云同步文件
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetUpdateInfo() {
            Assembly assembly = Assembly.GetExecutingAssembly();
            XmlDocument document = new XmlDocument();


           // The manifest is an embedded resource, and the string must match its
           // namespace-qualified name; if no resource has that name, GetManifestResourceStream
           // returns null and Load throws.
           using (System.IO.Stream stream = assembly.GetManifestResourceStream("Evlelia.CommonTools.Compare.CompareCloudSync.xml"))
           {
               document.Load(stream);
           }
           return document;
        }
    }
}
