/*
 * Translates IPsec profile and remote commands using two routines with identical bodies. Each
 * takes the first captured value, writes it over every 1 in the target template and replaces the
 * matched text of the command with the result. Both report no change when the capture is empty,
 * and both log and then rethrow any failure.
 */
using log4net;
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    class IpSecConfig : RuleService
    {
        //           规则ID : 4260.1.8.0
        //crypto ipsec profile NAME                 1
        //crypto ipsec remote              1
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(IpSecConfig));
        public TranslatorResult IpsecTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                string member1 = mt_cisco.Groups[1].ToString();

                // Empty here means the pattern did not match or group 1 captured nothing; the
                // command is handed back unchanged.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                h3c = h3c.Replace("1", member1);
                // The template is used as a Regex.Replace pattern, so only the matched span
                // changes, and any $ sequence left in it is read as a group reference.
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        public TranslatorResult IpsecTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                string member1 = mt_cisco.Groups[1].ToString();

                // Same guard as in IpsecTranslate1: no non-empty capture means no change.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                h3c = h3c.Replace("1", member1);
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
