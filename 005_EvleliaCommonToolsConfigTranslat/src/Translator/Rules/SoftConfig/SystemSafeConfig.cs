/*
 * Converts login banner, header and message commands with the same match, check and substitute
 * scheme as the SNMP rules. The simple banner handlers call the inherited replace helper inside a
 * try/catch that logs the pattern and rethrows. The others read capture groups and fail with the
 * command unchanged when a required group is empty. Otherwise they fill digit placeholders in the
 * template and rewrite every match in the command. The header handlers also treat commas in the
 * filled template as line breaks, turning one template into a multi-line block.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    /// <summary>
    /// Keeps no state apart from the static logger, so handlers can be called in any order.
    /// </summary>
    class SystemSafeConfig : RuleService
    {
        static readonly ILog Lgr = LogManager.GetLogger(typeof(SystemSafeConfig));

        /**
        *   configure terminal 
        *     header login v "kjl 
        *     11111 xcv
        *     qwer "
        */
        public TranslatorResult SystemTranslate1(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);
                // Only group 2 is read; group 1 of the pattern is matched but ignored. An empty
                // group 2, including the no-match case, yields a failure result.
                String member2 = m.Groups[2].ToString();
                if (member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                else
                {
                    // The capture is substituted before the split, so commas inside the captured
                    // banner text also become line breaks.
                    h3c = h3c.Replace("1", member2);
                    String[] header = h3c.Split(',');
                    String for_header = String.Empty;
                    foreach (var s in header)
                    {
                        // Each comma-separated piece gets a leading space and a trailing CRLF, and
                        // Trim then removes the first piece's space and the last piece's CRLF.
                        // Example: 'a,b,c' becomes 'a', CRLF, ' b', CRLF, ' c'.
                        for_header += " " + s + "\r\n";
                    }
                    h3c = for_header.Trim();
                    String text = r.Replace(cmd_Proto, h3c);
                    return new TranslatorResult(true, cmd_Proto, text);
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *    configure terminal
        *      banner exec
        */
        public TranslatorResult SystemTranslate2(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // Calls the inherited helper; the wrapper only adds logging and the rethrow.
                // SystemTranslate3, 4, 6, 7, 8 and UndoSystemTranslate8 have the same shape.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *    configure terminal
        *      banner incoming
        */
        public TranslatorResult SystemTranslate3(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *    configure terminal
        *      banner login
        */
        public TranslatorResult SystemTranslate4(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *    configure terminal
        *      banner motd
        */
        public TranslatorResult SystemTranslate5(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);
                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                // Both captures are required before either is substituted.
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Both placeholders are filled in a single pass, so captured text is not
                // rewritten afterwards.
                h3c = Regex.Replace(h3c, "[12]", x => x.Value == "1" ? member1 : member2);

                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *    configure terminal
        *      banner prompt-timeout
        */
        public TranslatorResult SystemTranslate6(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *    configure terminal
        *      banner slip-ppp
        */
        public TranslatorResult SystemTranslate7(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *    configure terminal
        *      banner file-not-found
        */
        public TranslatorResult SystemTranslate8(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// Behaves exactly like SystemTranslate8: a logged call to the inherited helper with the
        /// given pattern and template.
        /// </summary>
        public TranslatorResult UndoSystemTranslate8(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *  configure terminal 
        *    header message ADM this is 123
                           THE OPERATION OF 
                           is 456
        */
        public TranslatorResult SystemTranslate9(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);
                String member1 = m.Groups[1].ToString();
                // Group 1 carries the header text; an empty group or no match returns the command
                // unchanged.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("1", member1);
                // Same comma-to-line-break expansion as SystemTranslate1, applied after group 1 is
                // substituted.
                String[] header = h3c.Split(',');
                String for_header = String.Empty;
                foreach (var s in header)
                {
                    for_header += " " + s + "\r\n";
                }
                h3c = for_header.Trim();
                String text = r.Replace(cmd_Proto, h3c);
                // Builds a second text in which each match is replaced by its own full text plus
                // CRLF, and returns it in place of the raw command. The result's source text
                // therefore ends the matched header with a line break.
                String text_p = r.Replace(cmd_Proto, "$0\r\n");
                return new TranslatorResult(true, text_p, text);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
    }
}
