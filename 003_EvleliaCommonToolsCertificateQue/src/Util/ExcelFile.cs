/*
 * Excel files of the tool through EPPlus (the Windows-only Office/ACE OLEDB providers are not
 * used): Write stores each DataTable as one sheet named after the table (header row of the column
 * names, then the rows); Read loads one sheet back into a DataTable (first row = column names).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using OfficeOpenXml;

namespace Evlelia.CommonTools.CertificateQuery.Util
{
    public static class ExcelFile
    {
        public static void Write(string fileName, List<DataTable> dataTableList)
        {
            using (ExcelPackage package = new ExcelPackage())
            {
                foreach (DataTable table in dataTableList)
                {
                    ExcelWorksheet sheet = package.Workbook.Worksheets.Add(string.IsNullOrEmpty(table.TableName) ? "Sheet" + (package.Workbook.Worksheets.Count + 1) : table.TableName);
                    sheet.Cells["A1"].LoadFromDataTable(table, true);
                }
                package.SaveAs(new FileInfo(fileName));
            }
        }

        public static DataTable Read(string fileName, string sheetName)
        {
            using (ExcelPackage package = new ExcelPackage(new FileInfo(fileName)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets[sheetName];
                if (sheet == null)
                {
                    throw new ArgumentException("工作表不存在：" + sheetName);
                }
                DataTable table = new DataTable(sheetName);
                if (sheet.Dimension == null)
                {
                    return table;
                }
                int lastCol = sheet.Dimension.End.Column;
                for (int col = 1; col <= lastCol; col++)
                {
                    table.Columns.Add(sheet.Cells[1, col].Text);
                }
                for (int row = 2; row <= sheet.Dimension.End.Row; row++)
                {
                    DataRow dr = table.NewRow();
                    for (int col = 1; col <= lastCol; col++)
                    {
                        dr[col - 1] = sheet.Cells[row, col].Text;
                    }
                    table.Rows.Add(dr);
                }
                return table;
            }
        }
    }
}
