/*
 * Is a user-defined script that remembers the node it was created under and carries one
 * ScriptDetail. Its binding flag drives the other state. Flipping it rewrites ScriptDesc, clears
 * BoundScriptDir when unbinding, and then notifies ShallWarning, which simply mirrors the flag.
 * The flag starts false without touching the description, so the constructor's desc stays until
 * the first actual change.
 */
using Evlelia.TroubleShooting.Model.GatherScriptNode;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.GatherScript
{
    public class GatherScriptCustom : GatherScriptBase
    {
        public GatherScriptCustom(string name, string dir, string desc,GatherScriptNodeBase parent)
            : base(name, dir, desc)
        {
            ScriptDesc = desc;
            ScriptType = ScriptType.Custom;
            ParentNode = parent;
        }

        /// <summary>
        /// Set only by the constructor here. It is not updated by the node's AddScript.
        /// </summary>
        public GatherScriptNodeBase ParentNode { get; protected set; }

        /// <summary>
        /// Starts as an empty ScriptDetail, so readers get a non-null object unless an internal
        /// caller replaces it.
        /// </summary>
        private ScriptDetail _customScriptDetail = new ScriptDetail();
        public ScriptDetail CustomScriptDetail
        {
            get
            {
                return _customScriptDetail;
            }
            internal set
            {
                Set(() => CustomScriptDetail, ref _customScriptDetail, value);
            }
        }
        private bool _isBoundToAnalyzeScript;

        public bool IsBoundToAnalyzeScript
        {
            get
            {
                return _isBoundToAnalyzeScript;
            }
            set
            {
                // Assigning the current value does nothing, so the description and binding path
                // are rewritten only on a real change.
                if (_isBoundToAnalyzeScript != value)
                {
                    _isBoundToAnalyzeScript = value;
                    RaisePropertyChanged(() => IsBoundToAnalyzeScript);
                    // Unbinding clears BoundScriptDir before rewriting the description. Binding
                    // leaves BoundScriptDir as it is, so callers set the path separately.
                    if (!_isBoundToAnalyzeScript)
                    {
                        //清除绑定信息
                        BoundScriptDir = string.Empty;
                        ScriptDesc = "未绑定分析脚本";
                    }
                    else
                    {
                        ScriptDesc = "已绑定分析脚本";
                    }
                    // ShallWarning has no backing field of its own, so it must be raised here by
                    // hand after every change of the flag.
                    RaisePropertyChanged(() => ShallWarning);
                }
            }
        }

        public bool ShallWarning
        {
            get { return _isBoundToAnalyzeScript; }
        }
    }
}
