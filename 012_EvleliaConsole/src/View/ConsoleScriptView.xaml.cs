/*
 * Window of the console's Script dialog; the bindings are in the XAML. Once closed it lets go of
 * the view model's shared editor and result controls, so the next script window can show them.
 */
using System;
using System.Windows;

namespace Evlelia.Console.View
{
    public partial class ConsoleScriptView : Window
    {
        public ConsoleScriptView()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            ScriptHost.Content = null;
            ResultHost.Content = null;
        }
    }
}
