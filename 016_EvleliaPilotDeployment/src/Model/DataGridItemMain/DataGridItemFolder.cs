/*
 * Wraps one Node as a folder row in the same grid as the device rows. It copies the node's fields
 * into the base item and follows the node's PropertyChanged until Cleanup removes the handler.
 */
using System.ComponentModel;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using log4net;

namespace Evlelia.PilotDeployment.Model.DataGridItemMain
{
    public class DataGridItemFolder : DataGridItemBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DataGridItemFolder));

        public DataGridItemFolder()
        {
            this.ItemTypeRoot = NodeDeviceTypeRoot.NodeRoot;
        }

        /// <summary>
        /// The row type is always Folder, and the tooltip repeats the node name.
        /// </summary>
        public DataGridItemFolder(Node node)
            : this()
        {
            this.TargetNode = node;
            node.PropertyChanged += OnNodePropChanged;
            Lgr.DebugFormat("reg node prop change event for node: {0}", node.NodeName);
            this.ItemName = node.NodeName;
            this.ItemModifyTime = node.ModifyTime;
            this.ItemType = NodeDeviceType.Folder;
            this.ItemDesc = node.Desc();
            this.ItemTip = node.NodeName;
        }
        /// <summary>
        /// A "NodeName" change updates both the name and the tooltip; "NodeType" changes no mapped
        /// field, since the row type is fixed to Folder.
        /// </summary>
        void OnNodePropChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "NodeType":
                    break;
                case "NodeName":
                    this.ItemName = this.TargetNode.NodeName;
                    this.ItemTip = this.TargetNode.NodeName;
                    break;
                case "ModifyTime":
                    this.ItemModifyTime = this.TargetNode.ModifyTime;
                    break;
                default:
                    break;
            }

            // Recomputed after every notification because any node property may change the
            // description.
            this.ItemDesc = this.TargetNode.Desc();
        }


        public Node TargetNode { get; private set; }

        /// <summary>
        /// Unsubscribes so the node no longer references this row; rows made without a node skip
        /// this.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            if (null != this.TargetNode)
            {
                this.TargetNode.PropertyChanged -= OnNodePropChanged;
                Lgr.DebugFormat("un-reg node prop change event for node: {0}", TargetNode.NodeName);
            }
        }
    }
}
