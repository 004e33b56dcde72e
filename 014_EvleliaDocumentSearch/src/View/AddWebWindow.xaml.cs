/*
 * Code-behind for the add-web window. On construction it takes AddWebWindowViewModel from the
 * container and resets it to an empty, non-edit state. It also wires the minimize and close
 * buttons.
 */
using System.Windows;
using Evlelia.DocumentSearch.ViewModel;
using Microsoft.Practices.ServiceLocation;


namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// AddWebWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddWebWindow
    {
        private AddWebWindowViewModel addWebWindowViewModel;
        public AddWebWindow()
        {
            InitializeComponent();
            // The view model is resolved from the container rather than created here, so it may be
            // the instance an earlier window used. The assignments below clear any values that use
            // left behind.
            addWebWindowViewModel = ServiceLocator.Current.GetInstance<AddWebWindowViewModel>();
            addWebWindowViewModel.IsEdit = false;
            addWebWindowViewModel.WebUrl = string.Empty;
            addWebWindowViewModel.WebName = string.Empty;
            //控件里添 绑定 error显示不行
            addWebWindowViewModel.NameError = string.Empty;
            addWebWindowViewModel.UrlError = string.Empty;
            addWebWindowViewModel.documentWeb = new Model.DocumentWeb();
        }

        private void MinisizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
