/*
 * Keeps an in-memory tool list and a process list, both static so that every ToolService instance
 * shares them. It also reads keyed values from an XML configuration document. The built-in and
 * custom tool lists come back new and empty on every call.
 */
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Service.Interface;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using log4net;

namespace Evlelia.CommonTools.Service
{
    public class ToolService : IToolService
    {
        static readonly ILog Lgr = LogManager.GetLogger(typeof(ToolService));
        /// <summary>
        /// GetAllTools hands out this list itself, so changes made by any caller are seen by all.
        /// </summary>
        static readonly List<Tool> AllTools = new List<Tool>(9);//设置浏览器列表的缺省大小为9
        private static List<Process> _processList = new List<Process>();

        public List<Tool> GetBuiltinTools()
        {
            return new List<Tool>();
        }

        public List<Tool> GetCustomTools()
        {
            return new List<Tool>();
        }

        public List<Tool> GetAllTools()
        {
            return AllTools;
        }

        public bool AddTool(Tool t)
        {
            if (AllTools.Contains(t))
            {
                return false;
            }
            AllTools.Add(t);
            return true;
        }

        /// <summary>
        /// Returns true even when t was not in the list.
        /// </summary>
        public bool RemoveTool(Tool t)
        {
            AllTools.Remove(t);
            return true;
        }

        //从XML中读取值
        string IToolService.GetValue(string nodeName, string key, XmlDocument doc)
        {
            // Explicit interface member that forwards to the static GetValue below.
            return GetValue(nodeName , key, doc);
        }

        /// <summary>
        /// Stores the caller's list by reference; CommonToolsLoad reads it through GetProcessList
        /// to decide whether the application may close.
        /// </summary>
        public void InitProcess(List<Process> processList)
        {
            lock(this)
            { 
              _processList = processList;
            }
        }

        public List<Process> GetProcessList()
        {
            return _processList;
        }

        public static string GetValue(string nodeName, string key, XmlDocument doc)
        {
            const string parentXpath = "//configuration/"; //父节点Xpath
            string str = parentXpath + nodeName + "/add[@key='" + key + "']";
            XmlNodeList nodeList = doc.SelectNodes(str);
            string temp="";
            if (nodeList != null && nodeList.Count == 1)
            {
                XmlElement el = (XmlElement)nodeList[0];
                temp = el.GetAttribute("value");
            }

            return temp;
        }


        //给工具名称上面得字体大小赋值
        public int SetTextSizeByName(string ToolName)
        {
            // Returns 16 for every name; ToolName is never read.
            int TextSize=16;
            return TextSize;
        }


    }

}
