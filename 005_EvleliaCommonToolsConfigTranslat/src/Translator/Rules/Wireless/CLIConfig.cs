/*
 * Translates CLI privilege-level and password command pieces by turning the source level number
 * into a target level and filling a string.Format template with it. The level rules get a Regex
 * from the inherited isMatch, read group 1 as an integer and map it through GetLevel. They rewrite
 * the piece with Regex.Replace only when the mapped level is 0 or more, and otherwise return it
 * unchanged. The password rules also build a "simple", "hash" or "cipher" argument from groups 2
 * and 3, while rules 1 and 2 hand everything to the inherited replace.
 */
using System;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class CLIConfig : RuleService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(CLIConfig));

        /// <summary>
        /// Maps 0 to 0, 1 to 1, 2 through 14 to 2, and 15 to 3. Every other value, namely
        /// anything above 15 and any negative number, gives -1, which every caller reads as no
        /// mapping and leaves the piece unchanged. Example: 7 gives 2.
        /// </summary>
        private int GetLevel(int level_Cisco)
        {
            int level_Huaiwei = -1;
            if (level_Cisco > -1)
            {
                switch (level_Cisco)
                {
                    case 0:
                        level_Huaiwei = 0;
                        break;
                    case 1:
                        level_Huaiwei = 1;
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                        level_Huaiwei = 2;
                        break;
                    case 15:
                        level_Huaiwei = 3;
                        break;
                    default:
                        level_Huaiwei = -1;
                        break;
                }

            }
            return level_Huaiwei;

        }

        /// <summary>
        /// 中间类TranslatorResult的属性是有意义的，即是否翻译的信息。
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        private TranslatorResult parseCmd(string cmd_Proto, string cisco, string h3c)
        {
            // regex stays null when isMatch fails. It is used below only when level is non-empty,
            // and level can only be filled by reading a match through it.
            Regex regex = null;
            string changeStr = string.Empty;
            TranslatorResult result = new TranslatorResult();
            try
            {
                string level = string.Empty;
                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection groups = regex.Match(cmd_Proto).Groups;
                    level = groups[1].ToString();

                }
                if (!(level == null || level.Equals("")))
                {
                    // The template is filled with string.Format, so the level goes into {0}, not
                    // {1}. Any literal brace must be doubled, because an unbalanced brace throws
                    // FormatException, which is then logged and rethrown below.
                    string repStr = string.Format(h3c, level);
                    changeStr = regex.Replace(cmd_Proto, repStr);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = changeStr;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // Unlike the other rules here, the rethrown message is also prefixed with the
                // pattern.
                throw new Exception(cisco + "翻译失败：" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 基于Level映射的replace表达式，其宿主正则式的match()方法Group[1]即为Level值
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult CLIConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            // There is no try/catch here, so a failure in replace reaches the caller without being
            // logged by this class.
            return this.replace(cmd_Proto, cisco, h3c);
        }

        public TranslatorResult CLIConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            return this.replace(cmd_Proto, cisco, h3c);
        }

        /// regex:enable (\d+)$ Level一位五档:0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15
        public TranslatorResult CLIConfigRule3(string cmd_Proto, string cisco, string h3c)
        {
            //三档映射用正则，不方便。用类似退档思路替换。
            string changeStr = string.Empty;
            TranslatorResult result = new TranslatorResult();
            Regex regex = null;
            try
            {
                int level_Cisco = -1;
                int level_Huaiwei = -1;

                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    // Convert.ToInt32 throws OverflowException for a digit run too long for int.
                    // That exception is logged and rethrown, so such a piece fails instead of
                    // coming back unchanged.
                    level_Cisco = Convert.ToInt32(regex.Match(cmd_Proto).Groups[1].ToString());
                    level_Huaiwei = GetLevel(level_Cisco);
                }
                // Example: "enable 15" gives source level 15 and target level 3, while "enable 16"
                // maps to -1 and the piece comes back unchanged.
                if (level_Huaiwei > -1)
                {
                    // Template arguments: {0} is the target level, {1} is "shell" and {2} is
                    // "display". A template does not have to use all three.
                    string repStr = string.Format(h3c, level_Huaiwei, "shell", "display");
                    changeStr = regex.Replace(cmd_Proto, repStr);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = changeStr;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        /// regex:enable (\d+) secret(.*) 五档
        public TranslatorResult CLIConfigRule4(string cmd_Proto, string cisco, string h3c)
        {
            string changeStr = string.Empty;
            TranslatorResult result = new TranslatorResult();
            Regex regex = null;
            try
            {
                int level_Cisco = -1;
                int level_Huaiwei = -1;

                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    // With the documented pattern, the secret text after "secret" is part of the
                    // match but is not passed to the template, so the whole match, secret
                    // included, is replaced by what the template builds.
                    level_Cisco = Convert.ToInt32(regex.Match(cmd_Proto).Groups[1].ToString());
                    level_Huaiwei = GetLevel(level_Cisco);
                }
                if (level_Huaiwei > -1)
                {
                    // Same arguments as CLIConfigRule3, except that {2} is "display
                    // current-configuration".
                    string repStr = string.Format(h3c, level_Huaiwei, "shell", "display current-configuration");
                    changeStr = regex.Replace(cmd_Proto, repStr);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = changeStr;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        public TranslatorResult CLIConfigRule5(string cmd_Proto, string cisco, string h3c)
        {
            string changeStr = string.Empty;
            TranslatorResult result = new TranslatorResult();
            Regex regex = null;
            try
            {
                int level_Cisco = -1;
                int level_Huaiwei = -1;
                string pwd = string.Empty;

                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gps = regex.Match(cmd_Proto).Groups;
                    level_Cisco = Convert.ToInt32(gps[1].ToString());
                    level_Huaiwei = GetLevel(level_Cisco);
                    // An empty group 3 gives "simple " plus group 2 trimmed. Otherwise the
                    // argument is "cipher " plus the text between the first and second '-' of
                    // group 3, so "x-abc-y" gives "cipher abc". A non-empty group 3 with no '-'
                    // makes the index throw, and the exception is logged and rethrown.
                    pwd = gps[3].ToString().Equals("") ? "simple " + gps[2].ToString().Trim() : "cipher " + gps[3].ToString().Split('-')[1];
                }

                if (level_Huaiwei > -1)
                {
                    // {0} is the target level and {1} is the password argument. The password is
                    // built before the level check, but an unmapped level still returns the piece
                    // unchanged.
                    string repStr = string.Format(h3c, level_Huaiwei, pwd.Replace("$", "$$"));
                    changeStr = regex.Replace(cmd_Proto, repStr);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = changeStr;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }

        }

        public TranslatorResult CLIConfigRule6(string cmd_Proto, string cisco, string h3c)
        {
            //Level情况，0,4,5都是hashed密码，其他的是Clear
            string changeStr = string.Empty;
            TranslatorResult result = new TranslatorResult();
            Regex regex = null;
            try
            {
                int level_Cisco = -1;
                int level_Huaiwei = -1;
                string pwd = string.Empty;

                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    GroupCollection gps = regex.Match(cmd_Proto).Groups;
                    level_Cisco = Convert.ToInt32(gps[1].ToString());
                    level_Huaiwei = GetLevel(level_Cisco);
                    string level = gps[2].ToString();
                    string pwdcipher = gps[3].ToString();
                    if (pwdcipher.Equals(""))
                    {
                        // Without group 3, group 2 decides the argument. Exactly "0", "4" or "5"
                        // gives the literal "hash", and anything else gives "simple " plus group 2
                        // trimmed.
                        pwd = (level.Equals("0") || level.Equals("4") || level.Equals("5")) ? "hash" : "simple " + gps[2].ToString().Trim();
                    }
                    else
                    {
                        // As in CLIConfigRule5, the cipher text is the part between the first and
                        // second '-' of group 3.
                        pwd = "cipher " + gps[3].ToString().Split('-')[1];
                    }
                }

                if (level_Huaiwei > -1)
                {
                    string repStr = string.Format(h3c, level_Huaiwei, pwd.Replace("$", "$$"));
                    changeStr = regex.Replace(cmd_Proto, repStr);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = changeStr;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

        public TranslatorResult CLIConfigRule7(string cmd_Proto, string cisco, string h3c)
        {
            string changeStr = string.Empty;
            TranslatorResult result = new TranslatorResult();
            Regex regex = null;
            try
            {
                int level_Cisco = -1;
                int level_Huaiwei = -1;

                if (this.isMatch(cmd_Proto, cisco, out regex))
                {
                    level_Cisco = Convert.ToInt32(regex.Match(cmd_Proto).Groups[1].ToString());
                    level_Huaiwei = GetLevel(level_Cisco);
                }
                // Same flow as CLIConfigRule4: the target level goes in {0}, "shell" in {1} and
                // "display current-configuration" in {2}.
                if (level_Huaiwei > -1)
                {
                    string repStr = string.Format(h3c, level_Huaiwei, "shell", "display current-configuration");
                    changeStr = regex.Replace(cmd_Proto, repStr);
                    result.IsChange = true;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = changeStr;
                }
                else
                {
                    result.IsChange = false;
                    result.SourcePiece = cmd_Proto;
                    result.DestPiece = cmd_Proto;
                }
                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }

    }
}
