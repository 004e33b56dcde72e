using Evlelia.Maintenance.InitPythonRuntime;

namespace Evlelia.Maintenance.Service.Interface {

    /// <summary>
    /// python服务
    /// </summary>
    public interface ICallPythonService {

        /// <summary>
        /// 返回采集方案路径
        /// </summary>
        /// <param name="path">采集方案存储的路径，位于json文件里</param>
        /// <param name="deviceType">设备类型</param>
        /// <param name="deviceVersion">设备版本号</param>
        /// <param name="initRuntime"></param>
        /// <returns>采集方案路径</returns>
        string GetGatherPath(string path, string deviceType, string deviceVersion, InitRuntime initRuntime);
    }
}
