/*
 * Tool categories; Custom, AddTool and UCTRTools implicitly take the values 2, 3 and 4.
 */
namespace Evlelia.CommonTools.Model
{
    public enum ToolType
    {
        BuiltIn = 0,
        BuiltInThird = 1,
        Custom,
        AddTool ,
        UCTRTools,
    }
}
