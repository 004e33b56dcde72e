/*
 * Holds one differing region between two files as bindable properties: a line range in the current
 * file, a line range in the saved file, and a tag for the region. The setters are internal, so
 * only this assembly fills a region. Each setter goes through MVVM Light's Set, which stores the
 * value and raises PropertyChanged only when it differs from the old one.
 */
namespace Evlelia.CommonTools.Compare.Models
{
    using GalaSoft.MvvmLight;

    public class StDiffLine : ViewModelBase
    {
        private int _curStartLine;
        private int _curEndLine;
        /// <summary>
        /// Starts as an empty string, so readers get an empty tag rather than null until one is
        /// set.
        /// </summary>
        private string _diffTag = string.Empty;
        private int _savStartLine;
        private int _savEndLine;

        public int CurStartLine
        {
            get { return this._curStartLine; }
            internal set { this.Set("CurStartLine", ref this._curStartLine, value); }
        }

        public int CurEndLine
        {
            get { return this._curEndLine; }
            internal set { this.Set("CurEndLine", ref this._curEndLine, value); }
        }

        public string DiffTag
        {
            get { return this._diffTag; }
            internal set { this.Set("DiffTag", ref this._diffTag, value); }
        }

        public int SavStartLine
        {
            get { return this._savStartLine; }
            internal set { this.Set("SavStartLine", ref this._savStartLine, value); }
        }

        public int SavEndLine
        {
            get { return this._savEndLine; }
            internal set { this.Set("SavEndLine", ref this._savEndLine, value); }
        }
    }
}
