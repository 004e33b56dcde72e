using System.Collections.Generic;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.InitPythonRuntime;

namespace Evlelia.Maintenance.Service.Interface
{
    public interface IPreContionService
    {
        /// <summary>
        /// 是否是CPU占用率高,占80%以上
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        bool ISCPURate(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime);

        /// <summary>
        /// 是否是内存占用率高,占80%以上
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        bool ISMemoryRate(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime);
        /// <summary>
        /// 是否是CPU占用率高,占80%以上
        /// </summary>
        /// <param name="deviceCommuniaction"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        bool ISCPURate(DeviceCommuniaction deviceCommuniaction, InitRuntime initRuntime);

        /// <summary>
        /// 是否是内存占用率高,占80%以上
        /// </summary>
        /// <param name="deviceCommuniaction"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        bool ISMemoryRate(DeviceCommuniaction deviceCommuniaction, InitRuntime initRuntime);

        /// <summary>
        /// 处理前置条件
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        string[] HandlePreCondition(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime);

        /// <summary>
        /// .cas与.text前置条件
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        string[] HandlePreConditionForCas(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime);

        /// <summary>
        /// 处理前置条件Ext命令
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <param name="preConditionExtTXTPathPara"></param>
        /// <returns></returns>
        string HandlePreConditionExt(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime, string preConditionExtTXTPathPara);

        /// <summary>
        /// 处理Ext命令用于芯片检测
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <param name="preConditionExtTXTPathPara"></param>
        /// <returns></returns>
        List<object> HandlePreConditionExtForChip(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime, string preConditionExtTXTPathPara);

        /// <summary>
        /// .Cas前置条件Ext文件
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <param name="preConditionExtTXTPathPara"></param>
        /// <returns></returns>
        string HandlePreConditionForCasExt(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime, string preConditionExtTXTPathPara);

        /// <summary>
        /// 获取前置条件结果
        /// </summary>
        /// <param name="initRuntime"></param>
        /// <param name="preConditionStr"></param>
        /// <returns></returns>
        string GetPreConditionResult(InitRuntime initRuntime, params string[] preConditionStr);
        string[] HandlePreConditionForText(Maintenance.InitPythonRuntime.InitRuntime initRuntime, Dictionary<string, string> dic);
        string HandlePreConditionExtForText(Maintenance.InitPythonRuntime.InitRuntime initRuntime, string preConditionExtTXTPathPara, Dictionary<string, string> dic);
    }
}
