/*
 * Translates SSH commands through two rules with identical bodies that pass the source line,
 * pattern and template straight to the inherited replace helper. As separate public methods, each
 * can be called by name through reflection, and neither adds logging or exception wrapping of its
 * own.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class SSHConfig:RuleService
    {
        /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(SSHConfig));

        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        /// <returns></returns>
        public TranslatorResult SSHConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        public TranslatorResult SSHConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
    }

    
}
