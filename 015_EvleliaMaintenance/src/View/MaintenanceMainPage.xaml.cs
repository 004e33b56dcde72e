/*
 * Guards module selection on the maintenance main page. When modulesListBox changes to one of two
 * restricted module names while the matching registration constants are false, it shows a notice
 * through INotifyService and restores the previous selection. Both services come from the Common
 * Service Locator, and the notifier is resolved once, when the type is first used.
 */
using System;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.ViewModel;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.View
{
    public partial class MaintenanceMainPage
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof (MaintenanceMainPage));
        /// <summary>
        /// This static initializer resolves the service, so the service locator must be set up
        /// before this page type is first touched, and any resolution error appears at that point.
        /// </summary>
        private static readonly INotifyService _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
        public MaintenanceMainPage()
        {
            InitializeComponent();
        }


        private void modulesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With no removed item the index defaults to 0, so if nothing was selected before,
                // a blocked pick falls back to the first item.
                var indexRemoved = (e.RemovedItems.Count==0)?0:modulesListBox.Items.IndexOf(e.RemovedItems[0]);
                //添加一个验证 如果 选择的行是 轨道 需要判断是否是H3C或者渠道工程师
                var indexChanged = (e.AddedItems.Count == 0) ? 0 : modulesListBox.Items.IndexOf(e.AddedItems[0]);              
                if (indexRemoved != indexChanged)
                {
                    // The view model instance is resolved here but not kept.
                    ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();
                    // The first name stays blocked unless IS_ZALMETIX_REGEDIT or
                    // IS_CHANNEL_REGEDIT is true, while the second name below needs
                    // IS_ZALMETIX_REGEDIT.
                    if ((e.AddedItems[0] as TabItemList).TabItemName == "轨道交通" && Common.Utils.Constants.IS_ZALMETIX_REGEDIT == false && Common.Utils.Constants.IS_CHANNEL_REGEDIT == false)
                    {
                        // 要提示的信息
                        _notifyService.ShowInfo("该功能仅供星级渠道工程师或H3C工程师使用！", "通知");
                        // The handler is detached while the old index is restored, so the restore
                        // does not re-enter this method and run the checks again.
                        modulesListBox.SelectionChanged -= modulesListBox_SelectionChanged;
                        modulesListBox.SelectedIndex = indexRemoved;
                        modulesListBox.SelectionChanged += modulesListBox_SelectionChanged;
                    }
                    if ((e.AddedItems[0] as TabItemList).TabItemName == "H3C服务器巡检" && Common.Utils.Constants.IS_ZALMETIX_REGEDIT == false)
                    {
                        // 要提示的信息
                        _notifyService.ShowInfo("该功能仅供H3C工程师使用！", "通知");
                        modulesListBox.SelectionChanged -= modulesListBox_SelectionChanged;
                        modulesListBox.SelectedIndex = indexRemoved;
                        modulesListBox.SelectionChanged += modulesListBox_SelectionChanged;
                    }
                   
                }

            }
            catch (Exception ex)
            {

                Lgr.Error(ex);
            }

        }
    }
}
