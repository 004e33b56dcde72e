namespace Evlelia.TroubleShooting.Model.DevSelectTree
{
    /// <summary>
    /// 类别，节点或者设备
    /// </summary>
    public enum DevSelectTreeType { Node, Device }
}
