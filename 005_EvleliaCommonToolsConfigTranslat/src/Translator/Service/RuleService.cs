/*
 * Runs a list of regex translation rules against one configuration line and stops at the first
 * rule that changes it. Each RuleInfo names a method and carries a source pattern and a target
 * template. ExecuteRules invokes the named method on this instance by reflection, so rule methods
 * live in subclasses such as BusinessConfig and take (line, pattern, template), returning a
 * TranslatorResult.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Service
{
    public class RuleService
    {
        private static readonly ILog Lgr = log4net.LogManager.GetLogger(typeof(RuleService));

        /// <summary>
        /// This list must be set before ExecuteRules runs; a null list throws, and that surfaces as
        /// the generic failure below.
        /// </summary>
        private List<RuleInfo> infos;

        public List<RuleInfo> Infos
        {
            set { infos = value; }
            get { return infos; }
        }

        public TranslatorResult ExecuteRules(string cmd)
        {
            try
            {
                ReflectService reflectService = new ReflectService();
                TranslatorResult result = null;
                foreach (RuleInfo rule in Infos)
                {
                    result = (TranslatorResult)reflectService.ExecuteMethod<RuleService>(this, rule.Method, new object[] { cmd, rule.Cisco, rule.H3c });
                    // The first rule that changes the line wins, so the order of Infos decides
                    // which translation applies when several patterns match.
                    if (result.IsChange) break;
                }
                // If no rule matches, this is the last rule's unchanged result; for an empty list
                // it is null.
                return result;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                throw new Exception("翻译失败！");
            }
        }

        public bool isMatch(string cmd_Proto, string regex, out Regex r)
        {
            bool flag = false;
            // A new Regex is built on every call; matching ignores case and lets ^ and $ anchor at
            // each line.
            r = new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            if (r.IsMatch(cmd_Proto))
            {
                flag = true;
            }
            return flag;
        }

        public TranslatorResult replace(string cmd_Proto, string cisco, string h3c)
        {
            TranslatorResult retResult = new TranslatorResult();
            Regex r = null;
            try
            {
                if (isMatch(cmd_Proto, cisco, out r))
                {
                    retResult.IsChange = true;
                    retResult.SourcePiece = cmd_Proto;
                    // Every match is replaced, and the template may use $1-style references to
                    // captured groups.
                    retResult.DestPiece = r.Replace(cmd_Proto, h3c);
                }
                else
                {
                    retResult.IsChange = false;
                    retResult.SourcePiece = cmd_Proto;
                    retResult.DestPiece = cmd_Proto;
                }
            }
            catch (Exception e)
            {
                Lgr.Error(cisco + "翻译失败：" + e.ToString());
                throw new Exception(cisco + "翻译失败！");
            }
            return retResult;
        }
    }
}
