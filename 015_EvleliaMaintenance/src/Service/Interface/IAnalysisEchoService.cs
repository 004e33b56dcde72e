/*
 * Declares parsers that read device command echo text into several results: device type and
 * version, interface briefs and port configuration, ACL counts, and flow statistics. It also
 * declares building technical-annotation content with a Python runtime.
 */
using System.Collections.Generic;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.Service.Interface {
    public interface IAnalysisEchoService {
        /// <summary>
        /// 自动识别设备类型和各设备对应的版本号
        /// </summary>
        /// <param name="echoInfo">版本号回显信息</param>
        /// <returns>设备类型，版本号</returns>
        string[] GetDeviceTypeAndVersion(string echoInfo);

        /// <summary>
        /// Takes the precondition text as one string together with the InitRuntime that the Python
        /// service also uses.
        /// </summary>
        string GetTechAnnoContent(string preConditionStr, InitRuntime initRuntime);
      
        List<string> GetDeviceInterfaceBrief(string echoInfo);
        string[] GetInterfaceBriefPortConfig(string echoInfo);

        /// <summary>
        /// 解析ACL相关条数
        /// </summary>
        /// <returns> 解析出四种ACL条数，包含非常规 ACL、IP扩展ACL、IP标准ACL、MAC扩展ACL
        /// 均是通过ip address acl [num]格式查找，num即为条数</returns>
        int[] GetACLNumber(string echoInfo, bool isIpAdress);

        void GetFlowStatisticsCount(string echoInfo, List<InterfaceBriefPortItem> interfaceBriefPortList);

    }
}
