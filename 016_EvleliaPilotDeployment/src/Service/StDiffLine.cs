/*
 * Bindable record of one difference between two line ranges, a current one and a saved one,
 * labelled by DiffTag. Values are set internally through ViewModelBase.Set, so views refresh on
 * each change.
 */
using GalaSoft.MvvmLight;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Service.Interface;
using System.ComponentModel.Composition;

namespace Evlelia.PilotDeployment.Service
{
    public class StDiffLine : ViewModelBase
    {
        #region Field
        private static IPilotDeploymentBusinessService _businessService;

        /// <summary>
        /// Line numbers default to 0 and the tag to an empty string until set, and nothing here
        /// ties a start to its end.
        /// </summary>
        private int _curStartLine;
        private int _curEndLine;
        private string _diffTag = string.Empty;
        private int _savStartLine;
        private int _savEndLine;
        #endregion
        public int CurStartLine { get { return _curStartLine; } internal set { Set("CurStartLine", ref _curStartLine, value); } }
        public int CurEndLine { get { return _curEndLine; } internal set { Set("CurEndLine", ref _curEndLine, value); } }
        /// <summary>
        /// The tag is stored as given, and nothing here restricts its values.
        /// </summary>
        public string DiffTag { get { return _diffTag; } internal set { Set("DiffTag", ref _diffTag, value); } }
        public int SavStartLine { get { return _savStartLine; } internal set { Set("SavStartLine", ref _savStartLine, value); } }
        public int SavEndLine { get { return _savEndLine; } internal set { Set("SavEndLine", ref _savEndLine, value); } }
    }
}
