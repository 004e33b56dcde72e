/*
 * Registers the application's view models in the MVVM Light SimpleIoc container and exposes each
 * one as a property that XAML bindings can read. The static constructor runs once, before any
 * property is first read, so the provider and every registration are in place before any lookup.
 * Each getter resolves through ServiceLocator.Current, which maps to SimpleIoc.Default. Cleanup
 * ends the whole process.
 */
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Ioc;

namespace Evlelia.CommonTools.ConfigTranslationTool.ViewModel
{

    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            // Without this provider, ServiceLocator.Current would have nothing to resolve against,
            // and every getter below would fail.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            
            // Registering only records the type, and SimpleIoc builds the instance on the first
            // GetInstance call. A type left out here makes its getter throw.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<SelectManufacturerSourceViewModel>();
            SimpleIoc.Default.Register<SelectManufacturerTargetViewModel>();
            SimpleIoc.Default.Register<SetSavePathViewModel>();
            SimpleIoc.Default.Register<DetailEditViewModel>();
            SimpleIoc.Default.Register<TranslateProgressViewModel>();
            
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public MainViewModel Main
        {
            get
            {
                // With no key, SimpleIoc returns the same cached instance each time, so every
                // screen that reads Main shares one view model.
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

         public SelectManufacturerSourceViewModel SelectManufacturerSourceVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SelectManufacturerSourceViewModel>();
            }
        }
        public SelectManufacturerTargetViewModel SelectManufacturerTargetVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SelectManufacturerTargetViewModel>();
            }
        }
        public SetSavePathViewModel SetSavePathVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SetSavePathViewModel>();
            }
        }
        public DetailEditViewModel DetailEditVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DetailEditViewModel>();
            }
        }
         public TranslateProgressViewModel TranslateProgressVM
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TranslateProgressViewModel>();
            }
        }
        
        /// <summary>
        /// Cleanup
        /// </summary>
        public static void Cleanup()
        {
            //解决第一次启动程序关闭后不是完全的关闭 进程还存在
            System.Diagnostics.Process curProcess = System.Diagnostics.Process.GetCurrentProcess();
                // Kill ends the process at once, so no later shutdown code runs.
                curProcess.Kill();
        }
    }
}
