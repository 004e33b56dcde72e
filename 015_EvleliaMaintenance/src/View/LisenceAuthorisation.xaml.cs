/*
 * Loads the licence list view's XAML, which holds a single DataGrid, and defines a mouse-wheel
 * handler that does nothing.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Evlelia.Maintenance.View
{
    public partial class LisenceAuthorisation
    {
        public LisenceAuthorisation()
        {
            InitializeComponent();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            
        }
    }
}
