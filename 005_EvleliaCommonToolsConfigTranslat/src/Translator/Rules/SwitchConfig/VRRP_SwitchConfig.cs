/*
 * Rewrites VRRP and standby command pieces. Each method matches the caller's pattern once, copies
 * capture group 1, and group 2 where used, into the {1} and {2} placeholders of the target
 * template, then runs Regex.Replace over the piece. An empty required group, which also covers a
 * pattern that does not match, returns the piece unchanged and not marked as changed. Unlike some
 * of the VLAN rules, none of these methods alters the returned source piece. Failures are logged
 * with the pattern and rethrown as a plain Exception carrying the original text.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    class VRRP_SwitchConfig : RuleService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(VRRP_SwitchConfig));
        /// regex:vrrp (\S+) description (\S+)
        public TranslatorResult SwitchTranslate92(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // Example: "vrrp 3 description uplink" gives "3" and "uplink". Because \S+ stops
                // at the first space, only the first word of a longer description is captured. The
                // words after the match stay in the output untouched, since Regex.Replace rewrites
                // only the matched span.
                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();
                if (span1 == "" || span2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);
                string changeStr = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^standby version (\S+)
        public TranslatorResult SwitchTranslate93(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // Example: "standby version 2" gives group 1 "2". The pattern has no end anchor,
                // so anything after that first run of non-space characters stays in place after
                // the rewritten text.
                string span1 = match.Groups[1].ToString();
                if (span1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", span1);
                string changeStr = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^standby (\d+) preempt delay minimum (\d+)
        public TranslatorResult SwitchTranslate94(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // Example: "standby 1 preempt delay minimum 30" gives group 1 "1" and group 2
                // "30", which fill {1} and {2}.
                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();
                if (span1 == "" || span2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);

                string changeStr = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^standby (\d+) priority (\d+)
        public TranslatorResult SwitchTranslate95(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // Example: "standby 1 priority 120" gives "1" and "120". A priority that is not
                // all digits does not match, so the piece is returned unchanged.
                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();
                if (span1 == "" || span2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);

                string changeStr = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^(\d+) \[ip (\S+)(\s{0,}(\S{0,}))(?:.(\S+)\s{0,}){0,1}\]
        public TranslatorResult SwitchTranslate96(string cmd_Proto, string cisco, string h3c)
        {
            //3 [ip 192.168.1.3 255.255.255.0]
            //1 [ip 192.168.2.61]
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // For the first sample above, group 1 is the leading number, group 2 is the first
                // address and group 4 is the mask. After backtracking, the closing bracket is left
                // for \]. The mask is not put into the template, and the whole bracketed match is
                // replaced, so the mask drops out of the output.
                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();
                if (span1 == "" || span2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);

                string changeStr = regex.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }


    }
}
