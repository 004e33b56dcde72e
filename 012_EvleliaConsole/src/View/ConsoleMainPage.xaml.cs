/*
 * The console module's page (ConsoleLoad.Content): the session tabs and the toolbar of the
 * connect dialogs, script editor and properties; its view model is the registered
 * ConsoleMainPageViewModel.
 */
using System.Windows.Controls;
using Evlelia.Console.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Console.View
{
    public partial class ConsoleMainPage : UserControl
    {
        public ConsoleMainPage()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();
        }
    }
}
