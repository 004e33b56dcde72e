/*
 * Translates single interface-address and management-protocol command lines, using the caller's
 * source pattern (cisco) to match each line and the h3c template to produce the output. Some
 * methods hand the three strings straight to the inherited replace. The others build a Regex, read
 * numbered capture groups, substitute them for {1}/{2} markers in the template, and let
 * Regex.Replace rewrite each match in the line. An empty capture gives a result flagged false that
 * carries the unchanged line twice, and any exception is logged with the pattern and rethrown as a
 * plain Exception. Nothing is kept between calls except the shared static logger.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using System;
using log4net;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SwitchConfig
{
    /// <summary>
    /// Every public method takes the same three strings in the same order (the line, the source
    /// pattern, the target template) and returns a TranslatorResult, so all rules can be invoked
    /// through one signature.
    /// </summary>
    class IP_SwitchConfig : RuleService
    {
        /// <summary>
        /// One static log4net logger per class, named after the type, so failures from these rules
        /// are written under this class's name.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(IP_SwitchConfig));

        #region 翻译引擎 Cisco4000-To--H3c5500
        /// <summary>
        /// 传送协议 管理类---管理端口 59telnet --> 传送协议
        /// </summary>
        /// <param name="cmd_Proto">一行命令行</param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate59(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // Delegates the whole match-and-fill to the inherited replace; this method only
                // adds the logging wrapper around it.
                return replace(cmd_Proto, cisco, h3c);
            }
            catch (Exception ex)
            {
                // The log entry starts with the source pattern, not the input line, so it
                // identifies which rule failed rather than which command.
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                // The rethrown exception is a new System.Exception whose message is the original's
                // full text including its stack trace; the original type and InnerException are
                // not kept, so callers can only catch Exception.
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// 数据接口状态   ip接口 接口状态
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate60(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                // The pattern is compiled on every call; an invalid pattern throws
                // ArgumentException here and ends in the catch block.
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);
                // If the pattern does not match, every group's value is the empty string, so the
                // empty test below also covers no match; a group that matched zero characters
                // fails the same way.
                string Ethnum = ma.Groups[1].ToString();//接口名称
                string IPMask = ma.Groups[2].ToString();
                if (Ethnum == "" || IPMask == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", Ethnum);
                h3c = h3c.Replace("{2}", IPMask);
                // Regex.Replace rewrites every match in the line and keeps any text outside the
                // matches; since the filled template is a replacement pattern, a $ in it or in a
                // captured value is read as a substitution token.
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// 数据接口状态   ip接口  IP地址
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate61(string cmd_Proto, string cisco, string h3c)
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
        /// <summary>
        ///  管理协议    NET-管理客户端IP地址  62telnet 时长     
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate62(string cmd_Proto, string cisco, string h3c)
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
        /// <summary>
        ///  管理协议    授权范围  63SSH
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate63(string cmd_Proto, string cisco, string h3c)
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
        /// <summary>
        ///  协议  64HTTP
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate64(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);

                // Only group 1 is required; a non-matching line gives an empty value and a false
                // result without any replacement.
                string hostNum = ma.Groups[1].ToString();
                if (hostNum == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", hostNum);
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///  协议     65端口
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate65(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);

                string hostNum = ma.Groups[1].ToString();//端口
                if (hostNum == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Same single-capture flow as SwitchTranslate64: group 1 fills every {1} in the
                // template, because string.Replace substitutes all occurrences.
                h3c = h3c.Replace("{1}", hostNum);
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        ///  协议     66端口
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate66(string cmd_Proto, string cisco, string h3c)
        {
            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);

                string hostNum = ma.Groups[1].ToString();//端口
                if (hostNum == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                // Same steps as SwitchTranslate65, so the behaviour depends entirely on the
                // pattern and template the caller passes.
                h3c = h3c.Replace("{1}", hostNum);
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// 管理协议  67协议类型
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate67(string cmd_Proto, string cisco, string h3c)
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
        /// <summary>
        /// 授权范围  68SSH
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult SwitchTranslate68(string cmd_Proto, string cisco, string h3c)
        {

            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);

                // Group 1 is substituted as captured; no check limits it to particular version
                // values, so whatever the pattern captures is copied into the template.
                string hostNum = ma.Groups[1].ToString();//SSH版本,v1/v2/v1orv2
                if (hostNum == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{1}", hostNum);
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Same as SwitchTranslate68 except that the template marker filled is {0} rather than {1};
        /// a template written with {1} passes through with that marker left in place.
        /// </summary>
        public TranslatorResult SwitchTranslate681(string cmd_Proto, string cisco, string h3c)
        {

            try
            {
                Regex rg = new Regex(cisco);
                Match ma = rg.Match(cmd_Proto);

                string hostNum = ma.Groups[1].ToString();//SSH版本,v1/v2/v1orv2
                if (hostNum == "")
                {
                    return new TranslatorResult(false, cmd_Proto, cmd_Proto);
                }

                h3c = h3c.Replace("{0}", hostNum);
                string strResult = rg.Replace(cmd_Proto, h3c);
                return new TranslatorResult(true, cmd_Proto, strResult);
            }
            catch (Exception ex)
            {
                Lgr.Error(cisco + "翻译失败：" + ex.ToString());
                throw new Exception(ex.ToString());
            }
        }
        #endregion
    }
}
