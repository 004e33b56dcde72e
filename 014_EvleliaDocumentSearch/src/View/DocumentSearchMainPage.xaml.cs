/*
 * The document portal page DocumentSearchLoad hands to the shell: search box, web site links and the
 * result tabs; its view model comes from DocumentSearchVmLocator.
 */
using System.Windows.Controls;

namespace Evlelia.DocumentSearch.View
{
    public partial class DocumentSearchMainPage : UserControl
    {
        public DocumentSearchMainPage()
        {
            InitializeComponent();
        }
    }
}
