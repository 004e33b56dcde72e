/*
 * Asks for one line of text in a modal window: Ask pre-fills and selects the given name and
 * returns the text, untrimmed, only when OK closed the window, otherwise null.
 */
using System.Windows;

namespace Evlelia.Common.Modules.DeviceManage.View
{
    /// <summary>Asks for a name (an area's); null when cancelled.</summary>
    public partial class NameInputView : Window
    {
        public NameInputView()
        {
            InitializeComponent();
        }

        public static string Ask(Window owner, string title, string name)
        {
            var view = new NameInputView { Owner = owner, Title = title };
            view._nameBox.Text = name;
            view._nameBox.SelectAll();
            view._nameBox.Focus();
            return view.ShowDialog() == true ? view._nameBox.Text : null;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
