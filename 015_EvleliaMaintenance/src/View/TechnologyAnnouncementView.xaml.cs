using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    /// <summary>Bulletin check tab (DataContext: TechnologyAnnouncementViewModel from the locator, set by the module page).</summary>
    public partial class TechnologyAnnouncementView : UserControl
    {
        public TechnologyAnnouncementView()
        {
            InitializeComponent();
        }
    }
}
