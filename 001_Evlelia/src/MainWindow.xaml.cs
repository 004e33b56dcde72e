/*
 * The shell's window: loads the modules beside the program into MainViewModel, closes only when
 * every module agrees (CanCloseApplication), then stops the modules (ViewModelLocator.Cleanup).
 */
using System;
using System.ComponentModel;
using System.Windows;
using Evlelia.ViewModel;

namespace Evlelia
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            var vm = DataContext as MainViewModel;
            if (vm != null)
            {
                vm.LoadModules(AppDomain.CurrentDomain.BaseDirectory);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            var vm = DataContext as MainViewModel;
            e.Cancel = vm != null && !vm.CanCloseApplication();
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            ViewModelLocator.Cleanup();
            base.OnClosed(e);
        }
    }
}
