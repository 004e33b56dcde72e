// Part of the Aspose.Words stand-in: writes a Document as .docx through DocumentFormat.OpenXml
// (styles Normal/Heading1-3, runs, tabs, page breaks, TOC field, inline images, tables with merged,
// shaded and bordered cells, primary footer). Page: Letter, margins 90/72 pt, as Aspose's default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    internal static class DocxWriter
    {
        public static void Write(Document document, string fileName)
        {
            using (var package = WordprocessingDocument.Create(fileName, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = package.AddMainDocumentPart();
                main.AddNewPart<StyleDefinitionsPart>().Styles = Styles(document);
                var writer = new PartWriter(document, t => main.AddImagePart(t), main.GetIdOfPart);
                var body = new W.Body(writer.Blocks(document.Body));
                var section = new W.SectionProperties();
                if (document.Footer.Count > 0)
                {
                    FooterPart footerPart = main.AddNewPart<FooterPart>();
                    var footerWriter = new PartWriter(document, t => footerPart.AddImagePart(t), footerPart.GetIdOfPart);
                    footerPart.Footer = new W.Footer(footerWriter.Blocks(document.Footer));
                    section.Append(new W.FooterReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(footerPart) });
                }
                section.Append(new W.PageSize { Width = 12240U, Height = 15840U },
                    new W.PageMargin { Top = 1440, Right = 1800U, Bottom = 1440, Left = 1800U, Header = 720U, Footer = 720U, Gutter = 0U });
                body.Append(section);
                main.Document = new W.Document(body);
            }
        }

        private static W.Styles Styles(Document document)
        {
            var styles = new W.Styles();
            foreach (StyleIdentifier id in new[] { StyleIdentifier.Normal, StyleIdentifier.Heading1, StyleIdentifier.Heading2, StyleIdentifier.Heading3 })
            {
                Style style = document.GetStyle(id);
                var pPr = new W.StyleParagraphProperties();
                if (id == StyleIdentifier.Normal)
                    pPr.Append(new W.SpacingBetweenLines { After = "0", Line = "240", LineRule = W.LineSpacingRuleValues.Auto });
                else
                    pPr.Append(new W.KeepNext(), new W.SpacingBetweenLines { Before = "240", After = "60" }, new W.OutlineLevel { Val = (int)id - 1 });
                var rPr = new W.StyleRunProperties();
                if (style.Font.Bold) rPr.Append(new W.Bold());
                rPr.Append(new W.FontSize { Val = HalfPoints(style.Font.Size) });
                var s = new W.Style(new W.StyleName { Val = id == StyleIdentifier.Normal ? "Normal" : "heading " + (int)id }, pPr, rPr)
                {
                    Type = W.StyleValues.Paragraph,
                    StyleId = id.ToString(),
                    Default = id == StyleIdentifier.Normal ? OnOffValue.FromBoolean(true) : null
                };
                if (id != StyleIdentifier.Normal)
                    s.InsertAfter(new W.BasedOn { Val = "Normal" }, s.StyleName);
                styles.Append(s);
            }
            return styles;
        }

        internal static string HalfPoints(double points) { return ((int)Math.Round(points * 2)).ToString(CultureInfo.InvariantCulture); }
        internal static string Twips(double points) { return ((int)Math.Round(points * 20)).ToString(CultureInfo.InvariantCulture); }
        internal static string Hex(System.Drawing.Color c) { return c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2"); }

        private class PartWriter
        {
            private readonly Document document;
            private readonly Func<PartTypeInfo, ImagePart> addImage;
            private readonly Func<OpenXmlPart, string> idOf;
            private static int drawingId;

            public PartWriter(Document document, Func<PartTypeInfo, ImagePart> addImage, Func<OpenXmlPart, string> idOf)
            {
                this.document = document;
                this.addImage = addImage;
                this.idOf = idOf;
            }

            public IEnumerable<OpenXmlElement> Blocks(IEnumerable<object> blocks)
            {
                foreach (object block in blocks)
                {
                    var table = block as Table;
                    if (table == null)
                        foreach (OpenXmlElement e in Paragraph((Paragraph)block)) yield return e;
                    else if (table.Rows.Count > 0)
                        yield return Table(table);
                }
            }

            private IEnumerable<OpenXmlElement> Paragraph(Paragraph paragraph)
            {
                var p = new W.Paragraph(Properties(paragraph.Format));
                foreach (Run run in paragraph.Runs)
                {
                    switch (run.Kind)
                    {
                        case RunKind.Text:
                            p.Append(TextRun(run));
                            break;
                        case RunKind.PageBreak:
                            p.Append(new W.Run(new W.Break { Type = W.BreakValues.Page }));
                            break;
                        case RunKind.Image:
                            p.Append(new W.Run(Image(run)));
                            break;
                        case RunKind.TableOfContents:
                            p.Append(new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Begin, Dirty = true }),
                                new W.Run(new W.FieldCode(" " + run.Text + " ") { Space = SpaceProcessingModeValues.Preserve }),
                                new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.Separate }));
                            // With fields updated, the entries are plain paragraphs indented 12 pt
                            // per level below level 1, so a level-3 heading gets 24 pt, which is
                            // 480 twips. They have no page numbers, hyperlinks or TOC styles,
                            // whereas Aspose's updated TOC uses the TOC1-TOC9 styles and shows
                            // page numbers.
                            if (document.FieldsUpdated)
                            {
                                yield return p;
                                foreach (Paragraph heading in document.Headings())
                                {
                                    int level = (int)heading.Format.StyleIdentifier;
                                    var entry = new W.Paragraph(new W.ParagraphProperties(new W.Indentation { Left = Twips(12 * (level - 1)) }));
                                    entry.Append(new W.Run(new W.Text(heading.Text) { Space = SpaceProcessingModeValues.Preserve }));
                                    yield return entry;
                                }
                                p = new W.Paragraph();
                            }
                            p.Append(new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.End }));
                            break;
                    }
                }
                yield return p;
            }

            private static W.ParagraphProperties Properties(ParagraphFormat format)
            {
                var pPr = new W.ParagraphProperties();
                if (format.StyleIdentifier != StyleIdentifier.Normal)
                    pPr.Append(new W.ParagraphStyleId { Val = format.StyleIdentifier.ToString() });
                if (format.LineSpacing != 12)
                    pPr.Append(new W.SpacingBetweenLines { Line = Twips(format.LineSpacing), LineRule = W.LineSpacingRuleValues.Auto });
                if (format.Alignment != ParagraphAlignment.Left)
                    pPr.Append(new W.Justification { Val = format.Alignment == ParagraphAlignment.Center ? W.JustificationValues.Center : W.JustificationValues.Right });
                return pPr;
            }

            private static W.Run TextRun(Run run)
            {
                var rPr = new W.RunProperties();
                // Only bold, colour and size reach the run properties here, while Aspose also
                // writes the font name, italic, underline and any other Font settings that are
                // set.
                if (run.Font.bold.HasValue) rPr.Append(new W.Bold { Val = OnOffValue.FromBoolean(run.Font.bold.Value) });
                if (!run.Font.Color.IsEmpty) rPr.Append(new W.Color { Val = Hex(run.Font.Color) });
                if (run.Font.size.HasValue) rPr.Append(new W.FontSize { Val = HalfPoints(run.Font.size.Value) });
                var r = new W.Run(rPr);
                string[] parts = run.Text.Split('\t');
                for (int i = 0; i < parts.Length; i++)
                {
                    if (i > 0) r.Append(new W.TabChar());
                    if (parts[i].Length > 0) r.Append(new W.Text(parts[i]) { Space = SpaceProcessingModeValues.Preserve });
                }
                return r;
            }

            private W.Drawing Image(Run run)
            {
                byte[] b = run.Image;
                // Only JPEG, GIF and BMP are told apart, by their first two bytes. Any other
                // image, such as TIFF, EMF or WMF, is stored as a PNG part here, whereas Aspose
                // detects those formats.
                PartTypeInfo type = b[0] == 0xFF && b[1] == 0xD8 ? ImagePartType.Jpeg : b[0] == 'G' && b[1] == 'I' ? ImagePartType.Gif
                    : b[0] == 'B' && b[1] == 'M' ? ImagePartType.Bmp : ImagePartType.Png;
                ImagePart part = addImage(type);
                using (var stream = new System.IO.MemoryStream(run.Image))
                    part.FeedData(stream);
                string rel = idOf(part);
                long cx = (long)(run.Width * 12700), cy = (long)(run.Height * 12700);
                int id = System.Threading.Interlocked.Increment(ref drawingId);
                return new W.Drawing(string.Format(CultureInfo.InvariantCulture,
                    "<w:drawing xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                    "<wp:inline distT=\"0\" distB=\"0\" distL=\"0\" distR=\"0\"><wp:extent cx=\"{0}\" cy=\"{1}\"/><wp:docPr id=\"{2}\" name=\"Picture {2}\"/>" +
                    "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic><pic:nvPicPr><pic:cNvPr id=\"{2}\" name=\"Picture {2}\"/><pic:cNvPicPr/></pic:nvPicPr>" +
                    "<pic:blipFill><a:blip r:embed=\"{3}\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>" +
                    "<pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"{0}\" cy=\"{1}\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing>",
                    cx, cy, id, rel));
            }

            private W.Table Table(Table table)
            {
                List<double> widths = table.Layout();
                var t = new W.Table(new W.TableProperties(
                    new W.TableWidth { Width = "0", Type = W.TableWidthUnitValues.Auto },
                    new W.TableLayout { Type = table.FixedColumnWidths ? W.TableLayoutValues.Fixed : W.TableLayoutValues.Autofit }));
                t.Append(new W.TableGrid(widths.Select(w => new W.GridColumn { Width = Twips(w) })));
                foreach (Row row in table.Rows)
                {
                    var tr = new W.TableRow();
                    if (row.Format.Height > 0)
                        tr.Append(new W.TableRowProperties(new W.TableRowHeight { Val = (uint)Math.Round(row.Format.Height * 20), HeightType = W.HeightRuleValues.AtLeast }));
                    foreach (Cell cell in row.Cells)
                    {
                        CellFormat f = cell.Format;
                        var tcPr = new W.TableCellProperties(new W.TableCellWidth { Width = Twips(f.Width), Type = W.TableWidthUnitValues.Dxa });
                        if (cell.GridSpan > 1) tcPr.Append(new W.GridSpan { Val = cell.GridSpan });
                        if (f.VerticalMerge != CellMerge.None)
                            tcPr.Append(new W.VerticalMerge { Val = f.VerticalMerge == CellMerge.First ? W.MergedCellValues.Restart : W.MergedCellValues.Continue });
                        // Borders are written only for LineStyle.Single, at size 4 in eighths of a
                        // point (half a point) on all four sides. Aspose also writes other line
                        // styles, widths and per-side borders.
                        if (f.Borders.LineStyle == LineStyle.Single)
                        {
                            string color = f.Borders.Color.IsEmpty ? "auto" : Hex(f.Borders.Color);
                            tcPr.Append(new W.TableCellBorders(
                                new W.TopBorder { Val = W.BorderValues.Single, Size = 4U, Color = color },
                                new W.LeftBorder { Val = W.BorderValues.Single, Size = 4U, Color = color },
                                new W.BottomBorder { Val = W.BorderValues.Single, Size = 4U, Color = color },
                                new W.RightBorder { Val = W.BorderValues.Single, Size = 4U, Color = color }));
                        }
                        if (!f.Shading.BackgroundPatternColor.IsEmpty)
                            tcPr.Append(new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = Hex(f.Shading.BackgroundPatternColor) });
                        // Only Downward is mapped, so other orientations such as Upward leave the
                        // text horizontal here, unlike Aspose.
                        if (f.Orientation == TextOrientation.Downward)
                            tcPr.Append(new W.TextDirection { Val = W.TextDirectionValues.TopToBottomRightToLeft });
                        if (f.VerticalAlignment != CellVerticalAlignment.Top)
                            tcPr.Append(new W.TableCellVerticalAlignment { Val = f.VerticalAlignment == CellVerticalAlignment.Center ? W.TableVerticalAlignmentValues.Center : W.TableVerticalAlignmentValues.Bottom });
                        tr.Append(new W.TableCell(new OpenXmlElement[] { tcPr }.Concat(Blocks(cell.Blocks))));
                    }
                    t.Append(tr);
                }
                return t;
            }
        }
    }
}
