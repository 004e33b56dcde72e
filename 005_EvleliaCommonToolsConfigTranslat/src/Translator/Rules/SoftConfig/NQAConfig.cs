/*
 * Translates NQA test commands with the same rule shape as the other rule classes: a command, a
 * match pattern and a target template go in, and a TranslatorResult comes out. Apart from
 * NQATranslate1, which hands off to the inherited replace, each rule builds its own Regex, reads
 * one or two numbered groups and swaps literal tokens such as "1", "2" or "member1" in the
 * template. A rule returns the command unchanged when a needed group is empty. Some rules also
 * rewrite the source piece, putting blank lines after the match, and failures are logged and
 * rethrown.
 */
using System;
using System.Text.RegularExpressions;
using log4net;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    /// <summary>
    /// NQA翻译方法
    /// </summary>
    class NQAConfig : RuleService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(NQAConfig));

        public TranslatorResult NQATranslate1(string cmd_Proto, string cisco, string h3c)
        {
         
            // There is no try/catch here, so an exception from replace reaches the caller without
            // being logged by Lgr.
            return replace(cmd_Proto, cisco, h3c);

        }
        /// <summary>
        ///authentication-mode md5|sha-1 key-ansii-string |key-hex hex-string ...
        /// </summary>
        public TranslatorResult NQATranslate2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.Multiline);
                Match m = reg.Match(cmd_Proto);
                string status = m.Groups[1].ToString();
                if (status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Every "1" in the template becomes the value captured by each match.
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, mm => h3c.Replace("1", mm.Groups[1].ToString())));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        /// <summary>
        /// [success-rate {greater | lower} threshold-value]... 
        /// </summary>
        public TranslatorResult NQATranslate4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // No Multiline option here, so ^ and $ in the pattern refer to the ends of the
                // whole command.
                Regex reg = new Regex(cisco);
                Match m = reg.Match(cmd_Proto);
                string slot = m.Groups[1].ToString();
                string status = m.Groups[2].ToString();
                if (slot == "" || status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Every "1" becomes group 1, then every "2" becomes group 2.
                h3c = Regex.Replace(h3c, "[12]", t => t.Value == "1" ? slot : status);

                //这里需要替换的为多行且有换行

                string[] array_h3c = h3c.Split(',');

                string new_h3c = string.Empty;

                foreach (string item in array_h3c)
                {
                    // Comma-separated items become lines: each gets a leading space and a trailing
                    // \n, e.g. "a,b" becomes " a\n b\n", which Trim below turns into "a\n b".
                    new_h3c = new_h3c + " " + item + "\n";
                }

                string new_result = reg.Replace(cmd_Proto, new_h3c.Trim());

        
                // The source piece is the command with a blank line after each match.
                string result = reg.Replace(cmd_Proto, "$0\n\n");
                return new TranslatorResult(true, result, new_result);
               
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        /*  test file-transfer source-mac mac-address 
        */
        public TranslatorResult NQATranslate5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match m = reg.Match(cmd_Proto);
                string status = m.Groups[1].ToString();
                if (status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", status);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
       
        /*#endpoint1:port1-number destination-mac
        */
        public TranslatorResult NQATranslate6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco);
                Match m = reg.Match(cmd_Proto);
                string status = m.Groups[1].ToString();
                if (status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Only the token "member1" is replaced here, not the digit "1".
                h3c = h3c.Replace("member1", status);
                return new TranslatorResult(true, cmd_Proto, reg.Replace(cmd_Proto, h3c));
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        /*endpoints
        * test file-transfer destination ip-address [ destination-port ] [ source ip-address ] [ send-response ]

        */
        public TranslatorResult NQATranslate7(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg = new Regex(cisco, RegexOptions.Multiline);
                Match m = reg.Match(cmd_Proto);
                // Group 0, the whole first match, is only checked for presence; the template is
                // inserted as it is, with no captured values.
                string status = m.Groups[0].ToString();
                if (status == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
              
               
                // The source gets two line breaks after each match, while the destination has each
                // match replaced by the template.
                string result = reg.Replace(cmd_Proto, "$0\n\n");

                return new TranslatorResult(true, result, reg.Replace(cmd_Proto, h3c));
  
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }
    }
}
