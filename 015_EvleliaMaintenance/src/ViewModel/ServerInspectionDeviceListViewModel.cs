/*
 * Supplies a dialog with a fixed list of four device type names, built in the constructor, along
 * with a title and the window the dialog lives in. InitParam stores the window and title. The
 * minimize and close commands act on that window, and neither does anything until InitParam has
 * set it.
 */
using GalaSoft.MvvmLight;
using log4net;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.Maintenance.ViewModel
{
    public class ServerInspectionDeviceListViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ServerInspectionDeviceListViewModel));

        /// <summary>
        /// Each row carries only a type name string.
        /// </summary>
        public class DeviceDetail
        {
            public string DeviceType { get; set; }
        }

        private ObservableCollection<DeviceDetail> _serverInspectionDeviceList;
        public ObservableCollection<DeviceDetail> ServerInspectionDeviceList 
        { 
            get
            {
                return _serverInspectionDeviceList;        
            }
            set
            {
                // Set raises PropertyChanged only when a different collection is assigned.
                Set(()=>ServerInspectionDeviceList,ref _serverInspectionDeviceList,value);
            }
        }


        public ServerInspectionDeviceListViewModel()
        {
            // The list is filled once here; nothing in this class adds or removes entries later.
            ServerInspectionDeviceList = new ObservableCollection<DeviceDetail> 
            { 
                new DeviceDetail{ DeviceType="R2600 G3"},
                new DeviceDetail{ DeviceType="R2700 G3"},
                new DeviceDetail{ DeviceType="R4700 G3"},
                new DeviceDetail{ DeviceType="R4900 G3"}
            };
        }

        public Window Win { get; private set; }
        

        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            set { Set("Title", ref _title, value); }
        }
        /// <summary>
        /// The window must be set here before the minimize or close commands have any effect.
        /// </summary>
        public void InitParam(Window window, string title)
        {
            Win = window;
            Title = title;
        }


        /// <summary>
        /// Setting DialogResult to false ends a ShowDialog call on that window and closes it.
        /// </summary>
        private void CloseView(bool re)
        {
            Lgr.Debug("closing view");
            if (Win != null)
            {
                Win.DialogResult = re;
            }
        }


        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Created on first read and then reused for every later read.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        System.Windows.SystemCommands.MinimizeWindow(Win);
                    }
                }));
            }
        }


        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                // Close always passes false, so the dialog never reports a positive result from
                // here.
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    CloseView(false);
                }));
            }
        }
    }
}
