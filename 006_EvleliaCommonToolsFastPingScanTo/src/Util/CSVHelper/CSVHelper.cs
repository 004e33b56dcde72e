/*
 * Saves a DataGrid as CSV: the column headers, then for each item the value of each column's
 * bound property. The file is UTF-8 with a byte order mark so that Excel reads the Chinese
 * headers; a field holding a comma, quote or line break is quoted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

namespace Evlelia.CommonTools.FastPingScanTool.Util.CSVHelper
{
    public static class CSVHelper
    {
        public static void ExportCsvGrid(DataGrid dataGrid, string fileName)
        {
            var header = dataGrid.Columns.Select(c => Convert.ToString(c.Header)).ToList();
            var rows = new List<IList<string>>();
            foreach (object item in dataGrid.Items)
            {
                rows.Add(dataGrid.Columns.Select(c => CellText(c, item)).ToList());
            }
            ExportCsv(fileName, header, rows);
        }

        private static string CellText(DataGridColumn column, object item)
        {
            var binding = (column as DataGridBoundColumn)?.Binding as Binding;
            var property = binding == null || item == null ? null : item.GetType().GetProperty(binding.Path.Path);
            return property == null ? "" : Convert.ToString(property.GetValue(item, null));
        }

        public static void ExportCsv(string fileName, IEnumerable<string> header, IEnumerable<IList<string>> rows)
        {
            using (var writer = new StreamWriter(fileName, false, new UTF8Encoding(true)))
            {
                writer.WriteLine(string.Join(",", header.Select(Escape)));
                foreach (var row in rows)
                {
                    writer.WriteLine(string.Join(",", row.Select(Escape)));
                }
            }
        }

        private static string Escape(string field)
        {
            field = field ?? "";
            if (field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return field;
            }
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
