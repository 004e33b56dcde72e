using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.preContidion
{
    /// <summary>
    /// 信息工具表
    /// </summary>
    public class TableInfo
    {
        /// <summary>
        /// 表名
        /// tableInfo[0]
        /// </summary>
        public string tableName { get; set; }
        /// <summary>
        /// 表id
        /// tableInfo[1]
        /// </summary>
        public string tableType { get; set; }
        /// <summary>
        /// 表头
        /// </summary>
        public List<string> tableHead { get; set; }
        /// <summary>
        /// qrcontent/text
        /// </summary>
        public List<List<string>> tableData { get; set; }
    }
}
