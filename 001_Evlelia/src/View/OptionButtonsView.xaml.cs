/*
 * Drives the main window's title-bar buttons: minimize, maximize, restore and close act on the
 * application's main window, and a state-change hook keeps only one of maximize or restore
 * visible. The audio toggle mirrors the configured audio setting at startup and any later
 * "AudioIcon" message, while clicking it or the e-mail button opens a dialog through the notify
 * service.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Util;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.View
{
    /// <summary>
    /// OptionButtonsView.xaml 的交互逻辑
    /// </summary>
    public partial class OptionButtonsView : UserControl
    {

        private Common.ServicesExport.Interface.INotifyService _notifyService;
        private static IConfigService _configService;

        /// <summary>
        /// Read anew on every use; the constructor subscribes to its StateChanged, so the main
        /// window must already be set when this view is built.
        /// </summary>
        private Window Main
        {
            get { return Application.Current.MainWindow; }
        }

        public OptionButtonsView()
        {
            InitializeComponent();

            _configService = ServiceLocator.Current.GetInstance<IConfigService>();


            Main.StateChanged += (sender, args) => UpdateOptionButtonVisibility();

            _notifyService = new Common.ServicesExport.NotifyService();
            // The toggle's checked state is the inverse of the flag: true (audio on) clears it and
            // false sets it, the same rule applied from config just below.
            Messenger.Default.Register<bool>(this, "AudioIcon",
                m =>
                {
                    if (m)
                    {
                        audioControl.IsChecked = false;
                    }
                    else
                    {
                        audioControl.IsChecked = true;
                    }
                });
            if (_configService.GetIsAudioEnabled())
            {
                audioControl.IsChecked = false;
            }
            else
            {
                audioControl.IsChecked = true;
            }
        }

        private void UpdateOptionButtonVisibility()
        {
            // A minimized window matches neither branch, so the buttons keep whatever visibility
            // they had before minimizing.
            if (Main.WindowState == WindowState.Maximized)
            {
                maxMize.Visibility = Visibility.Collapsed;
                normalMize.Visibility = Visibility.Visible;
            }
            else if (Main.WindowState == WindowState.Normal)
            {
                maxMize.Visibility = Visibility.Visible;
                normalMize.Visibility = Visibility.Collapsed;
            }
        }

        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            // exit app
            Main.Close();
        }

        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
            Main.WindowState = WindowState.Maximized;
            UpdateOptionButtonVisibility();
        }

        private void MiniMize_OnClick(object sender, RoutedEventArgs e)
        {
            Main.WindowState = WindowState.Minimized;
        }

        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
            Main.WindowState = WindowState.Normal;
            UpdateOptionButtonVisibility();
        }

        private void ShowEmailDialog_OnClick(object sender, RoutedEventArgs e)
        {
            var diag = new SendEmailView();
            // The dialog's DataContext is expected to be a SendEmailViewModel, which is handed the
            // dialog before the popup is shown.
            var vm = diag.DataContext as ViewModel.SendEmailViewModel;
            vm.InitParam(diag);

            _notifyService.ShowPopup(diag);
        }

        private void audioControl_Click(object sender, RoutedEventArgs e)
        {
            var diag = new AudioControlView();
            var vm = diag.DataContext as ViewModel.AudioControlViewModel;
            vm.InitParam(diag);
            _notifyService.ShowPopup(diag);
        }
    }
}
