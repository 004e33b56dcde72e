/*
 * Holds constants used across the pilot deployment module: its assembly name, one shared object
 * that serves as the MVVM message tag, and the relative path of its XML configuration file.
 */
using Evlelia.Common.Utils;

namespace Evlelia.PilotDeployment.Util
{
    class Helper
    {
        /// <summary>
        /// 标识组织程序集
        /// </summary>
        public const string AssemlbyName = "Evlelia.PilotDeployment";

        /// <summary>
        /// 标识组件Tag，用于区分Mvvm消息
        /// </summary>
        public static readonly object PilotDeploymentIdentifyTag = new object();

        /// <summary>
        /// 组件Xml配置文件
        /// </summary>
        public static string PilotDeploymentConfPath = @"Conf\EvleliaPilotDeployment.xml";
    }
}
