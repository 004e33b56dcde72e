/*
 * Declares a lookup from a tool name to its tool ID string.
 */
namespace Evlelia.CommonTools.Service.Interface
{
    public interface IToolRecordService
    {
        string GetToolID(string toolName);
    }
}
