/*
 * Holds one translation rule as three strings: a source pattern, a target template and the name of
 * the method that performs the conversion. They line up with the cisco and h3c arguments every
 * rule method takes and with the name ExecuteMethod looks up. The properties do no validation, so
 * null or empty values pass through unchanged.
 */
using log4net;
using System;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils
{
    /// <summary>
    /// 配置翻译规则表：Cisco待翻译命令-H3C替换内容-执行方法名
    /// </summary>
    public class RuleInfo
    {
        /// <summary>
        /// CISCO转换前的关键字
        /// </summary>
        private String cisco;

        /// <summary>
        /// 转换后与cisco的关键字对应的H3C的内容
        /// </summary>
        private String h3c;

        /// <summary>
        /// 调用Transator中执行转换的方法
        /// </summary>
        private String method;
        /// <summary>
        /// CISCO转换前的关键字
        /// </summary>
        public string Cisco
        {
            get { return cisco; }
            set { cisco = value; }
        }

        /// <summary>
        /// 转换后与cisco的关键字对应的H3C的内容
        /// </summary>
        public string H3c
        {
            get { return h3c; }
            set { h3c = value; }
        }

        /// <summary>
        /// 调用Transator中执行转换的方法
        /// </summary>
        public string Method
        {
            get { return method; }
            set { method = value; }
        }
    }
}
