using System.Windows;

namespace Evlelia.Maintenance.View
{
    /// <summary>Full-screen result of the chip loss analysis (ChipAnalysisFullScreenDisplayViewModel).</summary>
    public partial class ChipAnalysisFullScreenDisplayView : Window
    {
        public ChipAnalysisFullScreenDisplayView()
        {
            InitializeComponent();
        }
    }
}
