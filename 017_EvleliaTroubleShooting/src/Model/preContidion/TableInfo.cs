/*
 * A table's success flag, name, type text, header row and data rows; its lists start null.
 */
using System.Collections.Generic;

namespace Evlelia.TroubleShooting.Model.preContidion
{
    public class TableInfo
    {

        public bool isSuccess { get; set; }

        public string tableName { get;set; }

        public string tableType {get;set; }

        public List<CellInfo> tableHead { get; set; }

        public List<List<CellInfo>> tableData { get; set; }

    }
}
