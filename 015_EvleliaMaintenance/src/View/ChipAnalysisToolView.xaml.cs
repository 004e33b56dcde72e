using System.Windows;

namespace Evlelia.Maintenance.View
{
    /// <summary>Chip loss analysis tab (DataContext: ChipAnalysisToolViewModel, set by its context menu).</summary>
    public partial class ChipAnalysisToolView : Window
    {
        public ChipAnalysisToolView()
        {
            InitializeComponent();
        }
    }
}
