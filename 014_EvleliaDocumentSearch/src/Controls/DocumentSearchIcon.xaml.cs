/*
 * Code-behind for an image control whose markup declares no content; the constructor only loads
 * that markup.
 */
using System.Windows.Controls;

namespace Evlelia.DocumentSearch.Controls
{
    /// <summary>
    /// Interaction logic for DocumentSearchIcon.xaml
    /// </summary>
    public partial class DocumentSearchIcon : Image
    {
        public DocumentSearchIcon()
        {
            this.InitializeComponent();
        }
    }
}
