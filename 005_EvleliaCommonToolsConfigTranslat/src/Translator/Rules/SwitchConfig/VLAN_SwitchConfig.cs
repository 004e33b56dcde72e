/*
 * Rewrites switch VLAN and switchport command pieces, using a regex pattern and a target template
 * supplied by the caller, and returns a TranslatorResult holding the change flag, the source text
 * and the destination text. The simple rules pass all three strings to the inherited replace. The
 * other rules match the pattern once, copy capture groups 1 and 2 into the template's {1} and {2}
 * placeholders, and then run Regex.Replace over the whole piece. If a required group is empty,
 * which includes the case where the pattern does not match, the piece comes back unchanged. Every
 * failure is logged with the pattern and rethrown as a plain Exception.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    /// <summary>
    /// Every public method takes the same three strings: the configuration piece, the source
    /// pattern and the target template. The methods keep no state of their own between calls, so
    /// they can run in any order.
    /// </summary>
    class VLAN_SwitchConfig : RuleService
    {
        /// <summary>
        /// This one logger is shared by all instances. The catch blocks write the failing pattern
        /// and the full exception text to it before they rethrow.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(VLAN_SwitchConfig));
        //replace
        public TranslatorResult SwitchTranslate2(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The whole translation is left to the inherited replace. This wrapper only adds
                // the logging and the rethrow.
                return this.replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // Wrapping the error in a new Exception loses the original exception type, so
                // callers can only catch Exception. The original details survive only as text in
                // the message.
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^switchport([\s\S]*)\n以及\span[1]的留白策略
        /// VLAN 1u中“switchport”命令后的配置，将在新设备的GIN接口视图下且形如“port link-type {
        /// access | trunk | hybrid }
        public TranslatorResult SwitchTranslate97(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return this.replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        //regex:^switchport([\s\S]*)\n
        public TranslatorResult SwitchTranslate98(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                return this.replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^switchport trunk allowed vlan (\S+)$
        /// VLAN 1u中“switchport”命令后的配置，将在新设备的GIN接口视图下且形如“port link-type {
        /// access | trunk | hybrid }
        public TranslatorResult SwitchTranslate99(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The Regex is built with default options, so ^ and $ anchor to the whole piece
                // rather than to each line, unless the pattern turns on multiline mode itself.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);

                // Groups[1] is an empty string both when the pattern fails to match and when the
                // group captured nothing. This one test therefore also covers the no-match case,
                // and the piece is returned as both source and destination without being marked as
                // changed.
                string span1 = match.Groups[1].ToString();
                if (span1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                // Example: with the documented pattern, the piece "switchport trunk allowed vlan
                // 10,20" gives group 1 "10,20", so a template "permit vlan {1}" becomes "permit
                // vlan 10,20".
                h3c = h3c.Replace("{1}", span1);

                // The filled template is used as a Regex replacement string. Every match in the
                // piece is rewritten, and any $ sequence in the template or in the copied capture
                // is read as a substitution. Text outside the match is kept as it is.
                string changeStr = regex.Replace(cmd_Proto, h3c);
                // The line break is added after changeStr was built, so only the returned source
                // piece gets it and the translated text does not. string.Replace adds it after
                // every occurrence of the matched text, not just the first.
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");

                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }


        /// regex:^switchport trunk native vlan (\S+)\sremote-span\n
        public TranslatorResult SwitchTranslate100(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);

                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();

                // Both groups must be non-empty before anything is rewritten, group 2 only when
                // the pattern has one. If either one is empty, the piece is returned unchanged.
                if (span1 == "" || (span2 == "" && match.Groups.Count > 2))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // {1} is filled before {2}, so if group 1's text itself contains "{2}", that text
                // is also replaced by group 2.
                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);

                string changeStr = regex.Replace(cmd_Proto, h3c);

                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");

                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());

            }
        }

        /// regex:^switchport trunk native vlan (\S+)$
        public TranslatorResult SwitchTranslate1001(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);

                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();

                if (span1 == "" || (span2 == "" && match.Groups.Count > 2))
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);

                string changeStr = regex.Replace(cmd_Proto, h3c);

                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");

                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^switchport trunk pruning vlan (\S+)\n
        public TranslatorResult SwitchTranslate101(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Example: "switchport trunk pruning vlan 5\n" gives group 1 "5". The \n in the
                // documented pattern is part of the match, so the replacement consumes it, and the
                // template must supply it if the line break is to stay.
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);

                string span1 = match.Groups[1].ToString();
                if (span1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", span1);

                string changeStr = regex.Replace(cmd_Proto, h3c);
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");

                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^vlan (\S+)(?:\s{0,}-(\S+)){0,}$
        public TranslatorResult SwitchTranslate102(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // With the documented pattern, "vlan 10 -20" gives group 1 "10" and group 2 "20".
                // In "vlan 10-20" the greedy \S+ takes all of "10-20", so group 2 is empty and the
                // piece is returned unchanged, just as it is for a single "vlan 10".
                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();

                if (span1 == "" || span2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);

                string changeStr = regex.Replace(cmd_Proto, h3c);

                // No line break is appended here, so the returned source piece is exactly the
                // input.
                return new TranslatorResult(true, cmd_Proto, changeStr);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^vlan (\S{0,})$
        public TranslatorResult SwitchTranslate103(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // \S{0,} allows an empty capture, so a bare "vlan" line matches the pattern but is
                // still returned unchanged by the empty check.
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

        /// regex:^vlan (\S{0,})\r\n\sno shutdown\n
        public TranslatorResult SwitchTranslate104(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // The documented pattern spans two lines, "vlan N", a CRLF, then " no shutdown"
                // and a newline. Both lines are replaced together, so the second line survives
                // only if the template carries it.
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

        /// regex:^vlan configuration (\d+) (.*)
        public TranslatorResult SwitchTranslate105(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Delegated like SwitchTranslate2. In the documented pattern, (.*) stops at a
                // newline, so only the rest of that line is covered.
                return this.replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:^vlan dot1q tag native
        /// VLAN 1u中“vlan dot1q tag
        /// native”命令，H3C无对应配置，且由于H3C设备没有native
        /// VLAN的概念，因此，在GIN接口视图下将无对应配置命令。
        public TranslatorResult SwitchTranslate106(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                string span1 = match.Groups[1].ToString();

                if (!match.Success || (span1 == "" && match.Groups.Count > 1))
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

        /// regex:^interface vlan(\s{0,})(\S+)\r\n([\s\S]*)end
        public TranslatorResult SwitchTranslate107(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex regex = new Regex(cisco);
                Match match = regex.Match(cmd_Proto);
                // With the documented pattern, group 1 is the whitespace between "vlan" and the
                // id. "interface vlan 10" gives " " and "10", while "interface vlan10" leaves
                // group 1 empty and gives "10".
                string span1 = match.Groups[1].ToString();
                string span2 = match.Groups[2].ToString();
                if (span2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("{1}", span1);
                h3c = h3c.Replace("{2}", span2);
                // Group 3 is the greedy body up to the last "end" in the piece, and it is not put
                // into the template. The whole block through that "end" is therefore replaced by
                // the template alone.
                string changeStr = regex.Replace(cmd_Proto, h3c);
                cmd_Proto = cmd_Proto.Replace(match.Groups[0].ToString(), match.Groups[0].ToString() + "\r\n");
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
