/*
 * Declares what a tool frame reports: name, executable directory, tool type, built-in type and XML
 * update info.
 */
using System.Xml;
using Evlelia.CommonTools.Model;
namespace Evlelia.CommonTools.Util
{
    public interface IToolFrame
    {
        string GetToolName();

        string GetExeDir();

        ToolType GetToolType();

        BuiltInToolType GetBuiltInToolType();

        XmlDocument GetUpdateInfo();
    }
}
