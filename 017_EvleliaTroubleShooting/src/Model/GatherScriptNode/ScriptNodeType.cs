namespace Evlelia.TroubleShooting.Model.GatherScriptNode
{
    /// <summary>
    /// 采集脚本节点类型
    /// </summary>
    public enum ScriptNodeType { Frozen, Custom, CustomRoot, Root }
}
