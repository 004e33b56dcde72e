/*
 * Rewrites a DNS proxy name-server command by writing the first captured value over the
 * placeholder 1 in the target template and replacing the matched text with the result.
 */
using log4net;
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    class DNSConfig : RuleService
    {
        //  规则ID : 4100.1.8.0
        //dns proxy name-server  ipv4Address [dns-vpn-instance vpn-name]  1
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(DNSConfig));
        public TranslatorResult DNSTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                string member1 = mt_cisco.Groups[1].ToString();

                // An empty first group means either no match or an empty capture, and in both
                // cases the command is returned with no change.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // Every character 1 in the template is treated as the placeholder, so the template
                // must hold no other 1. The filled template then goes through Regex.Replace, where
                // any $ sequence acts as a group reference.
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
