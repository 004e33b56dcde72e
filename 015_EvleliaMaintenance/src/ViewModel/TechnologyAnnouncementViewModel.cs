/*
 * Drives the online and offline flow of a multi-step technical bulletin check. Step one fills the
 * checked device list in one of three ways: by picking stored devices, by defining a temporary
 * device, or by defining a temporary CAS host. GoToNextStep and StartCheck each set a busy flag
 * and then start their work on a background thread held in the shared thread field. Stop only
 * raises the isStop flag. Every step-one command first checks isNextStep, isChecking, isExporting
 * and StepThreeResult, so a new selection cannot start while a run is under way. ReviewResult and
 * the two full-screen commands rebuild or show the collected results.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using System;
using System.Collections.Generic;
using System.Windows;
using Evlelia.Common.Model.DbMap;
using Evlelia.Maintenance.View;
using Evlelia.Common.Model.CustomException;
using System.Threading;
using Evlelia.Maintenance.Model;
using Evlelia.Common.Utils;
using Evlelia.Common.Model.LocalResource;
using System.Windows.Threading;
using Evlelia.Common.Model;
using System.Windows.Documents;
using Evlelia.Maintenance.ViewModel.ConnectionViewModel;
using Evlelia.Common;
using Evlelia.DeviceCommuniactionModule;
using System.Diagnostics;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class TechnologyAnnouncementViewModel : ViewModelBase
    {
        #region IsSelectAnnounceLibraryEabled
        /// <summary>
        /// Bindable flag for whether the bulletin library selector is enabled; the property name is
        /// used as it stands.
        /// </summary>
        public bool IsSelectAnnounceLibraryEabled
        {
            get
            {
                return _isSelectAnnounceLibraryEabled;
            }
            set
            {
                // MVVM Light's Set writes the backing field and raises PropertyChanged only when
                // the new value differs from the stored one, so assigning an unchanged value does
                // not notify bound controls.
                Set(() => this.IsSelectAnnounceLibraryEabled, ref _isSelectAnnounceLibraryEabled, value);
            }
        }
        #endregion

        #region IsQueryCollectEnabled
        /// <summary>
        /// Bindable flag that enables or disables the query-collect control in the view.
        /// </summary>
        public bool IsQueryCollectEnabled
        {
            get
            {
                return _isQueryCollectEnabled;
            }
            set
            {
                Set(() => this.IsQueryCollectEnabled, ref _isQueryCollectEnabled, value);
            }
        }
        #endregion

        #region SelectedTechAnnoName
        /// <summary>
        /// Name of the bulletin set chosen by the user, exposed for binding and change
        /// notification.
        /// </summary>
        public string SelectedTechAnnoName
        {
            get
            {
                return _selectedTechAnnoName;
            }
            set
            {
                Set(() => this.SelectedTechAnnoName, ref _selectedTechAnnoName, value);
            }
        }
        #endregion

        #region StepOneSelectDeviceCommand
        /// <summary>
        /// Step-one command for picking existing stored devices from a popup list.
        /// </summary>
        public RelayCommand StepOneSelectDeviceCommand
        {
            get
            {
                // The null-coalescing assignment builds the RelayCommand on first access and
                // caches it in the field, so every later binding gets the same instance.
                return _stepOneSelectDeviceCommand
                       ?? (_stepOneSelectDeviceCommand = new RelayCommand(
                                                     () =>
                                                     {
                                                         try
                                                         {

                                                             // The guards run in a fixed order: pending next
                                                             // step, running check, running export, a device
                                                             // still being checked, and finally the step-three
                                                             // state. Only the first guard that matches shows its
                                                             // notice, and the command then returns without
                                                             // changing the selection.
                                                             if (isNextStep == true)
                                                             {
                                                                 string nextStepStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION);
                                                                 // Only the text after the first comma of the
                                                                 // localized message is shown. For "code,text",
                                                                 // IndexOf returns 4, so Substring(5) yields "text".
                                                                 // With no comma, IndexOf returns -1, so Substring(0)
                                                                 // shows the whole message.
                                                                 _notifyService.ShowInfo(nextStepStr.Substring(nextStepStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }
                                                             if (isChecking == true)
                                                             {
                                                                 string checkingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                                                                 _notifyService.ShowInfo(checkingStr.Substring(checkingStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }
                                                             if (isExporting == true)
                                                             {
                                                                 string exportingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                                                 _notifyService.ShowInfo(exportingStr.Substring(exportingStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }

                                                             // A device blocks reselection only when its link
                                                             // state is anything other than UnConnected and its
                                                             // check state is still Checking. A disconnected
                                                             // device that is marked Checking does not block.
                                                             if (CheckedDevices != null && CheckedDevices.Count > 0)
                                                             {
                                                                 foreach (var device in CheckedDevices)
                                                                 {
                                                                     if (device.DeviceLinkState != (int)DeviceLinkStateEnum.UnConnected && device.DeviceTechAnnoCheckState == (int)DeviceTechAnnoCheckStateEnum.Checking)
                                                                     {
                                                                         _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_HANDLETECHANNO_BUSY), "通知");
                                                                         return;
                                                                     }

                                                                 }
                                                             }
                                                             // A report export still running (step three Running)
                                                             // also blocks; unlike the guards above, this one shows
                                                             // the full localized message.
                                                             if (StepThreeResult == StepThreeResultEnum.Running)
                                                             {
                                                                 string exportingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                                                 _notifyService.ShowInfo(exportingStr, "通知");
                                                                 return;
                                                             }

                                                             bool ok = false;
                                                             // A temporary device name means the last step one
                                                             // built a temporary device or CAS host. Replacing it
                                                             // with stored devices needs explicit confirmation,
                                                             // and declining leaves the earlier choice untouched.
                                                             if (string.IsNullOrWhiteSpace(NewTempDeviceCompositeName) == false)
                                                             {
                                                                 ok = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearTempDeviceTip"), "请确认");
                                                                 if (ok)
                                                                 {
                                                                     // Clearing both composite names before
                                                                     // InitDataForGotoNextStepCommand means the next-step
                                                                     // data is reset against an empty temporary
                                                                     // selection.
                                                                     NewTempDeviceCompositeName = "";
                                                                     NewCasDeviceCompositeName = "";
                                                                     InitDataForGotoNextStepCommand();
                                                                 }
                                                                 else
                                                                 {
                                                                     return;
                                                                 }
                                                             }
                                                             // From here on the selection is treated as stored
                                                             // devices, so neither temporary flag may stay set
                                                             // from an earlier run.
                                                             isTempDevice = false;
                                                             isTempCas = false;
                                                             SelectDeviceListView selectDeviceListView = new SelectDeviceListView();
                                                             // The as cast yields null if the view's DataContext
                                                             // is some other type. The InitParam call below would
                                                             // then throw, and the general catch would mark step
                                                             // one as failed.
                                                             SelectDeviceListViewModel selectDeviceListViewModel = selectDeviceListView.DataContext as SelectDeviceListViewModel;

                                                             string msg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_selectedTip");
                                                             string repeatSelectmsg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_repeaterSelectedTp");
                                                             // The first-time prompt is used when nothing is
                                                             // selected yet and the reselection prompt is used
                                                             // otherwise. The current checkedDevices list is
                                                             // passed in along with the prompt.
                                                             selectDeviceListViewModel.InitParam(selectDeviceListView, checkedDevices == null || checkedDevices.Count == 0 ? msg : repeatSelectmsg, checkedDevices);
                                                             // ShowPopupEx returns true only when the popup is
                                                             // confirmed. On cancel nothing below runs, so the
                                                             // earlier selection and step result stay as they
                                                             // were.
                                                             bool res = _notifyService.ShowPopupEx(selectDeviceListView);
                                                             if (res)
                                                             {
                                                                 // Leftover data from an earlier step-one pass is
                                                                 // cleared before the new selection is applied.
                                                                 InitDirtyDataForRepeatStepOne();
                                                                 // The composite display names are built from the
                                                                 // children the popup reports as checked.
                                                                 SetCheckedDevChildrenCompositeNames(selectDeviceListViewModel.CheckedDevChildren);

                                                                 // Confirming the popup with nothing selected gives
                                                                 // blank names, so Next stays as it was and
                                                                 // StepOneResult is not set to Success.
                                                                 if (string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames) == false)
                                                                 {
                                                                     IsNextStepEnabled = true;
                                                                     StepOneResult = StepResultEnum.Success;
                                                                 }
                                                             }

                                                         }
                                                         catch (EvleliaException hex)
                                                         {
                                                             // Both catches log the exception text and show the
                                                             // same localized failure code. The user sees no
                                                             // difference between a EvleliaException and any other
                                                             // error here.
                                                             Lgr.Error(hex.Message);
                                                             StepOneResult = StepResultEnum.Fail;
                                                             StepOneFailString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SELECT_EXISTEDDEVICE_FAILED);
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             Lgr.Error(ex.Message);
                                                             StepOneResult = StepResultEnum.Fail;
                                                             StepOneFailString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SELECT_EXISTEDDEVICE_FAILED);
                                                         }
                                                     }));
            }
        }
        #endregion

        /// <summary>
        /// Records one usage entry for this module through _userRecordService. The module id is
        /// looked up by name, and the fixed account name, account type and current version come
        /// from Constants.
        /// </summary>
        private void UserDataRecordThread()
        {
            _userRecordService.RecordUserData("module_data", Constants.BiaoGanAccountName,
              Constants.BiaoGanAccountType, _userRecordService.GetModuleID("技术公告"), "null", Constants.CURR_VERSION);
        }

        #region StepOneCreateTempDeviceCommand
        /// <summary>
        /// Step-one command that defines a single temporary device from a popup and makes it the
        /// only checked device.
        /// </summary>
        public RelayCommand StepOneCreateTempDeviceCommand
        {
            get
            {
                return _stepOneCreateTempDeviceCommand
                       ?? (_stepOneCreateTempDeviceCommand = new RelayCommand(
                                                     () =>
                                                     {
                                                         // obj is a new local object that is handed to
                                                         // DeleteResouce in both catch blocks.
                                                         object obj = new object();
                                                         try
                                                         {
                                                             // Same guard order and same busy notices as the
                                                             // stored-device command.
                                                             if (isNextStep == true)
                                                             {
                                                                 string nextStepStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION);
                                                                 _notifyService.ShowInfo(nextStepStr.Substring(nextStepStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }
                                                             if (isChecking == true)
                                                             {
                                                                 string checkingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                                                                 _notifyService.ShowInfo(checkingStr.Substring(checkingStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }
                                                             if (isExporting == true)
                                                             {
                                                                 string exportingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                                                 _notifyService.ShowInfo(exportingStr.Substring(exportingStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }

                                                             if (CheckedDevices != null && CheckedDevices.Count > 0)
                                                             {
                                                                 foreach (var device in CheckedDevices)
                                                                 {
                                                                     if (device.DeviceLinkState != (int)DeviceLinkStateEnum.UnConnected && device.DeviceTechAnnoCheckState == (int)DeviceTechAnnoCheckStateEnum.Checking)
                                                                     {
                                                                         _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_HANDLETECHANNO_BUSY), "通知");
                                                                         return;
                                                                     }

                                                                 }
                                                             }
                                                             if (StepThreeResult == StepThreeResultEnum.Running)
                                                             {
                                                                 string exportingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                                                 _notifyService.ShowInfo(exportingStr, "通知");
                                                                 return;
                                                             }

                                                             bool ok = false;
                                                             // This path asks for confirmation when stored
                                                             // devices are already selected, not when a temporary
                                                             // device already exists. An earlier temporary device
                                                             // is simply replaced.
                                                             if (string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames) == false)
                                                             {
                                                                 ok = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearExistedDeviceTip"), "请确认");
                                                                 if (ok)
                                                                 {
                                                                     CheckedDevChildrenCompositeNames = "";
                                                                     NewTempDeviceCompositeName = "";
                                                                     NewCasDeviceCompositeName = "";
                                                                     StepOneSuccessString = "";
                                                                     // Clear empties the existing list in place. Any
                                                                     // other holder of that list reference sees it become
                                                                     // empty too.
                                                                     checkedDevices.Clear();
                                                                     InitDataForGotoNextStepCommand();
                                                                 }
                                                                 else
                                                                 {
                                                                     return;
                                                                 }
                                                             }

                                                             // The dialog is kept in the tempDeviceWin field
                                                             // instead of a local variable, so it stays reachable
                                                             // after the popup closes.
                                                             tempDeviceWin = new NewTempDeviceView();
                                                             NewTempDeviceViewModel newTempDeviceViewModel = tempDeviceWin.DataContext as NewTempDeviceViewModel;
                                                             string msg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_createTempDeviceTip");
                                                             // The popup is opened with a null device and false
                                                             // as its last argument, together with the
                                                             // create-temporary-device prompt.
                                                             newTempDeviceViewModel.InitParam(tempDeviceWin, null, msg, false);
                                                             bool res = _notifyService.ShowPopupEx(tempDeviceWin);
                                                             if (res)
                                                             {
                                                                 InitDirtyDataForRepeatStepOne();

                                                                 // The dialog's values are copied one property at a
                                                                 // time into tempDeviceVm, which the class keeps
                                                                 // beyond the dialog's lifetime.
                                                                 tempDeviceVm.SelectedConnectionType = newTempDeviceViewModel.SelectedConnectionType;

                                                                 // The Telnet, SSH and console view models are new
                                                                 // instances, created with a null argument and then
                                                                 // filled field by field. tempDeviceVm therefore
                                                                 // holds none of the dialog's own connection view
                                                                 // models.
                                                                 tempDeviceVm.TelnetVm = new TelnetConnectionViewModel(null);
                                                                 tempDeviceVm.TelnetVm.UserName = newTempDeviceViewModel.TelnetVm.UserName;
                                                                 tempDeviceVm.TelnetVm.Password = newTempDeviceViewModel.TelnetVm.Password;
                                                                 tempDeviceVm.TelnetVm.AdminPassword = newTempDeviceViewModel.TelnetVm.AdminPassword;

                                                                 tempDeviceVm.SshVm = new SshConnectionViewModel(null);
                                                                 tempDeviceVm.SshVm.UserName = newTempDeviceViewModel.SshVm.UserName;
                                                                 tempDeviceVm.SshVm.Password = newTempDeviceViewModel.SshVm.Password;
                                                                 tempDeviceVm.SshVm.AdminPassword = newTempDeviceViewModel.SshVm.AdminPassword;

                                                                 tempDeviceVm.ComVm = new ConsoleConnectionViewModel(null);
                                                                 tempDeviceVm.ComVm.Port = newTempDeviceViewModel.ComVm.Port;
                                                                 tempDeviceVm.ComVm.SelectedBaudRate = newTempDeviceViewModel.ComVm.SelectedBaudRate;
                                                                 tempDeviceVm.ComVm.SelectedDataBits = newTempDeviceViewModel.ComVm.SelectedDataBits;
                                                                 tempDeviceVm.ComVm.SelectedParity = newTempDeviceViewModel.ComVm.SelectedParity;
                                                                 tempDeviceVm.ComVm.SelectedStopBits = newTempDeviceViewModel.ComVm.SelectedStopBits;

                                                                 // The port is copied for every connection type. Only
                                                                 // the address depends on the connection type.
                                                                 tempDeviceVm.DevicePort = newTempDeviceViewModel.DevicePort;
                                                                 // This branch reads ConnectionType after
                                                                 // SelectedConnectionType was copied above. For a
                                                                 // serial connection the address is stored as an
                                                                 // empty string, whatever was typed in the dialog.
                                                                 if (tempDeviceVm.ConnectionType == ConnectionType.Serial)
                                                                 {
                                                                     tempDeviceVm.DeviceAddress = "";
                                                                 }
                                                                 else
                                                                 {
                                                                     tempDeviceVm.DeviceAddress = newTempDeviceViewModel.DeviceAddress;
                                                                 }
                                                                 tempDeviceVm.DeviceName = newTempDeviceViewModel.DeviceName;

                                                                 // The proxy and admin switches are copied here and
                                                                 // read back below through tempDeviceVm.ResultDevice
                                                                 // when the Device object is built.
                                                                 tempDeviceVm.IsProxyEnabled = newTempDeviceViewModel.IsProxyEnabled;
                                                                 tempDeviceVm.IsAdminEnable = newTempDeviceViewModel.IsAdminEnable;
                                                                 tempDeviceVm.SelectedDeviceType = newTempDeviceViewModel.SelectedDeviceType;
                                                                 // The proxy list is rebuilt from ResultProxies as
                                                                 // new DeviceProxy objects. Each keeps its level,
                                                                 // type, login mode, address, port and credentials,
                                                                 // and gets the fixed id -20 that the device below
                                                                 // also uses.
                                                                 List<Evlelia.Common.Model.DbMap.DeviceProxy> ps = new List<Evlelia.Common.Model.DbMap.DeviceProxy>();
                                                                 foreach (var p in newTempDeviceViewModel.ProxiesVm.ResultProxies)
                                                                 {
                                                                     // The DeviceProxy namespace is written out in full
                                                                     // on this line and on the list above.
                                                                     Evlelia.Common.Model.DbMap.DeviceProxy dp = new Evlelia.Common.Model.DbMap.DeviceProxy(-20L, p.ProxyLevel, p.ProxyType, p.LoginMode, p.IP, p.Port, p.UserName, p.Password);
                                                                     ps.Add(dp);
                                                                 }
                                                                 tempDeviceVm.ProxiesVm = new ProxiesViewModel(ps, null);
                                                                 // The Device gets -20 for both ids, its name and
                                                                 // address from tempDeviceVm, and its login mode,
                                                                 // proxy and admin flags from
                                                                 // tempDeviceVm.ResultDevice. It also gets the
                                                                 // current time and a device type converted from the
                                                                 // selected type string by Mapper.
                                                                 tempDevice = new Evlelia.Common.Model.DbMap.Device(-20L, -20L, tempDeviceVm.DeviceName, tempDeviceVm.DeviceAddress, tempDeviceVm.ResultDevice.LoginMode, tempDeviceVm.ResultDevice.ProxyEnabled, tempDeviceVm.ResultDevice.AdminAccessEnabled, DateTime.Now, Mapper.MapDeviceTypeStringToShort(tempDeviceVm.SelectedDeviceType), false, false);
                                                                 // The device itself is flagged as temporary, and the
                                                                 // class-level flags below record that the selection
                                                                 // is a temporary device and not a CAS host.
                                                                 tempDevice.IsTempDevice = true;
                                                                 isTempDevice = true;
                                                                 isTempCas = false;
                                                                 // A fresh list holding only the temporary device
                                                                 // replaces checkedDevices, so after this command
                                                                 // exactly one device is checked.
                                                                 checkedDevices = new List<Evlelia.Common.Model.DbMap.Device>();
                                                                 checkedDevices.Add(tempDevice);
                                                                 // The composite name shown in step one is built from
                                                                 // the new Device object, not from the dialog fields.
                                                                 NewTempDeviceCompositeName = GetDeviceCompositeName(tempDevice);

                                                                 // Step one counts as successful only when a
                                                                 // non-blank composite name was produced.
                                                                 if (string.IsNullOrWhiteSpace(NewTempDeviceCompositeName) == false)
                                                                 {
                                                                     IsNextStepEnabled = true;
                                                                     StepOneResult = StepResultEnum.Success;
                                                                 }
                                                             }
                                                         }
                                                         catch (EvleliaException ex)
                                                         {
                                                             // For a EvleliaException the error code is looked up
                                                             // as a localized message and used both for the log
                                                             // entry and for the step-one failure text.
                                                             Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                             StepOneResult = StepResultEnum.Fail;
                                                             StepOneFailString = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                                                             DeleteResouce(obj);
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.Message));
                                                             StepOneResult = StepResultEnum.Fail;
                                                             StepOneFailString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SELECT_TEMPDEVICE_FAILED);
                                                             DeleteResouce(obj);
                                                         }
                                                     }));
            }
        }
        #endregion

        #region StepOneCreateCasDeviceCommand
        /// <summary>
        /// Step-one command that defines a temporary CAS host from a popup and makes it the only
        /// checked device.
        /// </summary>
        public RelayCommand StepOneCreateCasDeviceCommand
        {
            get
            {
                return _stepOneCreateCasDeviceCommand
                       ?? (_stepOneCreateCasDeviceCommand = new RelayCommand(
                                                     () =>
                                                     {
                                                         // As in the temporary-device command, this local
                                                         // object is passed to DeleteResouce in the catch
                                                         // blocks.
                                                         object obj = new object();
                                                         try
                                                         {
                                                             // Same guard order and same busy notices as the
                                                             // other two step-one commands.
                                                             if (isNextStep == true)
                                                             {
                                                                 string nextStepStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION);
                                                                 _notifyService.ShowInfo(nextStepStr.Substring(nextStepStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }
                                                             if (isChecking == true)
                                                             {
                                                                 string checkingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_DEVICE_CHECKING);
                                                                 _notifyService.ShowInfo(checkingStr.Substring(checkingStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }
                                                             if (isExporting == true)
                                                             {
                                                                 string exportingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                                                 _notifyService.ShowInfo(exportingStr.Substring(exportingStr.IndexOf(",") + 1), "通知");
                                                                 return;
                                                             }

                                                             if (CheckedDevices != null && CheckedDevices.Count > 0)
                                                             {
                                                                 foreach (var device in CheckedDevices)
                                                                 {
                                                                     if (device.DeviceLinkState != (int)DeviceLinkStateEnum.UnConnected && device.DeviceTechAnnoCheckState == (int)DeviceTechAnnoCheckStateEnum.Checking)
                                                                     {
                                                                         _notifyService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_HANDLETECHANNO_BUSY), "通知");
                                                                         return;
                                                                     }
                                                                 }
                                                             }
                                                             if (StepThreeResult == StepThreeResultEnum.Running)
                                                             {
                                                                 string exportingStr = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_EXPORT_REPORTING);
                                                                 _notifyService.ShowInfo(exportingStr, "通知");
                                                                 return;
                                                             }

                                                             bool ok = false;
                                                             // Two confirmations can follow. The first clears the
                                                             // CheckedDevChildrenCompositeNames value that the
                                                             // second one tests. So when both a temporary name
                                                             // and stored names exist, confirming the first
                                                             // dialog means the second never appears.
                                                             if (string.IsNullOrWhiteSpace(NewTempDeviceCompositeName) == false)
                                                             {
                                                                 ok = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearTempDeviceTip"), "请确认");
                                                                 if (ok)
                                                                 {
                                                                     // This reset also clears
                                                                     // CheckedDevChildrenCompositeNames, which the
                                                                     // temporary-device command's reset leaves alone.
                                                                     NewCasDeviceCompositeName = "";
                                                                     NewTempDeviceCompositeName = "";
                                                                     CheckedDevChildrenCompositeNames = "";
                                                                     StepOneSuccessString = "";
                                                                     checkedDevices.Clear();
                                                                     InitDataForGotoNextStepCommand();
                                                                 }
                                                                 else
                                                                 {
                                                                     return;
                                                                 }
                                                             }
                                                             // This stage is reached only when no temporary name
                                                             // was set, or when that name was already cleared
                                                             // above. Declining either dialog ends the command
                                                             // with the earlier selection kept.
                                                             bool ok1 = false;
                                                             if (string.IsNullOrWhiteSpace(CheckedDevChildrenCompositeNames) == false)
                                                             {
                                                                 ok1 = _notifyService.ShowConfirm(LocalMessageManager.Instance.GetMessage("maintenance_confirmClearExistedDeviceTip"), "请确认");
                                                                 if (ok1)
                                                                 {
                                                                     CheckedDevChildrenCompositeNames = "";
                                                                     NewTempDeviceCompositeName = "";
                                                                     StepOneSuccessString = "";
                                                                     checkedDevices.Clear();
                                                                     InitDataForGotoNextStepCommand();

                                                                 }
                                                                 else
                                                                 {
                                                                     return;
                                                                 }
                                                             }

                                                             // The CAS dialog is kept in the casDeviceWin field,
                                                             // in the same way the temporary device dialog is
                                                             // kept in tempDeviceWin.
                                                             casDeviceWin = new NewCasDeviceView();
                                                             NewCasDeviceViewModel newTempCasDeviceViewModel = casDeviceWin.DataContext as NewCasDeviceViewModel;
                                                             string msg = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_createCASDeviceTip");
                                                             // This InitParam takes three arguments, with no
                                                             // final flag as in the temporary-device dialog.
                                                             newTempCasDeviceViewModel.InitParam(casDeviceWin, null, msg);
                                                             bool res = _notifyService.ShowPopupEx(casDeviceWin);
                                                             if (res)
                                                             {
                                                                 // Data from an earlier step-one pass is cleared only
                                                                 // after the user confirms the CAS dialog. Cancelling
                                                                 // leaves everything as it was.
                                                                 InitDirtyDataForRepeatStepOne();

                                                                 tempCasDeviceVm.SelectedConnectionType = newTempCasDeviceViewModel.SelectedConnectionType;

                                                                 // Only the SSH user name and password are copied. No
                                                                 // Telnet, console, admin-password or proxy settings
                                                                 // are taken from the CAS dialog.
                                                                 tempCasDeviceVm.SshVm = new SshConnectionForCasViewModel(null);
                                                                 tempCasDeviceVm.SshVm.UserName = newTempCasDeviceViewModel.SshVm.UserName;
                                                                 tempCasDeviceVm.SshVm.Password = newTempCasDeviceViewModel.SshVm.Password;

                                                                 tempCasDeviceVm.DevicePort = newTempCasDeviceViewModel.DevicePort;
                                                                 // As for a temporary device, a serial connection
                                                                 // gets an empty address and every other connection
                                                                 // type keeps the address typed in the dialog.
                                                                 if (tempCasDeviceVm.ConnectionType == ConnectionType.Serial)
                                                                 {
                                                                     tempCasDeviceVm.DeviceAddress = "";
                                                                 }
                                                                 else
                                                                 {
                                                                     tempCasDeviceVm.DeviceAddress = newTempCasDeviceViewModel.DeviceAddress;
                                                                 }
                                                                 tempCasDeviceVm.DeviceName = newTempCasDeviceViewModel.DeviceName;

                                                                 // The admin flag is copied so that
                                                                 // tempCasDeviceVm.ResultDevice can report it when
                                                                 // the Device object is built.
                                                                 tempCasDeviceVm.IsAdminEnable = newTempCasDeviceViewModel.IsAdminEnable;

                                                                 // The CAS Device is built with -20 ids and a fixed
                                                                 // type value of 1, instead of a type mapped from a
                                                                 // selection. Its login mode, proxy and admin flags
                                                                 // come from tempCasDeviceVm.ResultDevice.
                                                                 tempDevice = new Evlelia.Common.Model.DbMap.Device(-20L, -20L, tempCasDeviceVm.DeviceName, tempCasDeviceVm.DeviceAddress, tempCasDeviceVm.ResultDevice.LoginMode, tempCasDeviceVm.ResultDevice.ProxyEnabled, tempCasDeviceVm.ResultDevice.AdminAccessEnabled, DateTime.Now, 1, false, false);
                                                                 tempDevice.IsCASDevice = true;
                                                                 isTempDevice = false;
                                                                 isTempCas = true;
                                                                 // As in the temporary-device path, a new single-item
                                                                 // list replaces checkedDevices.
                                                                 checkedDevices = new List<Evlelia.Common.Model.DbMap.Device>();
                                                                 checkedDevices.Add(tempDevice);
                                                                 // The CAS host's display name goes into
                                                                 // NewTempDeviceCompositeName, the same property the
                                                                 // temporary device uses. That is why the step-one
                                                                 // guards test that one name for both kinds.
                                                                 NewTempDeviceCompositeName = GetDeviceCompositeName(tempDevice);

                                                                 if (string.IsNullOrWhiteSpace(NewTempDeviceCompositeName) == false)
                                                                 {
                                                                     IsNextStepEnabled = true;
                                                                     isTempCas = true;
                                                                     StepOneResult = StepResultEnum.Success;
                                                                 }
                                                             }

                                                         }
                                                         catch (EvleliaException ex)
                                                         {
                                                             // The error handling matches the temporary-device
                                                             // command, including the DeleteResouce call with the
                                                             // local object.
                                                             Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                             StepOneResult = StepResultEnum.Fail;
                                                             StepOneFailString = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                                                             DeleteResouce(obj);
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.Message));
                                                             StepOneResult = StepResultEnum.Fail;
                                                             StepOneFailString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SELECT_TEMPDEVICE_FAILED);
                                                             DeleteResouce(obj);
                                                         }

                                                     }));
            }
        }
        #endregion

        #region GotoNextStepCommand
        /// <summary>
        /// Advances past step one. With IsSelectDeviceChecked true it runs the online step two on a
        /// worker thread; otherwise it opens the offline step two.
        /// </summary>
        public RelayCommand GoToNextStepCommand
        {
            get
            {
                return _goToNextStepCommand
                       ?? (_goToNextStepCommand = new RelayCommand(
                                             () =>
                                             {
                                                 // False means the offline path is used: no thread
                                                 // starts and no busy flag is set.
                                                 if (IsSelectDeviceChecked == true)
                                                 {
                                                     try
                                                     {
                                                         // Next-step data is reset before the busy flag is
                                                         // set and before the worker starts, so the worker
                                                         // always begins from a cleared state.
                                                         InitDataForGotoNextStepCommand();
                                                         // isNextStep is raised before Start, so the step-one
                                                         // guards already refuse changes once the thread is
                                                         // running. On success this command never clears it;
                                                         // it is cleared only in the catch blocks below.
                                                         isNextStep = true;
                                                         // Each call puts a new Thread in the shared thread
                                                         // field. StopCommand acts on whichever thread was
                                                         // stored last.
                                                         thread = new Thread(HandleGotoNextStepCommand);
                                                         thread.Priority = ThreadPriority.Normal;
                                                         thread.Start();
                                                     }
                                                     catch (EvleliaException ex)
                                                     {
                                                         Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                         StepTwoResult = StepTwoResultEnum.Fail;
                                                         StepTwoOperateString = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                                                         isNextStep = false;
                                                     }
                                                     catch (EvleliaDeviceConnException e)
                                                     {
                                                         Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ErrorCode));
                                                         StepTwoResult = StepTwoResultEnum.Fail;
                                                         StepTwoOperateString = LocalMessageManager.Instance.GetMessage(e.ErrorCode);
                                                         isNextStep = false;
                                                     }
                                                     catch (Exception ex)
                                                     {
                                                         Lgr.Error(ex.Message);
                                                         StepTwoResult = StepTwoResultEnum.Fail;
                                                         StepTwoOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.SEARCH_TECHANNOFORDEVICE_FAILED);
                                                         isNextStep = false;
                                                     }
                                                     // Control states are refreshed after every attempt,
                                                     // whether the thread started or one of the catches
                                                     // ran.
                                                     ModifyControlsStatus();
                                                 }
                                                 else
                                                 {
                                                     // Expanding and enabling the offline step two is the
                                                     // only effect of this path.
                                                     ShallExpandOffLineStepTwo = true;
                                                     StepOffLineTwoEnabled = true;
                                                 }

                                             }));
            }
        }
        #endregion

        #region StartCheckCommand
        /// <summary>
        /// Starts the bulletin check by resetting check data, raising isChecking and running
        /// HandleStartCheckCommand on a new worker thread.
        /// </summary>
        public RelayCommand StartCheckCommand
        {
            get
            {
                return _startCheckCommand
                       ?? (_startCheckCommand = new RelayCommand(
                                                     () =>
                                                     {
                                                         try
                                                         {
                                                             // InitDataForStartCheckCommand runs first. If it
                                                             // throws, isChecking is never raised and no thread
                                                             // starts.
                                                             InitDataForStartCheckCommand();
                                                             // While isChecking is true, all three step-one
                                                             // commands show a notice and return instead of
                                                             // changing the selection.
                                                             isChecking = true;
                                                             // The new thread replaces the one stored by
                                                             // GoToNextStepCommand, so Stop from here on refers
                                                             // to the check thread.
                                                             thread = new Thread(HandleStartCheckCommand);
                                                             thread.Priority = ThreadPriority.Normal;
                                                             thread.Start();
                                                         }
                                                         catch (EvleliaException ex)
                                                         {
                                                             Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                             StepTwoResult = StepTwoResultEnum.Fail;
                                                             StepTwoOperateString = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                                                             isChecking = false;
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             Lgr.Error(ex.Message);
                                                             StepTwoResult = StepTwoResultEnum.Fail;
                                                             StepTwoOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECKE_TECHANNOFORDEVICE_FAILED);
                                                             isChecking = false;
                                                         }
                                                     }));
            }
        }
        #endregion

        #region StopCommand
        /// <summary>
        /// Asks the running worker to stop. It does so only by raising the isStop flag; it never
        /// aborts or joins the thread.
        /// </summary>
        public RelayCommand StopCommand
        {
            get
            {
                return _stopCommand
                       ?? (_stopCommand = new RelayCommand(
                                                     () =>
                                                     {
                                                         try
                                                         {
                                                             // With no thread stored, or with an Aborted thread,
                                                             // isStop is not raised. The status text below is
                                                             // still set to the stopping notice.
                                                             if (thread != null)
                                                             {
                                                                 // A thread that has already finished normally has a
                                                                 // state other than Aborted, so it still gets isStop
                                                                 // set and Stop disabled.
                                                                 if (thread.ThreadState != System.Threading.ThreadState.Aborted)
                                                                 {
                                                                     isStop = true;
                                                                     StopEnabled = false;
                                                                 }
                                                             }
                                                             // Step two shows Running with a stopping notice
                                                             // until some other code changes these values.
                                                             StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopRunningTip");
                                                             StepTwoResult = StepTwoResultEnum.Running;
                                                         }
                                                         catch (EvleliaException)
                                                         {
                                                             Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED));
                                                             StepTwoResult = StepTwoResultEnum.Fail;
                                                             StepTwoOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED);
                                                             isChecking = false;
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             Lgr.Error(ex.Message);
                                                             StepTwoResult = StepTwoResultEnum.Fail;
                                                             StepTwoOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.STOP_TECHANNOFORDEVICE_FAILED);
                                                             isChecking = false;
                                                         }
                                                     }));
            }
        }
        #endregion

        #region ReviewResultCommand
        /// <summary>
        /// Reloads earlier check results into the step-three lists. Start Check is disabled for the
        /// whole time the lists are rebuilt.
        /// </summary>
        public RelayCommand ReviewResultCommand
        {
            get
            {
                return _reviewResultCommand
                       ?? (_reviewResultCommand = new RelayCommand(
                                                     () =>
                                                     {
                                                         try
                                                         {
                                                             // Start Check is disabled before any list is touched
                                                             // and is enabled again at the end of the dispatcher
                                                             // delegate, or by the catches below.
                                                             SetStartCheckDisabled();

                                                             // Step three goes back to Default here.
                                                             StepThreeOperateString = "";
                                                             StepThreeResult = StepThreeResultEnum.Default;
                                                             // The checked state of every checked device is reset
                                                             // before the earlier results are loaded.
                                                             ResetCheckedDeviceCheckedStatus();
                                                             // The lists are changed through the application
                                                             // Dispatcher, because bound collections must be
                                                             // modified on the UI thread. Invoke runs the
                                                             // delegate synchronously with an empty argument
                                                             // array.
                                                             Dispatcher dispatcher = Application.Current.Dispatcher;
                                                             dispatcher.Invoke(new Action(() =>
                                                             {
                                                                 // The entries' contents are cleared before the list
                                                                 // itself is emptied, and the observable copy is
                                                                 // emptied too, so nothing from the previous run is
                                                                 // left.
                                                                 ClearTechAnnoListContetn(TechAnnoCheckedList);
                                                                 TechAnnoCheckedList.Clear();
                                                                 TechAnnoCheckedObserList.Clear();
                                                                 // TechAnnoCheckedList is filled from stored results,
                                                                 // and the observable list is then rebuilt from it in
                                                                 // the same order.
                                                                 SetTechAnnoCheckedListForReviewResult();
                                                                 // The last entry becomes the selected bulletin. With
                                                                 // zero entries, CheckedTechAnnounce keeps its
                                                                 // previous value.
                                                                 if (TechAnnoCheckedList.Count > 0)
                                                                 {
                                                                     CheckedTechAnnounce = TechAnnoCheckedList[TechAnnoCheckedList.Count - 1];
                                                                 }
                                                                 foreach (var techAnno in TechAnnoCheckedList)
                                                                 {
                                                                     TechAnnoCheckedObserList.Add(techAnno);
                                                                 }
                                                                 // Expander states are set once both lists hold the
                                                                 // reloaded results.
                                                                 SetStepThreeExpanderStatus();

                                                                 // If anything earlier in the delegate throws, the
                                                                 // catches below enable Start Check instead.
                                                                 SetStartCheckEnabled();
                                                             }), new object[0]);
                                                         }
                                                         catch (EvleliaException ex)
                                                         {
                                                             Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                                             StepThreeResult = StepThreeResultEnum.Fail;
                                                             StepThreeOperateString = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);
                                                             SetStartCheckEnabled();
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             Lgr.Error(ex.Message);
                                                             StepThreeResult = StepThreeResultEnum.Fail;
                                                             StepThreeOperateString = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.REVIEWRESULT_TECHANNOFORDEVICE_FAILED);
                                                             SetStartCheckEnabled();
                                                         }
                                                     }));
            }
        }
        #endregion

        #region FullScreenDisplay
        /// <summary>
        /// Shows the online results full screen in a modal window that can export them.
        /// </summary>
        public RelayCommand FullScreenDisplay
        {
            get
            {
                return _fullScreenDisplay
                       ?? (_fullScreenDisplay = new RelayCommand(
                                             () =>
                                             {
                                                 TechnologyAnnouncementFullScreenDisplayView techAnnFullScreenDisplayView = new TechnologyAnnouncementFullScreenDisplayView();
                                                 // The full-screen view model gets the live
                                                 // observable list and the current
                                                 // ExportReportEnabled value.
                                                 TechnologyAnnouncementFullScreenDisplayViewModel techAnnFullScreenDisplayViewModel = new TechnologyAnnouncementFullScreenDisplayViewModel(TechAnnoCheckedObserList, ExportReportEnabled);
                                                 // Exports started from the full-screen window go
                                                 // through vm_TechAnnExportEvent on this view model.
                                                 techAnnFullScreenDisplayViewModel.TechAnnExportEvent += vm_TechAnnExportEvent;
                                                 techAnnFullScreenDisplayView.DataContext = techAnnFullScreenDisplayViewModel;
                                                 // The view model is also stored in davrfcdvm, which
                                                 // keeps it reachable from this class.
                                                 davrfcdvm = techAnnFullScreenDisplayViewModel;

                                                 // ShowDialog blocks this command until the
                                                 // full-screen window is closed.
                                                 techAnnFullScreenDisplayView.ShowDialog();
                                             }));
            }
        }
        #endregion

        #region FullScreenOffLineDisplay
        /// <summary>
        /// Same as FullScreenDisplay, but shows the offline result list.
        /// </summary>
        public RelayCommand FullScreenOffLineDisplay
        {
            get
            {
                return _fullScreenOffLineDisplay
                       ?? (_fullScreenOffLineDisplay = new RelayCommand(
                                                     () =>
                                                     {
                                                         TechnologyAnnouncementFullScreenDisplayView techAnnFullScreenDisplayView = new TechnologyAnnouncementFullScreenDisplayView();

                                                         // The only difference from the online command is
                                                         // that TechAnnoCheckedObserOffLineList is passed
                                                         // instead of TechAnnoCheckedObserList.
                                                         TechnologyAnnouncementFullScreenDisplayViewModel techAnnFullScreenDisplayViewModel = new TechnologyAnnouncementFullScreenDisplayViewModel(TechAnnoCheckedObserOffLineList, ExportReportEnabled);
                                                         techAnnFullScreenDisplayViewModel.TechAnnExportEvent += vm_TechAnnExportEvent;
                                                         techAnnFullScreenDisplayView.DataContext = techAnnFullScreenDisplayViewModel;
                                                         davrfcdvm = techAnnFullScreenDisplayViewModel;

                                                         // As with the online view, the command returns only
                                                         // after the modal window closes.
                                                         techAnnFullScreenDisplayView.ShowDialog();
                                                     }));
            }
        }
        #endregion
    }
}
