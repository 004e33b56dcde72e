/*
 * Registers the main view model with MVVM Light's SimpleIoc and hands it to MainWindow's XAML
 * (App.xaml resource "Locator"); Cleanup runs when the main window closes.
 */
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.CommonTools.CertificateQuery.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            if (!SimpleIoc.Default.IsRegistered<MainViewModel>())
            {
                SimpleIoc.Default.Register<MainViewModel>();
            }
        }

        public MainViewModel Main
        {
            get { return ServiceLocator.Current.GetInstance<MainViewModel>(); }
        }

        public static void Cleanup()
        {
            if (SimpleIoc.Default.IsRegistered<MainViewModel>())
            {
                SimpleIoc.Default.GetInstance<MainViewModel>().Cleanup();
                SimpleIoc.Default.Unregister<MainViewModel>();
            }
        }
    }
}
