/*
 * Translates the IPv6 ND DAD attempts command by passing it straight to the inherited replace.
 */
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    class IPv6Config : RuleService
    {
        //           规则ID : 3633.1.8.0
        //nd dad attempts value        NS  3  vlanif-interface   1
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(IPv6Config));
        public TranslatorResult Ipv6Translate1(string cmd_Proto, string cisco, string h3c)
        {
            // Unlike the other rules, there is no try block, so a failure propagates without being
            // logged here.
            return replace(cmd_Proto, cisco, h3c);
        }

    }
}
