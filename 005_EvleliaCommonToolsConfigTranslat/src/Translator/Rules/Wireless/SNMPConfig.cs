/*
 * Translates SNMP commands through one rule that hands the source line, pattern and template
 * straight to the inherited replace helper. The rule adds no matching or error handling of its
 * own, so whatever replace returns or throws reaches the caller unchanged.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class SNMPConfig:RuleService
    {
        /// <summary>
        /// 初始化各种变量
        /// </summary>
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(SNMPConfig));

        /// <summary>
        /// 将Cisco的命令转成H3C的命令
        /// </summary>
        /// <param name="cmd_Proto">处理之前的， sql文件中未修改的那条命令</param>
        /// <param name="cisco">cisco命令的正则表达式</param>
        /// <param name="h3c">对应的h3c的命令格式串，可以把其参数理解为正则表达式编译的结果</param>
        /// <returns></returns>
        public TranslatorResult SNMPConfigRule(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }

    }
}
