/*
 * Supplies parent and child lookups for a tree control over the gather-script node hierarchy. The
 * constructor fetches the level-one node collection once from the registered node service.
 * GetChildren then answers by the runtime type of the parent: custom, frozen and custom-root nodes
 * return their read-only children, and scripts are leaves. Any other object, including the null
 * the tree passes for its root, gets the level-one nodes.
 */
using System.Collections;
using System.Collections.ObjectModel;
using Evlelia.Common.Utils.ListTree;
using Evlelia.TroubleShooting.Model.GatherScript;
using Evlelia.TroubleShooting.Model.GatherScriptNode;
using Evlelia.TroubleShooting.Service.Interface;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.TroubleShooting.Model
{
    public class ScriptNodeProvider:ITreeModel
    {
        readonly ReadOnlyObservableCollection<GatherScriptNodeBase>  _levelOneNodes;
        public ScriptNodeProvider()
        {
            // TroubleShootingVmLocator.RegisterVmAndServices must have run first, so that the
            // locator points at SimpleIoc and can resolve this interface.
            var gatherScriptNodeService = ServiceLocator.Current.GetInstance<IGatherScriptNodeService>();
            _levelOneNodes = gatherScriptNodeService.LevelOneNodes;
        }

        public TreeNode RootNode { get; set; }

    public ReadOnlyObservableCollection<GatherScriptNodeBase> LevelOneNodes { get { return _levelOneNodes; } }

        public IEnumerable GetChildren( object parent )
        {
            // Type checks run in a fixed order, and the first match wins.
            var nodeCustom = parent as GatherScriptNodeCustom;
            if(nodeCustom != null)
            {
                return nodeCustom.ChildrenReadonly;
            }
            if (parent as GatherScriptNodeFrozen != null)
            {
                GatherScriptNodeFrozen node = parent as GatherScriptNodeFrozen;
                return node.ChildrenReadonly;
            }

            if (parent as GatherScriptNodeCustomRoot != null)
            {
                return ((GatherScriptNodeCustomRoot)parent).ChildrenReadonly;
            }

            if (parent as GatherScriptBase != null)
            {
                // A script has no children, so null tells the tree that it is a leaf.
                return null;
            }
            // A null parent and any unmatched type both fall through to here, so the tree's root
            // query yields the top-level nodes.
            return _levelOneNodes;
        }
        public bool HasChildren( object parent )
        {
            // The tree asks about its invisible root with null, and that root always has the
            // level-one nodes under it.
            if (parent == null) { return true; }

            //get specified parent
            var specifiedParent = parent as GatherScriptNodeBase;
            // A node with an empty child collection reports no children, so the tree shows no
            // expander for it.
            if (specifiedParent != null) return specifiedParent.ChildrenReadonly.Count == 0 ? false : true;

            return false;
        }
    }
}
