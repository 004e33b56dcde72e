namespace Evlelia.TroubleShooting.Service.Interface
{
    /// <summary>
    /// 解析设备的回显，然后探测到设备的类型和版本
    /// </summary>
    public interface IAnalysisEchoService
    {
        /// <summary>
        /// 根据获取到的设备的回显，分析出设备的类型和版本
        /// </summary>
        string[] GetDeviceTypeAndVersion(string echoInfo);
    }
}
