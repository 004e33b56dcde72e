using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using Evlelia.CommonTools.Model;


namespace Evlelia.CommonTools.Service.Interface
{
    public interface IToolService
    {
        /// <summary>
        /// 获取内置工具列表
        /// </summary>
        /// <returns>内置工具列表</returns>
        List<Tool> GetBuiltinTools();

        /// <summary>
        /// 获取自定义工具列表
        /// </summary>
        /// <returns>自定义工具列表</returns>
        List<Tool> GetCustomTools();

        /// <summary>
        /// 获取所有工具列表
        /// </summary>
        List<Tool> GetAllTools();

        /// <summary>
        /// 添加工具
        /// </summary>
        /// <param name="t">待添加工具</param>
        /// <returns>成功或失败：失败表示已经添加过</returns>
        bool AddTool(Tool t);

        /// <summary>
        /// 移除工具
        /// </summary>
        /// <param name="t">待移除工具</param>
        bool RemoveTool(Tool t);

        /// <summary>
        /// 获取指定信息
        /// </summary>
        /// <param name="nodeName">节点名称</param>
        /// <param name="key">键值</param>
        /// <param name="doc">XML文档，如要在其他文件获取信息时传入</param>
        string GetValue(string nodeName, string key, XmlDocument doc);

        void InitProcess( List<Process> processList );

        List<Process> GetProcessList();

        int SetTextSizeByName(string ToolName);
    }
}
