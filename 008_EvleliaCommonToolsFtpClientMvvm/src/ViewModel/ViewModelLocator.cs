/*
 * The tool's view-model locator (App.xaml resource "Locator"): registers the data service and
 * MainViewModel with SimpleIoc behind ServiceLocator, which MainWindow asks for MainViewModel;
 * Cleanup runs when the window closes and ends the process, with the transfer-queue thread.
 */
using System;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;
using Evlelia.CommonTools.FtpClientMvvm.Model;

namespace Evlelia.CommonTools.FtpClientMvvm.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<IDataService, DataService>();
            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main
        {
            get { return ServiceLocator.Current.GetInstance<MainViewModel>(); }
        }

        public static void Cleanup()
        {
            SimpleIoc.Default.GetInstance<MainViewModel>().Cleanup();
            Environment.Exit(0);
        }
    }
}
