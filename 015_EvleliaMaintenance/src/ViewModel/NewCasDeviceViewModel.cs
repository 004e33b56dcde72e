/*
 * Backs a modal dialog that collects a new device's name, address, admin-access flag and SSH
 * credentials, checks them, and closes the window with a true or false dialog result. The owning
 * code constructs the view model with its services, then calls InitParam with the window before
 * each showing. InitParam clears the inputs only when the diagnostic flag changes. ConfirmCommand
 * packs the inputs into an AddUpdateItemBatch through ResultDevice and SshVm.ResultSsh, passes it
 * to the validate service, checks the port, and only then sets DialogResult to true. An exception
 * on that path is logged and shown as an error, and the dialog stays open; CloseCommand sets the
 * result to false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Evlelia.Common.Model.DbMap;
using Microsoft.Practices.ServiceLocation;
using log4net;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using Evlelia.Common;
using Evlelia.Common.Utils.Secret;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services.Inerfaces;
using System.Windows.Interop;
using System.Text.RegularExpressions;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.ViewModel
{
    public class NewCasDeviceViewModel : ViewModelBase
    {
        /// <summary>
        /// Public and initialised to SSH; the ConnectionType property reads it, OnConfirmCommand
        /// branches on it, and ResultDevice maps it to LoginMode through Mapper.ToShort.
        /// </summary>
        public ConnectionType _connectionType = ConnectionType.SSH;

        private string _title = string.Empty;
        private string _deviceName = string.Empty;
        private string _deviceAddress = string.Empty;
        private bool _isAdminEnable;
        private bool? _isSecuDiag = null;

        /// <summary>
        /// Matches digits only, and it also matches the empty string, which ValidatePort rejects
        /// with an earlier check.
        /// </summary>
        const string numberReg = "^[0-9]*$";
        const int maxPort = 65535;
        const int minPort = 1;

        /// <summary>
        /// These fields are static, so each constructor call replaces the services used by every
        /// instance of this class.
        /// </summary>
        private static INotifyService _notifyService;
        private static IPlatDataService _platDataService;
        private static IValidateService _validateService;


        #region constructors
        /// <summary>
        /// Seeds the form with port 22 and a fresh SSH sub-view-model whose user name and password
        /// are empty.
        /// </summary>
        public NewCasDeviceViewModel(INotifyService notifyService, IPlatDataService platDataService, IValidateService validateService)
        {
            _notifyService = notifyService;
            _platDataService = platDataService;
            _validateService = validateService;
            //子窗体ViewModel初始化
            SshVm = new SshConnectionForCasViewModel(null);
            DevicePort = "22";
            SshVm.UserName = "";
            SshVm.Password = "";
        }

        /// <summary>
        /// Supplies the window that the close and minimize commands act on; without it they do
        /// nothing. The inputs are cleared only when isSecuDiag differs from the stored value. The
        /// stored value starts as null, so a first call with false clears them, and a later call
        /// again with false keeps what was typed before. DevicePort is not reset here.
        /// </summary>
        public void InitParam(Window window, bool? isSecuDiag, string title = "")
        {
            Win = window;
            Title = title;
            if (IsSecuDiag != isSecuDiag)
            {
                IsSecuDiag = isSecuDiag;
                DeviceName = string.Empty;
                DeviceAddress = string.Empty;
                SshVm = new SshConnectionForCasViewModel(null);
                SshVm.UserName = "";
                SshVm.Password = "";
            }
        }
        #endregion

        #region binding objects
        public Window Win
        {
            get;
            private set;
        }
        public ConnectionType ConnectionType { get { return _connectionType; } }
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }
        public string DeviceName
        {
            get { return _deviceName; }
            set { Set(() => DeviceName, ref _deviceName, value); }
        }
        public string DeviceAddress
        {
            get { return _deviceAddress; }
            set { Set(() => DeviceAddress, ref _deviceAddress, value); }
        }
        public bool IsAdminEnable
        {
            get { return _isAdminEnable; }
            set { Set(() => IsAdminEnable, ref _isAdminEnable, value); }
        }
        public bool? IsSecuDiag
        {
            get { return _isSecuDiag; }
            set { Set(() => IsSecuDiag, ref _isSecuDiag, value); }
        }

        private string _devicePort = string.Empty;
        public string DevicePort
        {
            get { return _devicePort; }
            set { Set(() => DevicePort, ref _devicePort, value); }
        }

        private ObservableCollection<string> _availableComPorts = null;
        public ObservableCollection<string> AvailableComPorts
        {
            get { return _availableComPorts; }
            internal set { Set(() => AvailableComPorts, ref _availableComPorts, value); }
        }
        private SshConnectionForCasViewModel _sshVm = null;
        public SshConnectionForCasViewModel SshVm
        {
            get { return _sshVm; }
            internal set { Set(() => SshVm, ref _sshVm, value); }
        }
        public List<string> DeviceTypes { get { return Mapper.DeviceTypesString; } }
        private string _selectedConnectionType = "SSH";
        public string SelectedConnectionType
        {
            get { return _selectedConnectionType; }
            set { Set(() => SelectedConnectionType, ref _selectedConnectionType, value); }
        }

        public bool IsConsoleConnection { get { return false; } }
        public bool IsConnectionNotCom { get { return ConnectionType != ConnectionType.COM; } }
        /// <summary>
        /// When ConnectionType is SSH, reading this property also sets DevicePort back to 22 as a
        /// side effect of the get.
        /// </summary>
        public bool IsSshConnection 
        { 
            get 
            {
                if (ConnectionType == ConnectionType.SSH) 
                {
                    DevicePort = "22";
                    return true;
                }
                return false;
            } 
        }
        #endregion

        #region Commands
        private RelayCommand _selectionChangedCommand = null;


        public RelayCommand SelectionChangedCommand
        {
            get
            {
                // Created on first access and cached, like the other commands below.
                return _selectionChangedCommand ?? (_selectionChangedCommand = new RelayCommand(() =>
                {
                    if (IsConsoleConnection) { IsAdminEnable = false; }

                }));
            }
        }


        private RelayCommand _confirmCommand = null;
        public RelayCommand ConfirmCommand
        {
            get { return _confirmCommand ?? (_confirmCommand = new RelayCommand(OnConfirmCommand)); }
        }
        private RelayCommand _minimizeCommand = null;
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    // Skipped when InitParam has not supplied a window.
                    if (Win != null) { System.Windows.SystemCommands.MinimizeWindow(Win); }

                }));
            }
        }

        private RelayCommand _closeCommand = null;


        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    CloseView(false);
                }));
            }
        }
        #endregion

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(NewCasDeviceViewModel));


        /// <summary>
        /// ValidateBatch checks the batch built from the current inputs. For SSH or UNKNOWN
        /// connections, the address is then trimmed in place and the port is checked. A failure
        /// thrown by any of these steps lands in the catch below, which shows the message and
        /// leaves the window open, so CloseView(true) runs only after every check passes.
        /// </summary>
        private void OnConfirmCommand()
        {
            try
            {
                //validate
                var batch = CreateBatchFromConfig();
                _validateService.ValidateBatch(batch);
                if (this.ConnectionType == ConnectionType.SSH || this.ConnectionType == ConnectionType.UNKNOWN)
                {
                    // Writes the trimmed address back to the bound property; ResultDevice trims IP
                    // again on its own.
                    DeviceAddress = DeviceAddress.Trim();
                    ValidatePort(DevicePort.Trim());
                }
                //正常界面不支持Console
                if (IsSecuDiag == false && IsConsoleConnection)
                {
                    _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage("maintenance_diag_does_not_support_com_connection"), "通知");
                    return;
                }
                //add device button,确认连接
                CloseView(true);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(ex.Message, "错误");
            }

        }
        /// <summary>
        /// Builds a new Device on every read from the current inputs, trimming the address and
        /// mapping ConnectionType to LoginMode through Mapper.ToShort.
        /// </summary>
        public Device ResultDevice
        {
            get
            {
                Device de = new Device
                {
                    DeviceName = this.DeviceName,
                    IP = this.DeviceAddress.Trim(),
                    AdminAccessEnabled = IsAdminEnable,
                    LoginMode = Mapper.ToShort(ConnectionType)
                };
                return de;
            }
        }
        /// <summary>
        /// The batch carries an empty string, the device from ResultDevice and the SSH settings
        /// from SshVm in their argument slots, and null in the remaining ones.
        /// </summary>
        private Common.Model.AddUpdateItemBatch CreateBatchFromConfig()
        {
            var tSSH = SshVm.ResultSsh;
            var newCase = new AddUpdateItemBatch(string.Empty, ResultDevice, null, tSSH, null, null, null);
            return newCase;
        }
        /// <summary>
        /// Builds a config from the trimmed address with the mode fixed to ssh, and takes the
        /// credentials and port from SshVm rather than from DevicePort.
        /// </summary>
        private DeviceCommuniactionModule.DeviceCommuniactionConfig CreateDeviceCommunicationConfig()
        {
            DeviceCommuniactionModule.DeviceCommuniactionConfig config = new DeviceCommuniactionModule.DeviceCommuniactionConfig()
            {
                Ip = (DeviceAddress).Trim()
            };
            config.Mode = "ssh";
            config.Username = SshVm.UserName;
            config.Password = SshVm.Password;
            config.Port = SshVm.Port.ToString();
            return config;
        }

        /// <summary>
        /// Checks the trimmed address and then the SSH settings through the validate service.
        /// </summary>
        private void ValidateConnection()
        {
            _validateService.ValidateIpAddress(DeviceAddress.Trim());
            _validateService.ValidateSsh(SshVm.ResultSsh);
        }

        private void SetDeviceName(string re)
        {
            DeviceName = re;
        }
        /// <summary>
        /// Setting DialogResult on a window shown with ShowDialog closes it and hands the value
        /// back to the caller; with no window nothing happens.
        /// </summary>
        private void CloseView(bool re)
        {
            Lgr.Debug("closing view");
            if (Win != null)
            {
                Win.DialogResult = re;
            }
        }

        /// <summary>
        /// Runs three checks in order, each throwing its own error code: blank input, then
        /// non-digits, then the range 1 to 65535. For example, 80 passes, 0 fails the range check
        /// and 8a fails the digit check. A value such as 99999999999 passes the digit check but is
        /// too large for int, so TryParse fails and the range error is raised.
        /// </summary>
        private void ValidatePort(string devicePortPara)
        {
            if (string.IsNullOrWhiteSpace(devicePortPara))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.VALIDATE_PORTNULL_ERROR);
            }
            if (!Regex.IsMatch(devicePortPara, numberReg))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.VALIDATE_PORTNOTNUM_ERROR);
            }
            int p;
            if (!int.TryParse(devicePortPara, out p) || p < minPort || p > maxPort)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.VALATE_PORTEXCEEDAREA_ERROR);
            }
        }
    }
}
