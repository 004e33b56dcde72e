/*
 * Holds a single file-system rule that passes the piece, source pattern and target template to
 * replace and returns its TranslatorResult.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class FileSystemManageConfig : RuleService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(FileSystemManageConfig));
        /*
             BOOTFLASH FILE SYSTEM ENABLED
            
            cisco   no boot system

            h3c    认证


         */
        /// <summary>
        /// 匹配boot-flash
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult FileSystemManageConfigRule(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments unchanged to replace and returns its result as it is.
            return this.replace(cmd_Proto, cisco, h3c);
        }
    }
}
