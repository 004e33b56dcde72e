using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Maintenance.View;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.ServicesExport.Interface;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// Server inspection tab. Of the inspection, the module holds the supported-model list
    /// (ServerInspectionDeviceListViewModel), the check-log and export windows' view models and the
    /// result models, but no way to inspect a server (no service, protocol or command): the tab shows
    /// the supported models.
    /// </summary>
    public partial class ServerInspectionViewModel : ViewModelBase
    {
        private RelayCommand _showDeviceListCommand;
        public RelayCommand ShowDeviceListCommand
        {
            get
            {
                return _showDeviceListCommand ?? (_showDeviceListCommand = new RelayCommand(() =>
                {
                    var win = new ServerInspectionDeviceListView();
                    ((ServerInspectionDeviceListViewModel)win.DataContext).InitParam(win, "支持巡检的服务器型号");
                    ServiceLocator.Current.GetInstance<INotifyService>().ShowPopupEx(win);
                }));
            }
        }
    }
}
