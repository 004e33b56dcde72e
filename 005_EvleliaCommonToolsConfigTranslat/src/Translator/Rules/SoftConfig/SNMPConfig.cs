/*
 * Translates SNMP and logging configuration commands by applying a source regular expression (the
 * cisco argument) and a target template (the h3c argument) to the command text. The simple
 * handlers pass straight to the inherited replace helper. The rest run the pattern themselves and
 * check that the required capture groups are non-empty. They then splice those captures into the
 * template by plain text substitution and run Regex.Replace over the command. A failed check
 * returns an unsuccessful result with the command unchanged; an exception is logged through the
 * shared class logger and rethrown as a new Exception carrying the original's text.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
    /// <summary>
    /// Handlers keep no instance state, so each call stands alone and calls can come in any order;
    /// only the static logger is shared.
    /// </summary>
    class SNMPConfig : RuleService
    {
        /// <summary>
        /// One logger serves every handler in the class; each catch block writes the failing
        /// pattern and the exception to it before rethrowing.
        /// </summary>
        static readonly ILog Lgr = LogManager.GetLogger(typeof(SNMPConfig));

        /**
        * ip snmp-agent community read passplus acl 3 --> snmp-agent community read passplus acl 3
        */
        public TranslatorResult SNMPTranslate1(String cmd_Proto, String cisco, String h3c)
        {
            // Adds nothing to the inherited replace helper: no capture checks and no try/catch, so
            // whatever that helper returns or throws reaches the caller directly. SNMPTranslate2
            // to 7, 9, 14, 15 and 28 have the same shape.
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         * ip snmp-agent community write passplus acl 3 --> snmp-agent community write passplus acl 3
         */
        public TranslatorResult SNMPTranslate2(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         * ip snmp host 1.1.3.254 public --> snmp-agent target-host trap address udp-domain 1.1.3.254 params securityname public 
         */
        public TranslatorResult SNMPTranslate3(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         *   snmp-agent sys-info contact
         *   snmp-agent sys-info name
         */
        public TranslatorResult SNMPTranslate4(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         *   ip snmp-agent trap-source interface gigabitEthernet 0/1  --> snmp-agent trap source GigabitEthernet0/1
         *   ip snmp-agent trap-source interface gigabitEthernet 0     --> snmp-agent trap source LoopBack0
         */
        public TranslatorResult SNMPTranslate5(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         *  ip snmp host 1.1.3.254 trap public udp-port 161 --> snmp-agent target-host trap address udp-domain 1.1.3.254 params securityname public port 161
         */
        public TranslatorResult SNMPTranslate6(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         *  snmp-server listen-port ip 0.0.0.0 port 161\n snmp-server community public\n snmp-server community 111 acl 333\n snmp-server community aaa acl abcd\n snmp-server community qqq acl 222;
         */
        public TranslatorResult SNMPTranslate7(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         *  snmp-server community ljjjlj111 ro acc-policy-name test
         */
        public TranslatorResult SNMPTranslate8(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // A new Regex is built from the pattern on every call with default options, so ^
                // and $ anchor to the whole command text rather than to single lines.
                Regex r = new Regex(cisco);
                // Only the first match supplies captures. If nothing matches, every group reads as
                // an empty string, and the check below turns that into a failure result.
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                String member3 = m.Groups[3].ToString();

                // All three captures are required; if any is empty the command comes back
                // unchanged with a false flag instead of a half-filled template.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Placeholders are replaced in the order member1, member2, member3 by plain text
                // search. Example: with captures ljjjlj111, ro and test, a template 'community
                // member1 member2 acl member3' becomes 'community ljjjlj111 ro acl test'.
                h3c = h3c.Replace("member1", member1.Replace("$", "$$")).Replace("member2", member2.Replace("$", "$$")).Replace("member3", member3.Replace("$", "$$"));
                // Every match of the pattern in the command is replaced by the filled template,
                // and text outside the matches is kept. Because the template is a .NET replacement
                // string, any $ sequence written in it is read as a group reference; a $ brought
                // in by a capture is doubled so that it stays literal.
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                // The log entry names the pattern rather than the command, which identifies the
                // rule that failed.
                Lgr.Error(cisco + "翻译失败：" + e);
                // The new Exception carries only the original's ToString text (message and stack
                // trace), so callers cannot catch by the original exception type.
                throw new Exception(e.ToString());
            }
        }
        /**
        *   snmp-server enable traps 
        */
        public TranslatorResult SNMPTranslate9(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
         *  snmp-server user v3 local remote 10.1.1.1 auth sha aaaaa acl aclnum
         */
        public TranslatorResult SNMPTranslate10(String cmd_Proto, String cisco, String h3c)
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

                // Here the placeholders are the bare digits 1 and 2, so every such digit in the
                // template is replaced. Both digits are replaced in a single pass, so a 2 inside
                // the first capture is kept. Example: template 'usm-user v3 1 acl 2'
                // with captures local and 3000 gives 'usm-user v3 local acl 3000'.
                h3c = Regex.Replace(h3c, "[12]", d => d.Value == "1" ? member1 : member2);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
         *  snmp-server user v3 local remote 10.1.1.1 encrypted auth sha 0 aaaaa priv des56 0 bbbbbbb
         */
        public TranslatorResult SNMPTranslate11(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                // Only the first capture is mandatory; the second is optional and decides how the
                // 2 placeholder is filled.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // With no second capture, the 2 placeholder is dropped, and Trim strips whitespace
                // left at the ends of the template but not any left in the middle. With a second
                // capture, the placeholder becomes 'acl ' plus the value; for example, capture
                // 2000 gives 'acl 2000'.
                if (member2 == "")
                {
                    h3c = Regex.Replace(h3c, "[12]", d => d.Value == "1" ? member1 : "").Trim();
                }
                else
                {
                    h3c = Regex.Replace(h3c, "[12]", d => d.Value == "1" ? member1 : "acl " + member2).Trim();
                }
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *   snmp-server user group-name seng v3 priv aes256 seng-privacy
        */
        public TranslatorResult SNMPTranslate12(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                // Same optional-acl handling as SNMPTranslate11: the first capture is required,
                // and the second becomes 'acl value' or is removed.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                if (member2 == "")
                {
                    h3c = Regex.Replace(h3c, "[12]", d => d.Value == "1" ? member1 : "").Trim();
                }
                else
                {
                    h3c = Regex.Replace(h3c, "[12]", d => d.Value == "1" ? member1 : "acl " + member2).Trim();
                }
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *   snmp-server enable snmp trap-source loopback 1
        */
        public TranslatorResult SNMPTranslate13(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // Unlike the other delegating SNMP handlers, this one wraps the inherited helper,
                // so a failure there is logged with the pattern before being rethrown.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
         *  snmp-server enable informs
         */
        public TranslatorResult SNMPTranslate14(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
        *   logging no-record-route enable
        */
        public TranslatorResult SNMPTranslate15(String cmd_Proto, String cisco, String h3c)
        {
            return replace(cmd_Proto, cisco, h3c);
        }
        /**
        *    logging trap warnings
        */
        public TranslatorResult SNMPTranslate16(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);
                String member1 = m.Groups[1].ToString();
                // A single capture is enough. Every 1 in the template becomes that value; for
                // example, capture warnings with template 'level 1' yields 'level warnings'.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("1", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *   logging console 4
        */
        public TranslatorResult SNMPTranslate17(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                // Same single-capture check and digit substitution as SNMPTranslate16.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("1", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *   logging trap 4
        */
        public TranslatorResult SNMPTranslate18(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                // Same single-capture check and digit substitution as SNMPTranslate16.
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("1", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *   logging host 1.1.1.1  dfrgsf
        */
        public TranslatorResult SNMPTranslate19(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                // Multiline makes ^ and $ match at each line break, so the pattern can anchor on
                // one line of a multi-line block, and Replace rewrites only the matching lines.
                Regex r = new Regex(cisco, RegexOptions.Multiline);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // This handler uses the member1 token rather than a bare digit, so digits
                // elsewhere in the template, such as in an address, are left alone.
                h3c = h3c.Replace("member1", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *  logging 1.1.1.1 facility test
        */
        public TranslatorResult SNMPTranslate20(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco, RegexOptions.Multiline);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("member1", member2).Replace("member2", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *  logging 1.1.1.1 facility port
        */
        public TranslatorResult SNMPTranslate21(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco, RegexOptions.Multiline);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Same crosswise fill as SNMPTranslate20: group 2 goes into member1 and group 1
                // into member2.
                h3c = h3c.Replace("member1", member2).Replace("member2", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *  logging 1.1.1.1 facility sess
        */
        public TranslatorResult SNMPTranslate22(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco, RegexOptions.Multiline);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Same crosswise fill as SNMPTranslate20.
                h3c = h3c.Replace("member1", member2).Replace("member2", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        *  logging 1.1.1.1 port 22 facility sess
        */
        public TranslatorResult SNMPTranslate23(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco, RegexOptions.Multiline);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Same crosswise fill as SNMPTranslate20, applied to the form that carries a port.
                h3c = h3c.Replace("member1", member2).Replace("member2", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }

        /**
        *  logging buffered 1024
        */
        public TranslatorResult SNMPTranslate24(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                if (member1 == "" || member2 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Both captures are required; then the digits 1 and 2 in the template are replaced
                // in a single pass, as in SNMPTranslate10.
                h3c = Regex.Replace(h3c, "[12]", d => d.Value == "1" ? member1 : member2);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
         * logging console
        */
        public TranslatorResult SNMPTranslate25(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Same single-capture digit substitution as SNMPTranslate16.
                h3c = h3c.Replace("1", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
        * logging monitor
        */
        public TranslatorResult SNMPTranslate26(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);

                String member1 = m.Groups[1].ToString();
                if (member1 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Same single-capture digit substitution as SNMPTranslate16.
                h3c = h3c.Replace("1", member1);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
         * logging trap debug 
        */
        public TranslatorResult SNMPTranslate27(String cmd_Proto, String cisco, String h3c)
        {
            try
            {
                Regex r = new Regex(cisco);
                Match m = r.Match(cmd_Proto);
                String member1 = m.Groups[1].ToString();
                String member2 = m.Groups[2].ToString();
                String member3 = m.Groups[3].ToString();
                // All three captures are required, then they are filled by member tokens as in
                // SNMPTranslate8.
                if (member1 == "" || member2 == "" || member3 == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }
                h3c = h3c.Replace("member1", member1).Replace("member2", member2).Replace("member3", member3);
                return new TranslatorResult(true, cmd_Proto, r.Replace(cmd_Proto, h3c));
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e);
                throw new Exception(e.ToString());
            }
        }
        /**
         *  snmp-server enable traps license notification-type all
         */
        public TranslatorResult SNMPTranslate28(String cmd_Proto, String cisco, String h3c)
        {
            // Plain delegation to the inherited replace helper, like the other pattern-only
            // handlers.
            return replace(cmd_Proto, cisco, h3c);
        }
    }
}
