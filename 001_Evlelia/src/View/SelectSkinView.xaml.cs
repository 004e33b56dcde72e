/*
 * Only loads this user control's XAML layout and adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace Evlelia.View
{
    /// <summary>
    /// SelectSkinView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectSkinView : UserControl
    {
        public SelectSkinView()
        {
            InitializeComponent();
        }
    }
}
