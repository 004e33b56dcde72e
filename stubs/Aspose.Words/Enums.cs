// Stand-in for the Aspose.Words enumerations the project uses (only the members it calls), and the
// namespaces Aspose.Words.Drawing, .Drawing.Charts and .Themes, which the project imports but takes
// nothing from.
namespace Aspose.Words
{
    public enum SaveFormat { Docx = 20, Pdf = 40 }

    public enum LineStyle { None = 0, Single = 1 }

    public enum ParagraphAlignment { Left = 0, Center = 1, Right = 2 }

    public enum StyleIdentifier { Normal = 0, Heading1 = 1, Heading2 = 2, Heading3 = 3 }

    public enum BreakType { PageBreak = 1 }

    public enum HeaderFooterType { FooterPrimary = 3 }

    public enum TextOrientation { Horizontal = 0, Downward = 1 }
}

namespace Aspose.Words.Tables
{
    public enum CellMerge { None = 0, First = 1, Previous = 2 }

    public enum CellVerticalAlignment { Top = 0, Center = 1, Bottom = 2 }

    public enum AutoFitBehavior { AutoFitToContents = 0, AutoFitToWindow = 1, FixedColumnWidths = 2 }
}

namespace Aspose.Words.Drawing
{
    internal static class NamespaceAnchor { }
}

namespace Aspose.Words.Drawing.Charts
{
    internal static class NamespaceAnchor { }
}

namespace Aspose.Words.Themes
{
    internal static class NamespaceAnchor { }
}
