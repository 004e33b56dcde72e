/*
 * Ticks or clears every device row in the log download grid when the select-all box is clicked.
 * The handler starts a worker thread that only resolves the shared LogDownloadViewModel from the
 * service locator. All of the real work is then sent back through Dispatcher.Invoke, so the
 * IsSelectedDevice flags are written on the UI thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// LogDownloadView.xaml 的交互逻辑
    /// </summary>
    public partial class LogDownloadView : UserControl
    {
        public LogDownloadView()
        {
            InitializeComponent();
        }

        private void CkbSelectedAll_OnClick(object sender, RoutedEventArgs e)
        {
            Thread t = new Thread(() =>
            {
                var viewModel =
                     Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance
                     <Evlelia.Maintenance.ViewModel.LogDownloadViewModel>();
                var chk = sender as CheckBox;

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Turning off row virtualization makes the grid realize all rows, not only the
                    // visible ones, and it stays off after this click.
                    this.dataGrid.EnableRowVirtualization = false;

                    if (chk.IsChecked.Value)
                    {
                        foreach (var item in viewModel.CurDeviceItems)
                        {
                            item.IsSelectedDevice = true;
                        }
                    }
                    else
                    {
                        foreach (var item in viewModel.CurDeviceItems)
                        {
                            item.IsSelectedDevice = false;
                        }
                    }

                }));

            });

            t.Start();
            t.IsBackground = true;
        }
    }
}
