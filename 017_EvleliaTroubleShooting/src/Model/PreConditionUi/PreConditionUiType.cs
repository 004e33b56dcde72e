namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// 性能数据界面控件类型
    /// </summary>
    public enum PreConditionUiType { RadioButton, CheckBox, ComboBox, TextBox, Table, EditTable }
}
