/*
 * Exposes fifteen numbered translation entry points for intranet access rules, every one a direct
 * pass-through to ParseCmd with unchanged arguments. Each rule's h3c text is therefore a composite
 * format string whose {n} placeholders take the non-empty captures of its cisco pattern, in order.
 * Literal escaped "\r\n" text in h3c becomes a real line break. A command that does not match
 * comes back unchanged with IsChange false. Any formatting or matching error surfaces as an
 * Exception whose message begins with the cisco pattern.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.RouteConfig
{
    /// <summary>
    /// 内网访问子类
    /// </summary>
    class IntranetAccess:RouteConfig
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(IntranetAccess));
        /// <summary>
        /// Example: a cisco pattern capturing "1" and "" keeps one value, so h3c may use only {0};
        /// a {1} would make string.Format throw.
        /// </summary>
        public TranslatorResult IntranetAccessTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate6(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate7(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate8(string cmd_Proto, string cisco, string h3c)
        {
            // Braces meant literally in h3c must be doubled, since the whole text is a format
            // string.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate9(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate10(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate11(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate12(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate13(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate14(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult IntranetAccessTranslate15(string cmd_Proto, string cisco, string h3c)
        {
            // The final entry; like the others it appends "\r\n" to whichever side has fewer
            // newlines in its rule text.
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
    }
}
