/*
 * Base node of the device picker tree, holding its kind, its label and a visibility flag that the
 * text filter switches.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.PilotDeployment.Model.DevSelectTree
{
    public class DevSelectTreeBase : ObservableObject
    {
        public DevSelectTreeType ItemType { get; protected set; }
        public string ItemName { get; protected set; }
        private bool _shallVisible = true;
        /// <summary>
        /// True by default, so every node shows until a filter runs; only this assembly can change
        /// it.
        /// </summary>
        public bool ShallVisible
        {
            get { return _shallVisible; }
            internal set { base.Set(() => this.ShallVisible, ref _shallVisible, value); }
        }
    }
}
