namespace Evlelia.TroubleShooting.Model.GatherScript
{
    /// <summary>
    /// script类型
    /// </summary>
    public enum ScriptType { Frozen, Custom }
}
