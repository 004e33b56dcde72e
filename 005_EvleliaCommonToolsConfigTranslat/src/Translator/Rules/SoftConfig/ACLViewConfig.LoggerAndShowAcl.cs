/*
 * Translates an ACL display command. The source pattern is matched without regard to case, and the
 * rule needs four non-empty captured values. These are written into the target template at the
 * member1 to member4 placeholders, and the filled template then replaces the matched text.
 */
using log4net;
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    partial class ACLViewConfig : RuleService
    {
        //  规则ID : 4080.1.8.0
        //show acl
        //display acl group
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(ACLViewConfig));
        public TranslatorResult ACLViewConfig180(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco,RegexOptions.IgnoreCase);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                string member1 = mt_cisco.Groups[1].ToString();
                string member2 = mt_cisco.Groups[2].ToString();
                string member3 = mt_cisco.Groups[3].ToString();
                string member4 = mt_cisco.Groups[4].ToString();
                // All four groups must be non-empty. A failed match also lands here, because an
                // unmatched regex yields empty strings for every group, so the command goes back
                // unchanged.
                if (member1 == "" || member2 == "" || member3 == "" || member4 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // Placeholders are swapped in order from member1 to member4. The filled template
                // then replaces only the matched span, so text outside the match stays as it was.
                h3c = h3c.Replace("member1", member1.Replace("$", "$$")).Replace("member2", member2.Replace("$", "$$")).Replace("member3", member3.Replace("$", "$$")).Replace("member4", member4.Replace("$", "$$"));
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
    }
}
