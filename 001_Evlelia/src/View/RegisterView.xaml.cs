/*
 * Builds this user control from its XAML layout and adds no behaviour of its own.
 */
using System.Windows.Controls;
using Evlelia.ViewModel;

namespace Evlelia.View
{
    /// <summary>
    /// RegisterView.xaml 的交互逻辑
    /// </summary>
    public partial class RegisterView : UserControl
    {
        public RegisterView()
        {
            InitializeComponent();
            
        }
    }
}
