/*
 * Translates 802.1X commands through one method per command form. dot1xTranslate3 and
 * dot1xTranslate4 read the first captured value themselves and substitute it into the template.
 * The other methods hand the command to the inherited replace. Every method logs a failure with
 * the source pattern and rethrows it as a plain Exception whose message holds the full text of the
 * original, so callers always see one exception type.
 */
using log4net;
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    class Dot1xConfig : RuleService
    {
        //           规则ID : 2712.1.8.0
        //dot1x
        //dot1x authentication-method
        //dot1x authentication-method chap
        //dot1x authentication-method eap
        //dot1x authentication-method pap
        private readonly static ILog Lgr = LogManager.GetLogger(typeof(Dot1xConfig));
        //dot1x
        public TranslatorResult dot1xTranslate1(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Delegates the whole match-and-rewrite to the inherited replace; only the logging
                // and rethrow are added here.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // Wrapping in a new Exception drops the original exception type but keeps its
                // text, including the stack trace, in the message.
                throw new Exception(ex.ToString());
            }
        }
        //dot1x authentication-method
        public TranslatorResult dot1xTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //dot1x authentication-method chap
        public TranslatorResult dot1xTranslate3(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                string member1 = mt_cisco.Groups[1].ToString();

                // An empty first group covers both a failed match and a match whose group captured
                // nothing; either way the command is returned with no change.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                // Each 1 in the template becomes the captured value; for example, template "auth
                // 1" with capture "chap" gives "auth chap". The filled template then replaces just
                // the matched span of the command.
                h3c = Regex.Replace(h3c, @"\b1\b", m => member1);
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //dot1x authentication-method eap
        public TranslatorResult dot1xTranslate4(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex reg_cisco = new Regex(cisco);
                Match mt_cisco = reg_cisco.Match(cmd_Proto);

                // Same check as in dot1xTranslate3: without a non-empty first capture, the result
                // reports no change.
                string member1 = mt_cisco.Groups[1].ToString();

                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }


                h3c = Regex.Replace(h3c, @"\b1\b", m => member1);
                return new TranslatorResult(true, cmd_Proto, reg_cisco.Replace(cmd_Proto, h3c));


            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //dot1x authentication-method pap
        public TranslatorResult dot1xTranslate5(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Handled entirely by the inherited replace, like the dot1x and
                // authentication-method forms above.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        //dot1x max-attempts
        public TranslatorResult dot1xTranslate6(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Only the logging and rethrow wrap the inherited replace; the max-attempts form
                // gets no capture check of its own here.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
    }
}
