// Stand-in for the Microsoft.Office.Interop.Excel enumerations the project uses (Office interop is COM
// and not here); only the members it calls, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlChartType { xlLine = 4, xlLineMarkersStacked = 66 }

    public enum XlVAlign { xlVAlignBottom = -4107, xlVAlignCenter = -4108, xlVAlignTop = -4160 }

    public enum XlBorderWeight { xlThin = 2 }

    public enum XlRowCol { xlRows = 1, xlColumns = 2 }

    public enum XlChartLocation { xlLocationAsObject = 2 }

    public enum XlDataLabelPosition { xlLabelPositionAbove = 0 }

    public enum XlLegendPosition { xlLegendPositionTop = -4160 }

    public enum XlSaveAsAccessMode { xlNoChange = 1 }
}
