using System.Windows;

namespace Evlelia.Maintenance.View
{
    /// <summary>Full-screen result of the bulletin check (TechnologyAnnouncementFullScreenDisplayViewModel).</summary>
    public partial class TechnologyAnnouncementFullScreenDisplayView : Window
    {
        public TechnologyAnnouncementFullScreenDisplayView()
        {
            InitializeComponent();
        }
    }
}
