/*
 * Tells apart the two kinds of tree entries: Node and Device.
 */
namespace Evlelia.Maintenance.Model.DevSelectTree {
    public enum DevSelectTreeType {
        Node, Device
    }
}
