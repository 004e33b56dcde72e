/*
 * Code-behind for a user control whose constructor only builds the element tree from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.View
{
    /// <summary>
    /// Interaction logic for ActivateView.xaml
    /// </summary>
    public partial class ActivateView : UserControl
    {
        public ActivateView()
        {
            InitializeComponent();
        }
    }
}
