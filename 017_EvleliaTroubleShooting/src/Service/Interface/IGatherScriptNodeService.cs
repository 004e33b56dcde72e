using Evlelia.TroubleShooting.Model.GatherScriptNode;
using System.Collections.ObjectModel;

namespace Evlelia.TroubleShooting.Service.Interface
{
    /// <summary>
    /// 采集节点操作
    /// </summary>
    public interface IGatherScriptNodeService
    {
        /// <summary>
        /// 脚本一级目录的节点
        /// </summary>
        ReadOnlyObservableCollection<GatherScriptNodeBase> LevelOneNodes { get; }

        /// <summary>
        /// 脚本的根节点
        /// </summary>
        GatherScriptNodeRoot RootNode { get; }

        /// <summary>
        /// 初始化采集脚本
        /// </summary>
        /// <param name="customPath">用户自定义脚本的根目录</param>
        /// <param name="frozenPath">内置脚本的根目录</param>
        GatherScriptNodeRoot initScript(string customPath, string frozenPath);
    }
}
