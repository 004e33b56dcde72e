/*
 * Tells area nodes from device entries in the picker tree.
 */
namespace Evlelia.PilotDeployment.Model.DevSelectTree
{
    public enum DevSelectTreeType
    {
        Node,
        Device,
    }
}
