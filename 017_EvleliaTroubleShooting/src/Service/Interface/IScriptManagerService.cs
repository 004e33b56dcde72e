/*
 * Declares checks over script folders: reading gather script group names, with or without parsing
 * their rules, and validating analysis script folders.
 */
using Evlelia.TroubleShooting.InitPythonRuntime;

namespace Evlelia.TroubleShooting.Service.Interface
{
    /// <summary>
    /// Three members return void, so their result is not returned to the caller.
    /// </summary>
    public interface IScriptManagerService
    {       
        /// <summary>
        /// 获取采集脚本组的名称，不是采集脚本绝对路径
        /// 并分析用户设置的解析规则（主要是压缩包中的解析规则）
        /// </summary>
        /// <param name="folderPath">文件目录路径</param>
        void checkGatherScriptsGroup(string folderPath);

        /// <summary>
        /// 获取采集脚本组的名称，不是采集脚本绝对路径
        /// </summary>
        /// <param name="folderPath">文件目录路径</param>
        void checkGatherScriptsGroup_notAnalysis(string folderPath);

        /// <summary>
        /// 检查分析脚本文件夹下的内容是否符合规范
        /// </summary>
        /// <param name="analysisPath">分析脚本root文件夹路径</param>
        void checkAnalysisScript(string analysisPath);
        /// <summary>
        /// The only member here that returns its result, as a bool for the given name.
        /// </summary>
        bool checkGroupName(string name);
    }
}
