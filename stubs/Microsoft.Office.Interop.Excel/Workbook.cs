// Stand-in for the Excel Office interop (COM, not here): Application, Workbooks, _Workbook, Sheets,
// Charts, _Worksheet, Range, Font, Interior, Borders -- the members 015's rail-traffic report calls --
// over an EPPlus 4.5 package. Values, bold, alignment, fills, borders and AutoFit go straight into the
// package; charts are laid out when the workbook is saved (Chart.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application() { Workbooks = new Workbooks(); }

        /// <summary>
        /// Visible is only stored here and nothing is shown, unlike Excel, where setting it to true
        /// makes the application window appear.
        /// </summary>
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; }

        /// <summary>Closes the workbooks still open, without saving.</summary>
        public void Quit()
        {
            foreach (_Workbook workbook in Workbooks.Open.ToArray())
                workbook.Close(false, Missing.Value, Missing.Value);
        }
    }

    public class Workbooks
    {
        internal readonly List<_Workbook> Open = new List<_Workbook>();

        /// <summary>A new workbook with one empty sheet, "Sheet1".</summary>
        public _Workbook Add(object Template)
        {
            // Template is ignored, so every workbook starts from one empty sheet; in Excel,
            // Template can name a file or sheet type to base the new workbook on.
            var workbook = new _Workbook(this);
            Open.Add(workbook);
            return workbook;
        }
    }

    public class _Workbook
    {
        private readonly Workbooks owner;
        internal readonly ExcelPackage Package = new ExcelPackage();
        internal readonly List<_Chart> ChartList = new List<_Chart>();
        private int sheetCount;

        internal _Workbook(Workbooks owner)
        {
            this.owner = owner;
            Sheets = new Sheets(this);
            Charts = new Charts(this);
            ActiveSheet = NewSheet();
        }

        public Sheets Sheets { get; }
        public Charts Charts { get; }
        public _Worksheet ActiveSheet { get; internal set; }
        public _Chart ActiveChart { get; internal set; }
        public bool Saved { get; set; }

        /// <summary>Adds "SheetN" before the active sheet, as Excel does, and makes it active.</summary>
        internal _Worksheet NewSheet()
        {
            string name;
            do name = "Sheet" + (++sheetCount); while (Package.Workbook.Worksheets[name] != null);
            ExcelWorksheet sheet = Package.Workbook.Worksheets.Add(name);
            if (ActiveSheet != null)
                Package.Workbook.Worksheets.MoveBefore(sheet.Name, ActiveSheet.Sheet.Name);
            ActiveSheet = new _Worksheet(this, sheet);
            return ActiveSheet;
        }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local)
        {
            foreach (_Chart chart in ChartList)
                chart.Draw();
            ChartList.Clear();
            // FileFormat, the passwords and the other options are ignored, and the package is
            // always written as an Open XML workbook, whereas Excel saves in the requested format
            // and applies the passwords.
            Package.SaveAs(new FileInfo((string)Filename));
            Saved = true;
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            // SaveChanges and Filename are ignored and unsaved changes are always dropped, unlike
            // Excel, which saves the workbook first when SaveChanges is true.
            Package.Dispose();
            owner.Open.Remove(this);
        }
    }

    public class Sheets
    {
        private readonly _Workbook workbook;
        internal Sheets(_Workbook workbook) { this.workbook = workbook; }

        /// <summary>Adds Count worksheets before the active one; the last added is active and returned.</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            // Before, After and Type are ignored, so new worksheets always go before the active
            // sheet; Excel places them next to the given sheet and can add other sheet types.
            int count = Count is int ? (int)Count : 1;
            _Worksheet sheet = null;
            for (int i = 0; i < count; i++)
                sheet = workbook.NewSheet();
            return sheet;
        }
    }

    public class _Worksheet
    {
        internal readonly _Workbook Workbook;
        internal readonly ExcelWorksheet Sheet;

        internal _Worksheet(_Workbook workbook, ExcelWorksheet sheet)
        {
            Workbook = workbook;
            Sheet = sheet;
            Cells = new Range(this, 1, 1, ExcelPackage.MaxRows, ExcelPackage.MaxColumns);
        }

        public string Name { get { return Sheet.Name; } set { Sheet.Name = value; } }
        public Range Cells { get; }

        /// <summary>The range from Cell1 to Cell2 (A1 addresses or Ranges); Cell1 may be "A1:B2".</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            Range first = Cell1 as Range ?? Parse((string)Cell1);
            Range last = Cell2 == null || Cell2 == Missing.Value ? first : Cell2 as Range ?? Parse((string)Cell2);
            return new Range(this, Math.Min(first.Row1, last.Row1), Math.Min(first.Col1, last.Col1), Math.Max(first.Row2, last.Row2), Math.Max(first.Col2, last.Col2));
        }

        private Range Parse(string address)
        {
            var a = new ExcelAddressBase(address.Replace("$", ""));
            return new Range(this, a.Start.Row, a.Start.Column, a.End.Row, a.End.Column);
        }
    }

    public class Range
    {
        internal readonly _Worksheet Worksheet;
        internal readonly int Row1, Col1, Row2, Col2;

        internal Range(_Worksheet worksheet, int row1, int col1, int row2, int col2)
        {
            Worksheet = worksheet;
            Row1 = row1; Col1 = col1; Row2 = row2; Col2 = col2;
        }

        internal ExcelRange Cells { get { return Worksheet.Sheet.Cells[Row1, Col1, Row2, Col2]; } }
        internal string Address { get { return Cells.FullAddressAbsolute; } }

        /// <summary>Cells[row, column]: reading gives that cell's Range (dynamic, as in the interop), assigning sets its value.</summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get { return Cell(RowIndex, ColumnIndex); }
            set { Cell(RowIndex, ColumnIndex).Value2 = value; }
        }

        private Range Cell(object row, object column)
        {
            // Both indexes must convert to integers here; Excel also accepts a column letter such
            // as "B" as ColumnIndex, which Convert.ToInt32 rejects with an exception.
            int r = Row1 + Convert.ToInt32(row) - 1, c = Col1 + Convert.ToInt32(column) - 1;
            return new Range(Worksheet, r, c, r, c);
        }

        /// <summary>The range of the given size from the same top-left cell; Missing keeps that dimension.</summary>
        public Range get_Resize(object RowSize, object ColumnSize)
        {
            int rows = RowSize == null || RowSize == Missing.Value ? Row2 - Row1 + 1 : Convert.ToInt32(RowSize);
            int columns = ColumnSize == null || ColumnSize == Missing.Value ? Col2 - Col1 + 1 : Convert.ToInt32(ColumnSize);
            return new Range(Worksheet, Row1, Col1, Row1 + rows - 1, Col1 + columns - 1);
        }

        /// <summary>
        /// One value for every cell, or a two-dimensional array laid from the top-left cell. Text that
        /// reads as a number is stored as a number, as Excel does with typed-in values.
        /// </summary>
        public object Value2
        {
            get
            {
                // The array returned for several cells is zero-based in this stub, while Excel's
                // Value2 gives an array whose bounds start at 1.
                var values = new object[Row2 - Row1 + 1, Col2 - Col1 + 1];
                for (int r = Row1; r <= Row2; r++)
                    for (int c = Col1; c <= Col2; c++)
                        values[r - Row1, c - Col1] = Worksheet.Sheet.Cells[r, c].Value;
                return values.Length == 1 ? values[0, 0] : values;
            }
            set
            {
                var array = value as Array;
                for (int r = Row1; r <= Row2; r++)
                    for (int c = Col1; c <= Col2; c++)
                    {
                        object v = value;
                        if (array != null && array.Rank == 2)
                        {
                            int i = array.GetLowerBound(0) + r - Row1, j = array.GetLowerBound(1) + c - Col1;
                            v = i <= array.GetUpperBound(0) && j <= array.GetUpperBound(1) ? array.GetValue(i, j) : null;
                        }
                        Worksheet.Sheet.Cells[r, c].Value = Typed(v);
                    }
            }
        }

        /// <summary>As Value2 (no dates or currency are written here).</summary>
        public object Value
        {
            get { return Value2; }
            set { Value2 = value; }
        }

        private static object Typed(object value)
        {
            double number;
            var text = value as string;
            if (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                return number;
            return value;
        }

        public object VerticalAlignment
        {
            get { return (XlVAlign)(Cells.Style.VerticalAlignment == ExcelVerticalAlignment.Center ? -4108 : Cells.Style.VerticalAlignment == ExcelVerticalAlignment.Top ? -4160 : -4107); }
            set
            {
                var align = (XlVAlign)Convert.ToInt32(value);
                Cells.Style.VerticalAlignment = align == XlVAlign.xlVAlignCenter ? ExcelVerticalAlignment.Center
                    : align == XlVAlign.xlVAlignTop ? ExcelVerticalAlignment.Top : ExcelVerticalAlignment.Bottom;
            }
        }

        public Font Font { get { return new Font(this); } }
        public Interior Interior { get { return new Interior(this); } }
        public Borders Borders { get { return new Borders(this); } }

        /// <summary>The whole columns of this range.</summary>
        public Range EntireColumn { get { return new Range(Worksheet, 1, Col1, ExcelPackage.MaxRows, Col2); } }

        /// <summary>Fits the width of the range's columns to their contents (needs libgdiplus under Mono).</summary>
        public object AutoFit()
        {
            // Only column widths are fitted, whatever the range; Excel raises an error unless the
            // range is whole rows or whole columns, and fits row heights for rows.
            for (int c = Col1; c <= Col2; c++)
                Worksheet.Sheet.Column(c).AutoFit();
            return true;
        }
    }

    public class Font
    {
        private readonly Range range;
        internal Font(Range range) { this.range = range; }

        public object Bold
        {
            get { return range.Cells.Style.Font.Bold; }
            set { range.Cells.Style.Font.Bold = Convert.ToBoolean(value); }
        }
    }

    public class Interior
    {
        // Excel's default 56-colour palette; ColorIndex n is entry n - 1.
        private static readonly int[] Palette =
        {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF, 0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080,
            0xC0C0C0, 0x808080, 0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF, 0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF,
            0x800080, 0x800000, 0x008080, 0x0000FF, 0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99, 0x3366FF, 0x33CCCC,
            0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696, 0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333
        };

        private readonly Range range;
        internal Interior(Range range) { this.range = range; }

        internal static Color ColorOf(int index) { return Color.FromArgb(255, Color.FromArgb(Palette[index - 1])); }

        public object ColorIndex
        {
            get
            {
                string rgb = range.Cells.Style.Fill.BackgroundColor.Rgb;
                return string.IsNullOrEmpty(rgb) ? -4142 : Array.IndexOf(Palette, Convert.ToInt32(rgb, 16) & 0xFFFFFF) + 1;
            }
            set
            {
                range.Cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                range.Cells.Style.Fill.BackgroundColor.SetColor(ColorOf(Convert.ToInt32(value)));
            }
        }
    }

    public class Borders
    {
        private readonly Range range;
        internal Borders(Range range) { this.range = range; }

        /// <summary>Setting a weight draws that border around every cell of the range.</summary>
        public object Weight
        {
            get { return range.Cells.Style.Border.Top.Style == ExcelBorderStyle.Thin ? XlBorderWeight.xlThin : null; }
            set
            {
                Border border = range.Cells.Style.Border;
                // The assigned weight is ignored and every edge becomes thin, unlike Excel, which
                // draws the weight given, such as medium or thick.
                border.Top.Style = border.Bottom.Style = border.Left.Style = border.Right.Style = ExcelBorderStyle.Thin;
            }
        }
    }
}
