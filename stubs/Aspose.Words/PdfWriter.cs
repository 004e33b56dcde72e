// Part of the Aspose.Words stand-in: writes a Document as .pdf through PDFsharp-MigraDoc 6 (paragraphs,
// runs, tabs, page breaks, TOC entries, images, tables with merged, shaded and bordered cells, primary
// footer), with the machine's DejaVu fonts (package fonts-dejavu-core). DejaVu has no CJK glyphs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Tables;
using MigraDoc.DocumentObjectModel;
using MigraDoc.Rendering;
using PdfSharp.Fonts;
using M = MigraDoc.DocumentObjectModel;
using MT = MigraDoc.DocumentObjectModel.Tables;

namespace Aspose.Words
{
    internal static class PdfWriter
    {
        private static readonly object FontLock = new object();

        public static void Write(Document document, string fileName)
        {
            lock (FontLock)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
            var pdf = new M.Document();
            M.Style normal = pdf.Styles[StyleNames.Normal];
            normal.Font.Name = DejaVuFontResolver.Family;
            // Only size and bold are carried over from the document's styles. A color set on a
            // style's Font is not drawn here, while Aspose.Words renders it. Colors set on single
            // runs are still applied below.
            ApplyFont(normal.Font, document.GetStyle(StyleIdentifier.Normal).Font);
            foreach (StyleIdentifier id in new[] { StyleIdentifier.Heading1, StyleIdentifier.Heading2, StyleIdentifier.Heading3 })
            {
                M.Style heading = pdf.Styles[id.ToString()];
                ApplyFont(heading.Font, document.GetStyle(id).Font);
                heading.ParagraphFormat.SpaceBefore = Unit.FromPoint(12);
                heading.ParagraphFormat.SpaceAfter = Unit.FromPoint(3);
            }
            Section section = pdf.AddSection();
            section.PageSetup = pdf.DefaultPageSetup.Clone();
            section.PageSetup.PageWidth = Unit.FromPoint(612);
            section.PageSetup.PageHeight = Unit.FromPoint(792);
            section.PageSetup.LeftMargin = section.PageSetup.RightMargin = Unit.FromPoint(90);
            section.PageSetup.TopMargin = section.PageSetup.BottomMargin = Unit.FromPoint(72);
            section.PageSetup.FooterDistance = Unit.FromPoint(36);
            Blocks(document, section.Elements, document.Body, true);
            Blocks(document, section.Footers.Primary.Elements, document.Footer, false);

            var renderer = new PdfDocumentRenderer { Document = pdf };
            renderer.RenderDocument();
            renderer.PdfDocument.Save(fileName);
        }

        private static void ApplyFont(M.Font target, Font source)
        {
            target.Size = Unit.FromPoint(source.Size);
            target.Bold = source.Bold;
        }

        private static void Blocks(Document document, DocumentElements target, IEnumerable<object> blocks, bool canBreak)
        {
            foreach (object block in blocks)
            {
                var table = block as Table;
                if (table == null)
                    Paragraph(document, target, (Paragraph)block, canBreak);
                else if (table.Rows.Count > 0)
                    Table(document, target, table);
            }
        }

        private static void Paragraph(Document document, DocumentElements target, Paragraph paragraph, bool canBreak)
        {
            M.Paragraph p = NewParagraph(target, paragraph.Format);
            foreach (Run run in paragraph.Runs)
            {
                switch (run.Kind)
                {
                    case RunKind.Text:
                        string[] parts = run.Text.Split('\t');
                        for (int i = 0; i < parts.Length; i++)
                        {
                            if (i > 0) p.AddTab();
                            if (parts[i].Length == 0) continue;
                            FormattedText text = p.AddFormattedText(parts[i]);
                            if (run.Font.size.HasValue) text.Size = Unit.FromPoint(run.Font.size.Value);
                            if (run.Font.bold.HasValue) text.Bold = run.Font.bold.Value;
                            if (!run.Font.Color.IsEmpty) text.Color = new Color(run.Font.Color.R, run.Font.Color.G, run.Font.Color.B);
                        }
                        break;
                    case RunKind.Image:
                        M.Shapes.Image image = p.AddImage("base64:" + Convert.ToBase64String(run.Image));
                        image.LockAspectRatio = false;
                        image.Width = Unit.FromPoint(run.Width);
                        image.Height = Unit.FromPoint(run.Height);
                        break;
                    case RunKind.PageBreak:
                        if (canBreak)
                        {
                            target.AddPageBreak();
                            p = NewParagraph(target, paragraph.Format);
                        }
                        break;
                    case RunKind.TableOfContents:
                        // Each entry is only the heading's text, indented 12 points per level
                        // below Heading1. The page numbers and dotted leaders of an updated
                        // Aspose.Words table of contents are not drawn.
                        if (document.FieldsUpdated)
                            foreach (Paragraph heading in document.Headings())
                            {
                                M.Paragraph entry = target.AddParagraph(heading.Text);
                                entry.Format.LeftIndent = Unit.FromPoint(12 * ((int)heading.Format.StyleIdentifier - 1));
                            }
                        break;
                }
            }
        }

        private static M.Paragraph NewParagraph(DocumentElements target, ParagraphFormat format)
        {
            M.Paragraph p = target.AddParagraph();
            if (format.StyleIdentifier != StyleIdentifier.Normal)
                p.Style = format.StyleIdentifier.ToString();
            p.Format.Alignment = format.Alignment == ParagraphAlignment.Center ? M.ParagraphAlignment.Center
                : format.Alignment == ParagraphAlignment.Right ? M.ParagraphAlignment.Right : M.ParagraphAlignment.Left;
            if (format.LineSpacing != 12)
            {
                p.Format.LineSpacingRule = LineSpacingRule.Multiple;
                p.Format.LineSpacing = format.LineSpacing / 12;
            }
            return p;
        }

        private static void Table(Document document, DocumentElements target, Table table)
        {
            List<double> widths = table.Layout();
            MT.Table t = target.AddTable();
            foreach (double width in widths)
                t.AddColumn(Unit.FromPoint(width));
            var rows = new List<MT.Row>();
            foreach (Row row in table.Rows)
            {
                MT.Row r = t.AddRow();
                if (row.Format.Height > 0)
                {
                    r.Height = Unit.FromPoint(row.Format.Height);
                    r.HeightRule = MT.RowHeightRule.AtLeast;
                }
                rows.Add(r);
            }
            for (int i = 0; i < table.Rows.Count; i++)
                foreach (Cell cell in table.Rows[i].Cells)
                {
                    CellFormat f = cell.Format;
                    if (f.VerticalMerge == CellMerge.Previous)
                        continue;   // covered by the First cell above
                    MT.Cell c = rows[i].Cells[cell.GridStart];
                    c.MergeRight = cell.GridSpan - 1;
                    if (f.VerticalMerge == CellMerge.First)
                        c.MergeDown = table.Rows.Skip(i + 1)
                            .TakeWhile(r => r.Cells.Any(x => x.GridStart == cell.GridStart && x.Format.VerticalMerge == CellMerge.Previous)).Count();
                    if (f.Borders.LineStyle == LineStyle.Single)
                    {
                        c.Borders.Width = 0.5;
                        if (!f.Borders.Color.IsEmpty)
                            c.Borders.Color = new Color(f.Borders.Color.R, f.Borders.Color.G, f.Borders.Color.B);
                    }
                    if (!f.Shading.BackgroundPatternColor.IsEmpty)
                        c.Shading.Color = new Color(f.Shading.BackgroundPatternColor.R, f.Shading.BackgroundPatternColor.G, f.Shading.BackgroundPatternColor.B);
                    // CellFormat.Orientation is never read, so a cell set to Downward still shows
                    // horizontal text in this stub, whereas Aspose.Words rotates it.
                    c.VerticalAlignment = f.VerticalAlignment == CellVerticalAlignment.Center ? MT.VerticalAlignment.Center
                        : f.VerticalAlignment == CellVerticalAlignment.Bottom ? MT.VerticalAlignment.Bottom : MT.VerticalAlignment.Top;
                    Blocks(document, c.Elements, cell.Blocks, false);
                }
        }
    }

    /// <summary>Every family resolves to DejaVu Sans (regular, bold, oblique, bold oblique) from the machine's fonts.</summary>
    internal class DejaVuFontResolver : IFontResolver
    {
        public const string Family = "DejaVu Sans";
        private const string Folder = "/usr/share/fonts/truetype/dejavu";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo("DejaVuSans" + (bold || italic ? "-" : "") + (bold ? "Bold" : "") + (italic ? "Oblique" : ""));
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(Folder, faceName + ".ttf"));
        }
    }
}
