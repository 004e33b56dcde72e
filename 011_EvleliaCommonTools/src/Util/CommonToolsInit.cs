/*
 * Gathers every tool shown in the toolbox at startup and adds it to the IToolService resolved from
 * the ServiceLocator. Built-in tools come as MEF IToolFrame exports from a fixed set of
 * executables. Built-in third-party tools come from an XML list embedded in this assembly. Custom
 * tools come from the user's Conf\CommonToolsConfig.xml, which is first purged of retired entries
 * and saved. Embedded and custom entries get their icons through GetIcon, which returns null when
 * a path gives none, and every tool's text size comes from a separately built ToolService.
 */
using Evlelia.Common.IFrame;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Resources.Dictionary;
using Evlelia.CommonTools.Service;
using Evlelia.CommonTools.Service.Interface;
using Microsoft.Practices.ServiceLocation;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using UserControl = System.Windows.Controls.UserControl;
using Image = System.Windows.Controls.Image;

namespace Evlelia.CommonTools.Util
{
    public class CommonToolsInit
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CommonToolsInit));
        /// <summary>
        /// Single shared instance; the private constructor keeps other code from creating a second
        /// one.
        /// </summary>
        public static readonly CommonToolsInit Instance = new CommonToolsInit();
        /// <summary>
        /// A separate ToolService created directly and used only for SetTextSizeByName; the tools
        /// themselves are added to the instance from the ServiceLocator.
        /// </summary>
        private static readonly IToolService iToolService = new ToolService();

        /// <summary>
        /// Null until Init composes the MEF container and fills it with the IToolFrame parts found
        /// in the catalogs.
        /// </summary>
        [ImportMany(typeof(IToolFrame))]
        public IEnumerable<IToolFrame> ImportedTools { get; private set; }

        private CommonToolsInit() { }

        /// <summary>
        /// Order matters here. Services are registered before the locator lookup, composition fills
        /// ImportedTools before it is enumerated, and retired entries are purged from the user file
        /// before that file becomes tools.
        /// </summary>
        public void Init()
        {
            // Runs first, ahead of the ServiceLocator lookup below that resolves IToolService.
            CommonToolsVmLocator.RegisterServices();

            // Each tool executable gets its own try block, so a missing or unloadable file is
            // logged and skipped while the rest still join the catalog.
            var catalogs = new AggregateCatalog();
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("CommonProtocolQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("PortProtocolQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("MacAddressQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("FtpClientMvvm.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("FtpServer.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("TftpServer.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("IpAddressDivided.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("IpLocate.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("PartsApplyQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("MaintenanceQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("BoardSupportQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("FastPingScanTool.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("MessageFormatQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("LogReader.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("QRCodeGenerate.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("ApModel.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("PowerConsumptionCalculateTool.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("FWSessionStatistic.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("ConfigTranslationTool.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("SwitchSingleBoardQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("MsrUsbModemQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("CompareFileTool.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("CertificateQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("SwitchMibQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("PortLowBitrateModelQuery.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                catalogs.Catalogs.Add(new AssemblyCatalog("LinkBudgetTool.exe"));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            try
            {
                // ComposeParts fills the ImportMany property with every IToolFrame export from all
                // the catalogs added above; any error is only logged.
                var container = new CompositionContainer(catalogs);
                container.ComposeParts(this);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }

            string toolName;
            // Resolved from the locator, this is the list that every tool below is added to, in
            // the order built-in, embedded, then custom.
            IToolService tool = ServiceLocator.Current.GetInstance<IToolService>();
            foreach (var t in ImportedTools ?? Enumerable.Empty<IToolFrame>())
            {
                // A try per tool, so one tool throwing from its getters does not stop the
                // remaining tools from being added.
                try
                {
                    toolName = t.GetToolName();
                    // Display names longer than eight characters are cut to eight plus an
                    // ellipsis, so a ten-character name ABCDEFGHIJ shows as ABCDEFGH...; names of
                    // eight characters or fewer pass unchanged.
                    if (toolName.Length > 8)
                    {
                        toolName = toolName.Substring(0, 8) + "...";
                    }
                    // FullToolName and the text size both use the full name, and only ToolName
                    // gets the shortened form; no ToolIcon is set for these tools.
                    tool.AddTool(new Tool { ToolExeDir = t.GetExeDir(), FullToolName = t.GetToolName(), TextSize = iToolService.SetTextSizeByName(t.GetToolName()), ToolName = toolName, ToolType = t.GetToolType(), BuiltInToolType = t.GetBuiltInToolType() });
                }
                catch (Exception exception)
                {
                    Lgr.Error(exception);
                }
            }

            //配置文件路径

            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // Embedded list of built-in third-party tools, read from this assembly's resources
            // rather than from disk.
            StreamReader reader = new StreamReader(myAssembly.GetManifestResourceStream("Evlelia.CommonTools.Conf.EmbeddedToolsConfig.xml"));
            //构造方法的参数也可以是其他流类型的参数  
            String s = reader.ReadToEnd();
            XmlDocument doc = new XmlDocument();

            doc.LoadXml(s);
            XmlNode root = doc.DocumentElement;
            // Every child of the root except appSettings describes one tool, and its values are
            // looked up by the element's name with the keys picPath and toolName.
            if (root != null)
            {
                foreach (XmlNode xn in root.ChildNodes)
                {
                    if (xn.Name != "appSettings")
                    {
                        // picPath serves both as the executable location and as the file whose
                        // associated icon is shown; these entries are typed BuiltInThird.
                        Tool tools = new Tool
                        {
                            ToolExeDir = ToolService.GetValue(xn.Name, "picPath", doc),
                            ToolIcon = new Image { Source = GetIcon(ToolService.GetValue(xn.Name, "picPath", doc)) },
                            ToolName = ToolService.GetValue(xn.Name, "toolName", doc),
                            TextSize = iToolService.SetTextSizeByName(ToolService.GetValue(xn.Name, "toolName", doc)),
                            ToolType = ToolType.BuiltInThird
                        };
                        // This one entry is shown with no icon image at all, even if its path
                        // yields one.
                        if (tools.ToolName == "J友商域间策略配置转换工具")
                        {
                            tools.ToolIcon = null;
                        }
                        tool.AddTool(tools);
                    }
                }
            }

            #region 添加自定义工具
            // Custom tools come from a file on disk under Conf, so changes made here persist
            // between runs.
            System.Xml.XmlDocument xmlDoc = new XmlDocument();
            // This load has no handler, so a missing or malformed file ends Init with an exception
            // after the built-in and embedded tools have already been added.
            xmlDoc.Load(@"Conf\CommonToolsConfig.xml");
            System.Xml.XmlNode node = xmlDoc.SelectSingleNode("configuration");

            System.Xml.XmlNodeList nodelist = node.ChildNodes;
            // Iterates over a copied list because RemoveChild alters ChildNodes, which would
            // disturb enumeration of the live collection.
            foreach (System.Xml.XmlNode toolsxnl in nodelist.Cast<XmlNode>().ToList())
            {
                // A node is dropped when its markup contains a retired tool name anywhere, and the
                // file is saved right after each removal, so the purge is permanent and the loop
                // below never sees these tools.
                if (toolsxnl.OuterXml.Contains("H3C命令查询"))
                {
                    node.RemoveChild(toolsxnl);
                    xmlDoc.Save(@"Conf\CommonToolsConfig.xml");
                }
                if (toolsxnl.OuterXml.Contains("ZALMETIX ACL信息分析工具"))
                {
                    node.RemoveChild(toolsxnl);
                    xmlDoc.Save(@"Conf\CommonToolsConfig.xml");
                }
                if (toolsxnl.OuterXml.Contains("J友商域间策略配置转换工具"))
                {
                    node.RemoveChild(toolsxnl);
                    xmlDoc.Save(@"Conf\CommonToolsConfig.xml");
                }
                if(toolsxnl.OuterXml.Contains("ZALMETIX MD5校验工具"))
                {
                    node.RemoveChild(toolsxnl);
                    xmlDoc.Save(@"Conf\CommonToolsConfig.xml");
                }
                if(toolsxnl.OuterXml.Contains("静态NAT444地址端口映射关系计算工具"))
                {
                    node.RemoveChild(toolsxnl);
                    xmlDoc.Save(@"Conf\CommonToolsConfig.xml");
                }
            }

            // DocumentElement is the configuration node when that is the root, and the in-memory
            // document already lacks the removed entries.
            XmlNode configRoot = xmlDoc.DocumentElement;
            if (configRoot != null)
            {
                foreach (XmlNode xn in configRoot.ChildNodes)
                {
                    if (xn.Name != "appSettings")
                    {
                        // Typed Custom, the only type for which
                        // ToolTypeToContextMenuVisibilityConverter shows the context menu.
                        tool.AddTool(new Tool
                        {
                            ToolExeDir = ToolService.GetValue(xn.Name, "picPath", xmlDoc),
                            ToolIcon = new Image
                            {
                                Source = GetIcon(ToolService.GetValue(xn.Name, "picPath", xmlDoc))
                            },
                            ToolName = ToolService.GetValue(xn.Name, "toolName", xmlDoc),
                            TextSize = iToolService.SetTextSizeByName(ToolService.GetValue(xn.Name, "toolName", xmlDoc)),
                            ToolType = ToolType.Custom
                        });
                    }
                }
            }

            #endregion
        }



        //获取exe的图标
        public ImageSource GetIcon(string fileName)
        {
            try
            {
                // For an executable this yields its embedded icon; a missing path throws and lands
                // in the catch.
                using (Icon mysIcon = Icon.ExtractAssociatedIcon(fileName))
                {
                    // Copies the icon into a WPF bitmap at its native size, using a rectangle that
                    // covers the whole icon.
                    ImageSource icSource = Imaging.CreateBitmapSourceFromHIcon(
                    mysIcon.Handle,
                    new System.Windows.Int32Rect(0, 0, mysIcon.Width, mysIcon.Height),
                    BitmapSizeOptions.FromEmptyOptions());

                    return icSource;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged and null is returned, so the Image built from it
                // simply shows nothing.
                Lgr.Error(ex.Message);
                return null;
            }

        }
    }
}
