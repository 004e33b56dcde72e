/*
 * Declares the contract that combines evaluated precondition entries with extended command strings
 * into one list of CommandItem objects to collect.
 */
using Evlelia.TroubleShooting.InitPythonRuntime;
using Evlelia.TroubleShooting.Model.GatherCommand;
using Evlelia.TroubleShooting.Model.preContidion;
using System.Collections.Generic;

namespace Evlelia.TroubleShooting.Service.Interface
{
    /// <summary>
    /// Implementations take both input lists and return a single command list.
    /// </summary>
    public interface ICmdExtendService
    {
        /// <summary>
        /// 得到命令集，前置条件扩展集的采集命令集
        /// </summary>
        /// <param name="preConditionInfolist">前置条件集集</param>
        /// <param name="preCmdExtendList">指令集集</param>
        List<CommandItem> getGatherCmdList(List<TransferInfo> preConditionInfolist, List<string> preCmdExtendList);
    }
}
