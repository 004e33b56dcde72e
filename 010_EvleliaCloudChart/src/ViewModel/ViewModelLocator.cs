/*
 * Gives XAML bindings access to two view models through a shared IoC container; the static
 * constructor sets that container as the service locator's provider and registers both types
 * before any property is read.
 */
using GalaSoft.MvvmLight.Ioc;
using Evlelia.CloudChart.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using Evlelia.CloudChart.View;
using System.Security.Cryptography;
using Evlelia.CloudChart.Model.CloudChartTree;
using log4net;



namespace Evlelia.CloudChart.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            // This must run before the getters, because they resolve through
            // ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            RegItems();
        }

        public static void RegItems()
        {
            // GetInstance without a key returns one cached instance per type, so both getters hand
            // back the same objects on every read.
            SimpleIoc.Default.Register<CloudChartMainPageViewModel>();
            SimpleIoc.Default.Register<CloudChartDetailImageViewModel>();
        }

        public CloudChartMainPageViewModel CloudChartMainPageVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CloudChartMainPageViewModel>();
            }
        }

        public CloudChartDetailImageViewModel CloudChartDetailImageVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<CloudChartDetailImageViewModel>();
            }
        }
    }
}
