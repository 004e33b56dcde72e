using Evlelia.TroubleShooting.InitPythonRuntime;

namespace Evlelia.TroubleShooting.Service.Interface
{
    /// <summary>
    /// 往python传输数据
    /// </summary>
    public interface ICallPythonService
    {
        /// <summary>
        /// 获取定死的采集脚本
        /// </summary>
        string GetGatherPath(string path, string deviceType, string deviceVersion, InitRuntime initRuntime);
    }
}
