using Evlelia.Common.Model.DbMap;
using System.Collections.Concurrent;

namespace Evlelia.Maintenance.SyslogServer.Interface
{
    public interface ISyslogServer
    {
        /// <summary>
        /// 添加设备的正在接收日志过滤文本
        /// </summary>
        /// <param name="list"></param>
        void AddReceiveRules(ConcurrentDictionary<Device, string> list);

        /// <summary>
        /// 在列表中删除设备
        /// </summary>
        /// <param name="device"></param>
        void DeleteReceiveRules(Device device);
    }
}
