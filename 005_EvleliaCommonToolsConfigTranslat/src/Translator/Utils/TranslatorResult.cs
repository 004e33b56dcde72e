/*
 * Carries one rule's outcome: whether the line was translated, the source text and the target
 * text. Rules that leave a line untouched usually put the source into both pieces.
 */
using log4net;
using System;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils
{
    public class TranslatorResult
    {
        /// <summary>
        /// Leaves IsChange false and both pieces null, so a caller reading DestPiece from such a
        /// result gets null rather than the source line.
        /// </summary>
        public TranslatorResult( )
        {
            
        }

        /// <summary>
        /// The parameter names shadow the properties, so the this. prefix is needed for the
        /// assignments to reach them.
        /// </summary>
        public TranslatorResult(bool IsChange,String SourcePiece,String DestPiece)
        {
            this.IsChange = IsChange;
            this.SourcePiece = SourcePiece;
            this.DestPiece = DestPiece;
        }
        /// <summary>
        /// 标识是否已经被翻译了
        /// </summary>
        private bool isChange;

        /// <summary>
        /// 标识未被翻译的配置项
        /// </summary>
        private string sourcePiece;

        /// <summary>
        /// 已被翻译的配置项
        /// </summary>
        private string destPiece;

        /// <summary>
        /// 标识是否已经被翻译了
        /// </summary>
        public bool IsChange
        {
            get { return isChange; }
            set { isChange = value; }
        }

        /// <summary>
        /// 标识未被翻译的配置项
        /// </summary>
        public string SourcePiece
        {
            get { return sourcePiece; }
            set { sourcePiece = value; }
        }

        /// <summary>
        /// 已被翻译的配置项
        /// </summary>
        public string DestPiece
        {
            get { return destPiece; }
            set { destPiece = value; }
        }
    }
}
