/*
 * Resolves the two page view models from the MVVM Light container and records each one it hands
 * out, so they can all be cleaned up together. RegisterVmAndServices must run first. It points
 * ServiceLocator at SimpleIoc.Default and registers both view model types. After that, each
 * property getter resolves an instance, adds it to a static list and returns it. Cleanup later
 * walks that list.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using Evlelia.DocumentSearch.ViewModel;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.DocumentSearch.Resources.Dictionary
{
    public class DocumentSearchVmLocator
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DocumentSearchVmLocator));

        /// <summary>
        /// Static, so every locator instance shares it. It holds only view models that were read
        /// through the properties below. The Contains check keeps one entry per instance, however
        /// often a property is read.
        /// </summary>
        private static readonly List<ViewModelBase> Vms = new List<ViewModelBase>();

        /// <summary>
        /// 注入 VMLocator 并在 SimpleIoc 注册 ViewModel 和 services
        /// 如果需要添加新的 View Model ，需在此注册
        /// </summary>
        public static void RegisterVmAndServices()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<DocumentSearchMainPageViewModel>();
            SimpleIoc.Default.Register<AddWebWindowViewModel>();

        }

        /// <summary>
        /// 主界面 ViewModel
        /// </summary>
        public DocumentSearchMainPageViewModel DocumentSearchMainPageVM
        {
            get
            {
                // If resolving fails, for example because a property is read before
                // RegisterVmAndServices has set the locator provider, the exception is logged and
                // the getter returns null instead of throwing.
                try
                {
                    var vm= ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();
                    if(!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                }
                return null;
            }
        }

        /// <summary>
        /// 添加静态网页界面 ViewModel
        /// </summary>
        public AddWebWindowViewModel AddWebWindowVM
        {
            get
            {
                try
                {
                    var vm = ServiceLocator.Current.GetInstance<AddWebWindowViewModel>();
                    if (!Vms.Contains(vm))
                    {
                        Vms.Add(vm);
                    }
                    return vm;
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                }
                return null;
            }
        }

        /// <summary>
        /// 回收所有
        /// </summary>
        public static void Cleanup()
        {
            // The list is not cleared afterwards, so a second call runs each view model's Cleanup
            // again.
            Vms.ForEach(item=>item.Cleanup());
        }
    }
}
