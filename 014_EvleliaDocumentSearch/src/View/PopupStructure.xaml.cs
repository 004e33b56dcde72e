using System.Windows;

namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// PopupStructure.xaml 的交互逻辑
    /// </summary>
    public partial class PopupStructure : Window
    {
        public PopupStructure()
        {
            InitializeComponent();
            // ReSharper disable PossibleNullReferenceException
                Owner = Application.Current.MainWindow;
            // ReSharper restore PossibleNullReferenceException
        }

        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
                WindowState = WindowState.Minimized;
            // ReSharper restore PossibleNullReferenceException
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
                Close();
            // ReSharper restore PossibleNullReferenceException
        }

        private void NormalMize_OnClick(object sender, RoutedEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
                WindowState = WindowState.Normal;
            // ReSharper restore PossibleNullReferenceException
            normalMize.Visibility = Visibility.Collapsed;
            maxMize.Visibility = Visibility.Visible;
        }

        private void MaxMize_OnClick(object sender, RoutedEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
                WindowState = WindowState.Maximized;
            // ReSharper restore PossibleNullReferenceException
            maxMize.Visibility = Visibility.Collapsed;
            normalMize.Visibility = Visibility.Visible;
        }
    }
}
