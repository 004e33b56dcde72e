/*
 * Reusable table control whose layout comes entirely from its XAML; the code-behind only loads
 * that markup in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Evlelia.Maintenance.View.Controls
{
    /// <summary>
    /// UserControlTableControl.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlTableControl : UserControl
    {
        public UserControlTableControl()
        {
            InitializeComponent();
        }


    }

}
