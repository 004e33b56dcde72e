/*
 * Uses the same select-all pattern for the log receive grid: a worker thread looks up
 * LogReceiveViewModel, and all further work runs through Dispatcher.Invoke on the UI thread,
 * setting IsSelected on each device item to match the box.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// LogReceiveView.xaml 的交互逻辑
    /// </summary>
    public partial class LogReceiveView : UserControl
    {
        private bool _isSel;

        public LogReceiveView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void CkbSelectedAll_OnClick(object sender, RoutedEventArgs e)
        {
            Thread t = new Thread(() =>
            {
                var viewModel =
                     Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance
                     <Evlelia.Maintenance.ViewModel.LogReceiveViewModel>();
                var chk = sender as CheckBox;

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.dataGrid.EnableRowVirtualization = false;

                    // IsChecked is a nullable bool; .Value expects the box to be either checked or
                    // unchecked, because it throws when IsChecked is null.
                    if (chk.IsChecked.Value)
                    {
                        foreach (var item in viewModel.CurDeviceItems)
                        {
                            item.IsSelected = true;
                        }
                    }
                    else
                    {
                        foreach (var item in viewModel.CurDeviceItems)
                        {
                            item.IsSelected = false;
                        }
                    }

                }));

            });

            // Unlike the download view, this thread stays a foreground thread; it ends as soon as
            // Invoke returns.
            t.Start();

        }
        
    }
}
