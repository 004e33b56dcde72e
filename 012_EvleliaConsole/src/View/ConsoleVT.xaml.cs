/*
 * One session's terminal tab: hosts the WinForms UserControlVT (VT screen, scrollbars, Ssh
 * component) in WPF.
 */
using System.Windows.Controls;
using Evlelia.Console.Controls;

namespace Evlelia.Console.View
{
    public partial class ConsoleVT : UserControl
    {
        public ConsoleVT(UserControlVT terminal)
        {
            InitializeComponent();
            Terminal = terminal;
            terminal.Dock = System.Windows.Forms.DockStyle.Fill;
            Host.Child = terminal;
        }

        public UserControlVT Terminal { get; private set; }
    }
}
