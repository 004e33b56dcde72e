/*
 * Exposes twenty numbered translation entry points for interface management rules, each a one-line
 * pass-through to a RouteConfig helper with the same three arguments. Numbers 1, 2, 6, 12, 13, 15
 * and 20 go through replace, so their h3c text must be a Regex replacement pattern using
 * $-references. The rest go through ParseCmd, so their h3c text must be a format string with {n}
 * placeholders. Switching a method to the other helper changes how its rule text has to be
 * written.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;


namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.RouteConfig
{
    /// <summary>
    /// 端口管理子类
    /// </summary>
    class InterfaceManagement:RouteConfig
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(InterfaceManagement));
        /// <summary>
        /// Delegates to replace, so h3c is inserted as a regex replacement and any newline padding
        /// uses "\n".
        /// </summary>
        public TranslatorResult InterfaceManagementTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Delegates to ParseCmd, so empty captures are dropped before formatting and escaped
        /// "\r\n" text in h3c becomes a real line break.
        /// </summary>
        public TranslatorResult InterfaceManagementTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate6(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate7(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate8(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate9(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate10(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate11(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// Like InterfaceManagementTranslate1, 2 and 6, uses replace, where a non-matching command
        /// comes back unchanged on both sides.
        /// </summary>
        public TranslatorResult InterfaceManagementTranslate12(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate13(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// A ParseCmd rule, where padding appends "\r\n" rather than "\n".
        /// </summary>
        public TranslatorResult InterfaceManagementTranslate14(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate15(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate16(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate17(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate18(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        public TranslatorResult InterfaceManagementTranslate19(string cmd_Proto, string cisco, string h3c)
        {
            return ParseCmd(cmd_Proto, cisco, h3c);
        }
        /// <summary>
        /// The last replace-based entry; its h3c text may use $-references to the cisco pattern's
        /// groups.
        /// </summary>
        public TranslatorResult InterfaceManagementTranslate20(string cmd_Proto, string cisco, string h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
    }
}
