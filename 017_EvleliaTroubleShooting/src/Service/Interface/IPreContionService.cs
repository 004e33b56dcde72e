using Evlelia.Common.Utils.Communication;
using Evlelia.TroubleShooting.InitPythonRuntime;
using Evlelia.TroubleShooting.Model.preContidion;
using System.Collections.Generic;

namespace Evlelia.TroubleShooting.Service.Interface
{
    /// <summary>
    /// 前置条件的服务
    /// </summary>
    public interface IPreContionService
    {
        /// <summary>
        /// 读取前置条件脚本
        /// </summary>
        /// <param name="preConditonPath">前置条件脚本路径</param>
        object[] ReadPreCondition(string preConditonPath);

        /// <summary>
        /// 读取采集脚本
        /// </summary>
        /// <param name="gatherPath">采集脚本存储路径</param>
        Dictionary<int, List<string>> ReadGather(string gatherPath);

        /// <summary>
        /// 获取CPU使用率
        /// </summary>
        /// <param name="deviceCommuniaction">设备通信工具</param>
        bool ISCPURate(NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime);

        /// <summary>
        /// 获取内存使用率
        /// </summary>
        /// <param name="deviceCommuniaction">设备通信工具</param>
        bool ISMemoryRate(NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime);

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="strLine">条件字符串</param>
        /// <param name="deviceCommuniaction">设备链接工具类</param>
        /// <param name="transferList">条件集</param>
        /// <param name="initRuntime">python工具包</param>
        /// <returns>判断条件</returns>
        TransferInfo GetCondition(string strLine, NewDeviceCommunication deviceCommuniaction, List<TransferInfo> transferList, InitRuntime initRuntime);

        /// <summary>
        /// 将集合转成前置条件的扩展集
        /// </summary>
        /// <param name="list">前置条件集</param>
        /// <returns>前置条件的扩展集</returns>
        string PreConditionToString(List<TransferInfo> list);

        /// <summary>
        /// 判断判断脚本是否合法
        /// </summary>
        /// <param name="preConditionStr">前置条件</param>
        /// <param name="initRuntime">python工具包</param>
        string[] isLegal(string preConditionStr, InitRuntime initRuntime);

        /// <summary>
        /// 执行后置条件
        /// </summary>
        /// <param name="postCollectionList">后置条件集合</param>
        /// <param name="transferList">条件集</param>
        /// <param name="deviceCommuniaction">设备通信类</param>
        /// <param name="initRuntime">python工具包</param>
        void DoPostCondition(List<string> postCollectionList, List<TransferInfo> transferList, NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime);

        /// <summary>
        /// 检测文件是否存在
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>ture表示存在</returns>
        bool isFileExists(string filePath);

        /// <summary>
        /// 从前置条件集中获取采集步数
        /// </summary>
        /// <param name="list">前置条件集</param>
        /// <returns>采集步数</returns>
        int getGatherStep(List<TransferInfo> list);
    }
}
