/*
 * Describes this tool to the host platform, which finds it through the MEF IToolFrame export. It
 * reports a fixed name, a tool type, a built-in tool kind, the executable path and update
 * information read from an embedded XML resource.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Xml;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.LinkBudgetTool
{
	[Export(typeof(IToolFrame))]
	public class LinkBudgetToolLoad : IToolFrame
	{
		#region 实现IToolFrame成员

		public Image GetIconUri()
		{
			// Returns an Image with no source set.
			return new Image();
		}

		public BuiltInToolType GetBuiltInToolType()
		{
			return BuiltInToolType.LinkBudgetTool;
		}

		public string GetExeDir()
		{
			// Built from the process's current directory, not from where this assembly lives, so
			// the path changes if the host changes its working directory.
			return Path.Combine(Environment.CurrentDirectory, "LinkBudgetTool.exe");
		}

		public string GetToolName()
		{
			return "PON链路预算工具";
		}

		public ToolType GetToolType()
		{
			return ToolType.BuiltIn;
		}

		public XmlDocument GetUpdateInfo()
		{
			Assembly asm = Assembly.GetExecutingAssembly();

			// There is no try here, so a missing resource or malformed XML throws to the host.
			using (XmlReader reader = XmlReader.Create(asm.GetManifestResourceStream(@"Evlelia.CommonTools.LinkBudgetTool.LinkBudgetToolCloudSync.xml"), new XmlReaderSettings { CloseInput = true }))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(reader);


				return doc;
			}
		}

		#endregion
	}
}
