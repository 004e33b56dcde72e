// Stand-in for Aspose.Words.DocumentBuilder: a cursor that appends text, breaks, images, a table of
// contents, tables and simple HTML to a Document, with the formatting state the project sets.
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public partial class DocumentBuilder
    {
        private readonly Document document;
        private List<object> container;        // body or footer blocks
        private Paragraph paragraph;           // paragraph the cursor is in
        private List<object> owner;            // list holding that paragraph (body, footer or cell)
        private Table table;                   // open table, if any
        private Row row;                       // open row, if any
        private Paragraph afterTable;          // body paragraph the cursor returns to after EndTable
        private CellFormat cellFormat = new CellFormat();
        private RowFormat rowFormat = new RowFormat();

        public DocumentBuilder(Document doc)
        {
            document = doc;
            container = doc.Body;
            owner = container;
            paragraph = (Paragraph)doc.Body[doc.Body.Count - 1];
        }

        public Font Font { get; } = new Font();
        public bool Bold { get { return Font.Bold; } set { Font.Bold = value; } }
        public ParagraphFormat ParagraphFormat { get { return paragraph.Format; } }
        public CellFormat CellFormat { get { return cellFormat; } }
        public RowFormat RowFormat { get { return rowFormat; } }

        /// <summary>Appends text; a line feed in the text ends the paragraph.</summary>
        public void Write(string text)
        {
            string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0) NewParagraph();
                if (lines[i].Length > 0)
                    paragraph.Runs.Add(new Run { Kind = RunKind.Text, Text = lines[i], Font = Font.Clone() });
            }
        }

        public void Writeln(string text)
        {
            Write(text);
            NewParagraph();
        }

        public void Writeln()
        {
            NewParagraph();
        }

        public void InsertBreak(BreakType breakType)
        {
            paragraph.Runs.Add(new Run { Kind = RunKind.PageBreak });
        }

        /// <summary>Inserts a TOC field; its entries are filled from the headings by Document.UpdateFields.</summary>
        public void InsertTableOfContents(string switches)
        {
            paragraph.Runs.Add(new Run { Kind = RunKind.TableOfContents, Text = "TOC " + switches });
            NewParagraph();
        }

        /// <summary>Inserts the image file at the given size in points.</summary>
        public void InsertImage(string fileName, double width, double height)
        {
            paragraph.Runs.Add(new Run { Kind = RunKind.Image, Image = File.ReadAllBytes(fileName), Width = width, Height = height });
        }

        public void MoveToHeaderFooter(HeaderFooterType headerFooterType)
        {
            container = document.Footer;
            if (container.Count == 0)
                container.Add(new Paragraph(new ParagraphFormat(document)));
            owner = container;
            paragraph = (Paragraph)container[container.Count - 1];
        }

        public Table StartTable()
        {
            if (paragraph.Runs.Count > 0)
                NewParagraph();
            table = new Table();
            container.Insert(container.IndexOf(paragraph), table);
            afterTable = paragraph;
            return table;
        }

        public void InsertCell()
        {
            if (table == null)
                throw new InvalidOperationException("InsertCell called outside a table.");
            if (row == null)
            {
                rowFormat = rowFormat.Clone();
                row = new Row { Format = rowFormat };
                table.Rows.Add(row);
            }
            cellFormat = cellFormat.Clone();
            var cell = new Cell { Format = cellFormat };
            paragraph = new Paragraph(paragraph.Format.Clone());
            cell.Blocks.Add(paragraph);
            owner = cell.Blocks;
            row.Cells.Add(cell);
        }

        public void EndRow()
        {
            row = null;
        }

        public Table EndTable()
        {
            Table ended = table;
            table = null;
            row = null;
            paragraph = afterTable;
            owner = container;
            return ended;
        }

        /// <summary>Starts a new paragraph with the current paragraph's formatting.</summary>
        private void NewParagraph()
        {
            var next = new Paragraph(paragraph.Format.Clone());
            owner.Insert(owner.IndexOf(paragraph) + 1, next);
            paragraph = next;
        }
    }
}
