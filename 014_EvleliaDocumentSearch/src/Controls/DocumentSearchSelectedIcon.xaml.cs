/*
 * Code-behind for the selected-state image control; its markup is empty and the constructor only
 * loads it.
 */
using System.Windows.Controls;

namespace Evlelia.DocumentSearch.Controls
{
    /// <summary>
    /// Interaction logic for DocumentSearchSelectedIcon.xaml
    /// </summary>
    public partial class DocumentSearchSelectedIcon : Image
    {
        public DocumentSearchSelectedIcon()
        {
            this.InitializeComponent();
        }
    }
}
