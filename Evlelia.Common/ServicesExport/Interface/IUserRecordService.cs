/*
 * Usage statistics: one record per module/tool/script/chart use, into the tables module_data,
 * tool_data, script_data, chart_data, ...
 */
namespace Evlelia.Common.ServicesExport.Interface
{
    public interface IUserRecordService
    {
        /// <summary>Records one use: table, account, account type, item id, value, program version.</summary>
        void RecordUserData(string tableName, string accountName, string accountType, string id, string value, string version);

        /// <summary>ID of a module by its display name; empty when the name is unknown.</summary>
        string GetModuleID(string moduleName);
    }
}
