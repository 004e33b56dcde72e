// Stand-in for the Aspose.Words formatting objects the project sets (Font, Style, ParagraphFormat,
// CellFormat, RowFormat, Border, Shading). Only the members it calls; values are read by the writers.
using System.Drawing;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public class Font
    {
        internal double? size;
        internal bool? bold;

        public double Size { get { return size ?? 12; } set { size = value; } }
        public bool Bold { get { return bold ?? false; } set { bold = value; } }
        public Color Color { get; set; } = Color.Empty;

        /// <summary>Removes the direct font formatting, so text takes its paragraph style's font again.</summary>
        public void ClearFormatting()
        {
            size = null;
            bold = null;
            Color = Color.Empty;
        }

        internal Font Clone() { return (Font)MemberwiseClone(); }
    }

    public class Style
    {
        internal readonly StyleIdentifier Identifier;

        internal Style(StyleIdentifier identifier, double size, bool bold)
        {
            Identifier = identifier;
            Font = new Font { Size = size, Bold = bold };
        }

        public Font Font { get; }
    }

    public class ParagraphFormat
    {
        private readonly Document document;

        internal ParagraphFormat(Document document) { this.document = document; }

        public ParagraphAlignment Alignment { get; set; }
        /// <summary>Line spacing in points; 12 is single spacing.</summary>
        public double LineSpacing { get; set; } = 12;
        public StyleIdentifier StyleIdentifier { get; set; }
        public Style Style { get { return document.GetStyle(StyleIdentifier); } }

        public void ClearFormatting()
        {
            Alignment = ParagraphAlignment.Left;
            LineSpacing = 12;
            StyleIdentifier = StyleIdentifier.Normal;
        }

        internal ParagraphFormat Clone() { return (ParagraphFormat)MemberwiseClone(); }
    }

    public class Border
    {
        public LineStyle LineStyle { get; set; }
        public Color Color { get; set; } = Color.Empty;
    }

    public class Shading
    {
        public Color BackgroundPatternColor { get; set; } = Color.Empty;
    }

    public class CellFormat
    {
        public double Width { get; set; } = 72;
        public CellVerticalAlignment VerticalAlignment { get; set; }
        public CellMerge HorizontalMerge { get; set; }
        public CellMerge VerticalMerge { get; set; }
        public TextOrientation Orientation { get; set; }
        /// <summary>All four sides of the cell share one setting here.</summary>
        public Border Borders { get; private set; } = new Border();
        public Shading Shading { get; private set; } = new Shading();

        internal CellFormat Clone()
        {
            var copy = (CellFormat)MemberwiseClone();
            copy.Borders = new Border { LineStyle = Borders.LineStyle, Color = Borders.Color };
            copy.Shading = new Shading { BackgroundPatternColor = Shading.BackgroundPatternColor };
            return copy;
        }
    }

    public class RowFormat
    {
        /// <summary>Minimum row height in points; 0 lets the content decide.</summary>
        public double Height { get; set; }

        internal RowFormat Clone() { return (RowFormat)MemberwiseClone(); }
    }
}
