// Stand-in for Aspose.Words.Document and Aspose.Words.Tables.Table: holds what DocumentBuilder
// wrote (paragraphs, runs, images, tables, footer) and saves it as .docx (OpenXml) or .pdf (MigraDoc).
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public class Document
    {
        internal readonly List<object> Body = new List<object>();
        internal readonly List<object> Footer = new List<object>();
        internal readonly Dictionary<StyleIdentifier, Style> Styles = new Dictionary<StyleIdentifier, Style>();
        internal bool FieldsUpdated;

        public Document()
        {
            Body.Add(new Paragraph(new ParagraphFormat(this)));
        }

        internal Style GetStyle(StyleIdentifier id)
        {
            Style style;
            if (!Styles.TryGetValue(id, out style))
            {
                double size = id == StyleIdentifier.Heading1 ? 16 : id == StyleIdentifier.Heading2 ? 14 : id == StyleIdentifier.Heading3 ? 13 : 12;
                Styles[id] = style = new Style(id, size, id != StyleIdentifier.Normal);
            }
            return style;
        }

        /// <summary>Fills the table of contents from the headings (levels 1-3) in the body.</summary>
        public void UpdateFields()
        {
            // Only a flag is set here. The TOC entries are built from the headings when the
            // document is saved as .docx, so headings added after this call still appear. Aspose
            // instead updates the fields at this call.
            FieldsUpdated = true;
        }

        internal IEnumerable<Paragraph> Headings()
        {
            return Body.OfType<Paragraph>().Where(p => p.Format.StyleIdentifier != StyleIdentifier.Normal && p.Text.Trim().Length > 0);
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            // Only Docx and Pdf are accepted here, and any other SaveFormat throws
            // ArgumentOutOfRangeException, unlike Aspose, which also saves formats such as Doc,
            // Rtf and Html.
            if (saveFormat == SaveFormat.Docx)
                DocxWriter.Write(this, fileName);
            else if (saveFormat == SaveFormat.Pdf)
                PdfWriter.Write(this, fileName);
            else
                throw new ArgumentOutOfRangeException(nameof(saveFormat));
        }
    }

    internal enum RunKind { Text, Image, PageBreak, TableOfContents }

    internal class Run
    {
        public RunKind Kind;
        public string Text;
        public Font Font;
        public byte[] Image;
        public double Width, Height;
    }

    internal class Paragraph
    {
        public readonly ParagraphFormat Format;
        public readonly List<Run> Runs = new List<Run>();

        public Paragraph(ParagraphFormat format) { Format = format; }

        public string Text { get { return string.Concat(Runs.Where(r => r.Kind == RunKind.Text).Select(r => r.Text)); } }
    }

    internal class Row
    {
        public RowFormat Format;
        public readonly List<Cell> Cells = new List<Cell>();
    }

    internal class Cell
    {
        public CellFormat Format;
        public readonly List<object> Blocks = new List<object>();
        // Set by the writers' grid layout: first grid column and number of columns spanned.
        public int GridStart, GridSpan;
    }
}

namespace Aspose.Words.Tables
{
    public class Table
    {
        internal readonly List<Row> Rows = new List<Row>();
        internal bool FixedColumnWidths;

        public void AutoFit(AutoFitBehavior behavior)
        {
            FixedColumnWidths = behavior == AutoFitBehavior.FixedColumnWidths;
        }

        /// <summary>
        /// Lays the rows' cells on one grid: horizontally merged cells (First + Previous) become one
        /// cell spanning their widths, and the grid columns are the union of all cell edges.
        /// Returns the grid column widths in points.
        /// </summary>
        internal List<double> Layout()
        {
            var edges = new SortedSet<double> { 0 };
            var merged = new List<List<Cell>>();
            foreach (Row row in Rows)
            {
                var cells = new List<Cell>();
                foreach (Cell cell in row.Cells)
                {
                    if (cell.Format.HorizontalMerge == CellMerge.Previous && cells.Count > 0)
                        cells[cells.Count - 1].Format.Width += cell.Format.Width;
                    else
                        cells.Add(cell);
                }
                double x = 0;
                foreach (Cell cell in cells)
                {
                    x = Math.Round(x + cell.Format.Width, 2);
                    edges.Add(x);
                }
                merged.Add(cells);
            }
            var grid = edges.ToList();
            for (int r = 0; r < Rows.Count; r++)
            {
                Rows[r].Cells.Clear();
                double x = 0;
                foreach (Cell cell in merged[r])
                {
                    cell.GridStart = grid.IndexOf(x);
                    x = Math.Round(x + cell.Format.Width, 2);
                    cell.GridSpan = grid.IndexOf(x) - cell.GridStart;
                    Rows[r].Cells.Add(cell);
                }
            }
            var widths = new List<double>();
            for (int i = 1; i < grid.Count; i++)
                widths.Add(grid[i] - grid[i - 1]);
            return widths;
        }
    }
}
