/*
 * Declares building the gather command list by combining precondition transfer info with a list of
 * extension commands.
 */
using System.Collections.Generic;
using Evlelia.Maintenance.Model.GatherCommand;
using Evlelia.Maintenance.Model.preContidion;

namespace Evlelia.Maintenance.Service.Interface {
    public interface ICmdExtendService {
        /// <summary>
        /// 获取采集命令列表，返回列表中存的实体类包含命令本身、命令解析类型、设备类型、
        /// 设备版本号、是否为扩展采集命令
        /// </summary>
        /// <returns></returns>
        List<CommandItem> getGatherCmdList(List<TransferInfo> preConditionInfolist,List<string> preCmdExtendList);
    }
}
