/*
 * Drives the device side of the link-diagnosis screen: a popup showing one device's connection
 * settings, and a modal SelEnterAndExitWindow in which the user picks entry and exit ports for one
 * device row and confirms the choice. Each select command stores the dialog in Win, sets
 * DataSourceType and devicedataList, prepares the check boxes and blocks in ShowDialog.
 * ConfirmCommand later reads DataSourceType to know which port string to rebuild, or applies MQC
 * replacement choices, and CloseView ends the dialog through Win.DialogResult. InitFlash
 * recomputes each listed device's highlight, arrow and move-button flags after the list changes,
 * and SetCheckedDevChildrenCompositeNames drops COM devices from the chosen set.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.View;
using log4net;
using Microsoft.Windows.Shell;
using Newtonsoft.Json;

#endregion

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    ///     链路诊断待选窗体的ViewModel
    /// </summary>
    public partial class LinkCheckViewModel : ViewModelBase
    {
        #region 命令

        /// <summary>
        /// Opens a property popup filled from the clicked row's device, taking the values from
        /// tempDevVM for temporary devices and from the stored device object otherwise.
        /// </summary>
        public RelayCommand<DeviceDataList> EditDeviceCommand
        {
            get
            {
                // The ?? with assignment builds the RelayCommand on the first get and stores it,
                // so later gets return the same instance.
                return _editDeviceCommand ?? (_editDeviceCommand = new RelayCommand<DeviceDataList>(p =>
                {
                    try
                    {
                        // A null row parameter does nothing: no popup and no error message.
                        if (p != null)
                        {
                            var devicePropertyView = new DevicePropertyView();
                            // The view supplies its own view model as DataContext; if that is not
                            // a DevicePropertyViewModel, viewModel is null and the first
                            // assignment below throws, which ends in the general catch.
                            var viewModel = devicePropertyView.DataContext as DevicePropertyViewModel;
                            var device = p.Device;
                            // Temporary devices take every setting from tempDevVM, covering all
                            // three connection kinds at once plus port, address, name, proxy and
                            // admin flags.
                            if (device.IsTempDevice)
                            {
                              
                                viewModel.SelectedConnectionType = tempDevVM.SelectedConnectionType;

                                viewModel.TelnetVm = tempDevVM.TelnetVm;
                                viewModel.TelnetVm.UserName = tempDevVM.TelnetVm.UserName;
                                viewModel.TelnetVm.Password = tempDevVM.TelnetVm.Password;
                                viewModel.TelnetVm.AdminPassword = tempDevVM.TelnetVm.AdminPassword;

                                viewModel.SshVm = tempDevVM.SshVm;
                                viewModel.SshVm.UserName = tempDevVM.SshVm.UserName;
                                viewModel.SshVm.Password = tempDevVM.SshVm.Password;
                                viewModel.SshVm.AdminPassword = tempDevVM.SshVm.AdminPassword;

                                viewModel.ComVm = tempDevVM.ComVm;
                                viewModel.ComVm.Port = tempDevVM.ComVm.Port;
                                viewModel.ComVm.SelectedBaudRate = tempDevVM.ComVm.SelectedBaudRate;
                                viewModel.ComVm.SelectedDataBits = tempDevVM.ComVm.SelectedDataBits;
                                viewModel.ComVm.SelectedParity = tempDevVM.ComVm.SelectedParity;
                                viewModel.ComVm.SelectedStopBits = tempDevVM.ComVm.SelectedStopBits;

                                viewModel.DevicePort = tempDevVM.DevicePort;
                                viewModel.DeviceAddress = tempDevVM.DeviceAddress;
                                viewModel.DeviceName = tempDevVM.DeviceName;
                                viewModel.IsProxyEnabled = tempDevVM.IsProxyEnabled;
                                viewModel.IsAdminEnable = tempDevVM.IsAdminEnable;

                                viewModel.ProxiesVm = tempDevVM.ProxiesVm;
                            }
                            else
                            {
                                // Stored devices fill only the section for their own connection
                                // type, and the other two connection view models keep whatever the
                                // popup's view model already had; a ConnectionType outside these
                                // three cases skips the switch, and only the common fields after
                                // it are set.
                                switch (device.ConnectionType)
                                {
                                    case ConnectionType.Com:
                                        viewModel.SelectedConnectionType = "COM";
                                        // DevicePort gets the port name as stored, while
                                        // ComVm.Port below gets it lower-cased; e.g. a port COM3
                                        // appears as COM3 in DevicePort and com3 in ComVm.
                                        viewModel.DevicePort = device.ConnectionCom().Port.ToString();
                                        viewModel.ComVm =
                                           new ConnectionViewModel.ConsoleConnectionViewModel(
                                               device.ConnectionCom());
                                        viewModel.ComVm.Port = device.ConnectionCom().Port.ToLower();
                                        viewModel.ComVm.SelectedBaudRate = device.ConnectionCom().BaudRate.ToString();
                                        viewModel.ComVm.SelectedDataBits = device.ConnectionCom().DataBits.ToString();
                                        // Baud rate and data bits are numbers turned into text,
                                        // while parity and stop bits use the ToStringEx extension
                                        // to produce their display text.
                                        viewModel.ComVm.SelectedParity = device.ConnectionCom().Parity.ToStringEx();
                                        viewModel.ComVm.SelectedStopBits = device.ConnectionCom().StopBits.ToStringEx();
                                        break;
                                    case ConnectionType.Ssh:
                                        viewModel.SelectedConnectionType = "SSH";
                                        viewModel.DevicePort = device.ConnectionSsh().Port.ToString();
                                        viewModel.SshVm =
                                         new ConnectionViewModel.SshConnectionViewModel(device.ConnectionSsh());
                                        viewModel.SshVm.UserName = device.ConnectionSsh().UserName;
                                        viewModel.SshVm.Password = device.ConnectionSsh().Password;
                                        viewModel.SshVm.AdminPassword = device.ConnectionSsh().AdminPassword;
                                        break;
                                    case ConnectionType.Telnet:
                                        viewModel.SelectedConnectionType = "Telnet";
                                        viewModel.DevicePort = device.ConnectionTelnet().Port.ToString();
                                        viewModel.TelnetVm =
                                              new ConnectionViewModel.TelnetConnectionViewModel(device.ConnectionTelnet());
                                        viewModel.TelnetVm.UserName = device.ConnectionTelnet().UserName;
                                        viewModel.TelnetVm.Password = device.ConnectionTelnet().Password;
                                        viewModel.TelnetVm.AdminPassword = device.ConnectionTelnet().AdminPassword;
                                        break;
                                }

                                // These common fields are set for every non-temporary device,
                                // whatever its connection type.
                                viewModel.DeviceAddress = device.DeviceAddress;
                                viewModel.DeviceName = device.DeviceName;
                                viewModel.IsProxyEnabled = device.IsProxyEnable;
                                viewModel.IsAdminEnable = device.IsAdminAccessEnable;
                                viewModel.ProxiesVm =
                                    new ConnectionViewModel.ProxiesViewModel(device.DeviceProxies(), null);
                            }

                            // The view model is initialised with the view and the title before the
                            // notify service shows the view as a popup, so all values above are in
                            // place when it appears.
                            viewModel.InitParam(devicePropertyView, false, "设备信息",true);
                            _notifyService.ShowPopupEx(devicePropertyView);
                        }
                    }
                    catch (EvleliaException mex)
                    {
                        // Application exceptions are logged and shown as the localized text looked
                        // up by their ErrorCode; any other exception falls through to the next
                        // block and shows its raw Message.
                        Lgr.Error(mex);
                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(mex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        _notifyService.ShowError(ex.Message);
                    }
                }));
            }
        }
        /// <summary>
        /// 选择入端口
        /// </summary>
        public RelayCommand<DeviceDataList> SelEnterPortProtocolCommand
        {
            get
            {
                // Opens the entry-port picker for row p: it checks the ports already saved as
                // entries, locks out those saved as exits, then waits modally.
                return _selEnterPortProtocolCommand ?? (_selEnterPortProtocolCommand = new RelayCommand<DeviceDataList>(
                    p =>
                    {
                        try
                        {

                            var dlg = new SelEnterAndExitWindow();

                            // Win is the window that MinimizeCommand, ConfirmCommand and
                            // CloseCommand act on, so it has to be set before ShowDialog blocks.
                            Win = dlg;

                            // ConfirmCommand reads DataSourceType and devicedataList after the
                            // user confirms, to choose the entry branch and to know which row's
                            // string to rebuild.
                            DataSourceType = "PortProtocolEnter";
                            devicedataList = p;
                            // A null p throws here; that and any other failure in this command are
                            // logged and shown by the catch at the end.
                            PortProtocolEnterList = p.PortProtocolEnterList;

                            var enterPort = p.EnterPortProtocolStr;
                            var exitPort = p.ExitPortProtocolStr;
                            // Saved strings are comma lists with a trailing comma, as
                            // ConfirmCommand builds them, or 无 when nothing is chosen; e.g. "1,3,"
                            // splits into "1", "3" and a trailing empty string.
                            string[] exitPortStrs = exitPort.Split(',');
                            string[] enterPortStrs = enterPort.Split(',');
                            // All boxes are cleared first, so the marks reflect only the saved
                            // string and not marks left from an earlier opening of the dialog.
                            foreach (var portNumber in PortProtocolEnterList)
                            {
                                portNumber.IsChecked = false;
                            }
                            // A port is checked when its PortNumber equals a split entry exactly;
                            // the comparison is ordinal and whitespace-sensitive, so " 3" would
                            // not match "3".
                            foreach (var portNumber in PortProtocolEnterList)
                            {
                                foreach (var str in enterPortStrs)
                                {
                                    if (portNumber.PortNumber == str)
                                    {
                                        portNumber.IsChecked = true;
                                    }
                                }
                            }
                            if (devicedataList.DeviceId == p.DeviceId)
                            {
                                // Every port is re-enabled before the exit ports are locked, so a
                                // port removed from the exit list becomes selectable here again.
                                foreach (var portNumber in PortProtocolEnterList)
                                {
                                    portNumber.IsEnabled = true;
                                }
                                // This runs after the checking pass, so a port listed in both
                                // strings ends up unchecked and disabled; e.g. with entry "1,3,"
                                // and exit "3,", port 3 is greyed out and only port 1 stays
                                // checked. One port therefore cannot be picked as both entry and
                                // exit of the same device.
                                foreach (var i in exitPortStrs)
                                {
                                    foreach (var portNumber in PortProtocolEnterList)
                                    {
                                        if (i.ToString() == portNumber.PortNumber)
                                        {
                                            portNumber.IsEnabled = false;
                                            portNumber.IsChecked = false;
                                        }
                                    }
                                }
                            }

                            // ShowDialog blocks until ConfirmCommand or CloseCommand sets
                            // Win.DialogResult through CloseView, or the user closes the window.
                            dlg.ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            // Any failure while preparing or showing the dialog is logged and
                            // shown as its raw message.
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// 选择出端口
        /// </summary>
        public RelayCommand<DeviceDataList> SelExitPortProtocolCommand
        {
            get
            {
                // Mirror of the entry picker: checks ports from ExitPortProtocolStr, locks out
                // those in EnterPortProtocolStr, and sets DataSourceType so that ConfirmCommand
                // saves into the exit string.
                return _selExitPortProtocolCommand ?? (_selExitPortProtocolCommand = new RelayCommand<DeviceDataList>(
                    p =>
                    {
                        try
                        {
                            
                            var dlg = new SelEnterAndExitWindow();

                            Win = dlg;

                            DataSourceType = "PortProtocolExit";
                            devicedataList = p;
                            PortProtocolExitList = p.PortProtocolExitList;

                            var exitPort = p.ExitPortProtocolStr;
                            var enterPort = p.EnterPortProtocolStr;
                            string[] exitPortStrs = exitPort.Split(',');
                            string[] enterPortStrs = enterPort.Split(',');

                            // Clearing first means a row whose exit string is 无 opens with no port
                            // checked.
                            foreach (var portNumber in PortProtocolExitList)
                            {
                                portNumber.IsChecked = false;
                            }
                            foreach (var portNumber in PortProtocolExitList)
                            {
                                foreach (var str in exitPortStrs)
                                {
                                    if (portNumber.PortNumber == str)
                                    {
                                        portNumber.IsChecked = true;
                                    }
                                }
                            }
                            if (devicedataList.DeviceId == p.DeviceId)
                            {
                                foreach (var portNumber in PortProtocolExitList)
                                {
                                    portNumber.IsEnabled = true;
                                }
                                // Entry ports are locked after the checking pass, so with exit
                                // "2,5," and entry "5," the dialog shows port 2 checked and port 5
                                // disabled and unchecked.
                                foreach (var i in enterPortStrs)
                                {
                                    foreach (var portNumber in PortProtocolExitList)
                                    {
                                        if (i.ToString() == portNumber.PortNumber)
                                        {
                                            portNumber.IsEnabled = false;
                                            portNumber.IsChecked = false;
                                        }
                                    }
                                }
                            }
                            dlg.ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            _notifyService.ShowError(ex.Message);
                        }
                    }));
            }
        }
        /// <summary>
        /// 最小化窗体
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Minimizes the window held in Win; if Win is null the command does nothing.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                {
                    if (Win != null)
                    {
                        SystemCommands.MinimizeWindow(Win);

                    }
                }));
            }
        }
        /// <summary>
        /// 绑定确认按钮操作
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                // Saves the dialog's choices according to DataSourceType, then closes the dialog
                // with DialogResult false; the two port modes rebuild the row's port string, and
                // any other DataSourceType applies the MQC replacement selections.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
               {
                   try
                   {
                       // The old string is kept so a change can be detected after the rebuild.
                       string enterStr;
                       if ("PortProtocolEnter".Equals(DataSourceType))
                       {
                           enterStr = devicedataList.EnterPortProtocolStr;
                           devicedataList.EnterPortProtocolStr = "";
                           // Checked ports are appended in list order, each followed by a comma;
                           // e.g. checking ports 1 and 3 gives "1,3,", the form the select
                           // commands split again.
                           foreach (var portNumber in PortProtocolEnterList)
                           {
                               if (portNumber.IsChecked == true)
                               {
                                   devicedataList.EnterPortProtocolStr += (portNumber.PortNumber + ",");
                               }
                           }
                           // With nothing checked the string becomes 无 instead of staying empty,
                           // so unchecking everything on a former "1," also counts as a change
                           // below.
                           if (devicedataList.EnterPortProtocolStr == "")
                           {
                               devicedataList.EnterPortProtocolStr = "无";
                           }
                           // Only a real change resets the diagnosis, so confirming the same ports
                           // keeps earlier flow statistics, timings and step results. Otherwise
                           // every result display is cleared, steps two and three are disabled and
                           // collapsed, link start and stop are turned off and Next is enabled, so
                           // the steps have to be run again.
                           if (!enterStr.Equals(devicedataList.EnterPortProtocolStr))
                           {
                               FlowStatisticsDisplaysPositive.Clear();
                               FlowStatisticsDisplaysNegative.Clear();
                               StepFlowCheckDetails = "";
                               DescResultPositive = "";
                               DescResultNegative = "";
                               StopTiming = "";
                               StartTiming = "";
                               StopTimeVisibility = Visibility.Collapsed;
                               StartTimeVisibility = Visibility.Collapsed;
                               StepTwoEnabled = false;
                               IsStartLink = false;
                               ShallExpandStepTwo = false;
                               StepThreeEnabled = false;
                               ShallExpandStepThree = false;
                               IsNextEnable = true;
                               IsStopLink = false;
                               IsCheckResult = false;
                               StepTwoResult = StepFlowStatisticsEnum.Default;
                               StepThreeResult = StepFlowStatisticsEnum.Default;
                           }
                       }
                       else if ("PortProtocolExit".Equals(DataSourceType))
                       {
                           // Same rebuild and change test as the entry branch, applied to
                           // ExitPortProtocolStr; e.g. unchecking everything turns "2," into 无 and
                           // resets the diagnosis state.
                           var exitStr = devicedataList.ExitPortProtocolStr;
                           devicedataList.ExitPortProtocolStr = "";
                           foreach (var portNumber in PortProtocolExitList)
                           {
                               if (portNumber.IsChecked == true)
                               {
                                   devicedataList.ExitPortProtocolStr += (portNumber.PortNumber + ",");
                               }
                           }
                           if (devicedataList.ExitPortProtocolStr == "")
                           {
                               devicedataList.ExitPortProtocolStr = "无";
                           }
                           if (!exitStr.Equals(devicedataList.ExitPortProtocolStr))
                           {
                               FlowStatisticsDisplaysPositive.Clear();
                               FlowStatisticsDisplaysNegative.Clear();
                               StepFlowCheckDetails = "";
                               DescResultPositive = "";
                               DescResultNegative = "";
                               StopTiming = "";
                               StartTiming = "";
                               StopTimeVisibility = Visibility.Collapsed;
                               StartTimeVisibility = Visibility.Collapsed;
                               StepTwoEnabled = false;
                               IsStartLink = false;
                               ShallExpandStepTwo = false;
                               StepThreeEnabled = false;
                               ShallExpandStepThree = false;
                               IsNextEnable = true;
                               IsStopLink = false;
                               IsCheckResult = false;
                               StepTwoResult = StepFlowStatisticsEnum.Default;
                               StepThreeResult = StepFlowStatisticsEnum.Default;
                           }
                       }
                       else
                       {
                           // In neither port mode, each replacement choice the user checked is
                           // matched against m_interfaceBriefPortList and flagged on the matching
                           // port.
                           foreach (var selReplaceMqc in SelReplaceEnterMQCList)
                           {
                               if (selReplaceMqc.IsCheckedInboundMQC)
                               {
                                   foreach (var portItem in m_interfaceBriefPortList)
                                   {
                                       // A port matches when its inbound MQC is not blank, its
                                       // name equals the choice's InterfaceName exactly and
                                       // case-sensitively, and its MQC text appears as a substring
                                       // of the choice's InboundMQC, not necessarily equal to it.
                                       if (!string.IsNullOrWhiteSpace(portItem.InboundMQC)
                                           && selReplaceMqc.InterfaceName.Equals(portItem.name)
                                           && selReplaceMqc.InboundMQC.Contains(portItem.InboundMQC))
                                       {
                                           // The break means only the first matching port is
                                           // flagged per choice; this command only sets flags to
                                           // true and does not clear flags set on an earlier
                                           // confirm.
                                           portItem.isReplaceInboundMQC = true;
                                           Lgr.Info(string.Format("入端口选择替换MQC入方向{0}", portItem.InboundMQC));
                                           break;
                                       }
                                   }
                               }
                               // Inbound and outbound boxes of one choice are handled
                               // independently, so a single choice can flag a port for both
                               // directions.
                               if (selReplaceMqc.IsCheckedOutboundMQC)
                               {
                                   foreach (var portItem in m_interfaceBriefPortList)
                                   {
                                       if (!string.IsNullOrWhiteSpace(portItem.OutboundMQC)
                                           && selReplaceMqc.InterfaceName.Equals(portItem.name)
                                           && selReplaceMqc.OutboundMQC.Contains(portItem.OutboundMQC))
                                       {
                                           portItem.isReplaceOutboundMQC = true;
                                           Lgr.Info(string.Format("入端口选择替换MQC出方向{0}", portItem.OutboundMQC));
                                           break;
                                       }
                                   }
                               }
                   
                           }
                           // Exit-side choices go through the same matching against the same port
                           // list, with only the log text differing, so a port can be flagged from
                           // either side.
                           foreach (var selReplaceMqc in SelReplaceExitMQCList)
                           {
                               if (selReplaceMqc.IsCheckedInboundMQC)
                               {
                                   foreach (var portItem in m_interfaceBriefPortList)
                                   {
                                       if (!string.IsNullOrWhiteSpace(portItem.InboundMQC)
                                           && selReplaceMqc.InterfaceName.Equals(portItem.name)
                                           && selReplaceMqc.InboundMQC.Contains(portItem.InboundMQC))
                                       {
                                           portItem.isReplaceInboundMQC = true;
                                           Lgr.Info(string.Format("出端口选择替换MQC入方向{0}", portItem.InboundMQC));
                                           break;
                                       }
                                   }
                               }
                               if (selReplaceMqc.IsCheckedOutboundMQC)
                               {
                                   foreach (var portItem in m_interfaceBriefPortList)
                                   {
                                       if (!string.IsNullOrWhiteSpace(portItem.OutboundMQC)
                                           && selReplaceMqc.InterfaceName.Equals(portItem.name)
                                           && selReplaceMqc.OutboundMQC.Contains(portItem.OutboundMQC))
                                       {
                                           portItem.isReplaceOutboundMQC = true;
                                           Lgr.Info(string.Format("出端口选择替换MQC出方向{0}", portItem.OutboundMQC));
                                           break;
                                       }
                                   }
                               }

                           }

                       }

                       // Reached only if nothing above threw; setting DialogResult ends the
                       // ShowDialog call in the select command that opened the window.
                       CloseView(false);
                   }
                   catch (EvleliaException ex)
                   {
                       // Only EvleliaException is caught here; a caught error leaves the dialog
                       // open because CloseView is skipped.
                       Lgr.Error(ex.Message);
                       _notifyService.ShowError(ex.Message);
                   }
               }));
            }
        }
        /// <summary>
        /// 绑定关闭按钮操作
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                // Raises CloseWindowEvent for any subscribers first, then ends the dialog with
                // DialogResult false; neither step rebuilds the port string, so the next opening
                // restores the marks from the unchanged string.
                return this._closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    CloseWindow();
                   
                    CloseView(false);
                    
                }));
            }
        }
        #endregion

        /// <summary>
        ///     设备及接口信息
        /// </summary>
        /// <value>
        ///     listBox Item的DataContext
        /// </value>
        public ObservableCollection<DeviceDataList> ListBoxDataList
        {
            // MvvmLight's Set raises PropertyChanged only when a different collection is assigned;
            // additions and removals inside it are reported by ObservableCollection itself.
            get { return _listBoxDataList; }
            set { Set("ListBoxDataList", ref _listBoxDataList, value); }
        }
        /// <summary>
        /// PortNumber列表
        /// </summary>
        public ObservableCollection<PortNumbersData> PortProtocolEnterList
        {
            // Check list for the entry picker; the entry select command points it at the row's
            // list each time the dialog opens, and ConfirmCommand reads its IsChecked marks.
            get { return _portProtocolEnterList; }
            set
            {
                Set(() => PortProtocolEnterList, ref _portProtocolEnterList, value);
            }
        }
        /// <summary>
        /// PortNumber列表
        /// </summary>
        public ObservableCollection<PortNumbersData> PortProtocolExitList
        {
            // Check list for the exit picker, set by the exit select command and read by the exit
            // branch of ConfirmCommand.
            get { return _portProtocolExitList; }
            set
            {
                Set(() => PortProtocolExitList, ref _portProtocolExitList, value);
            }
        }
        /// <summary>
        /// 在检测入端口按版本内选择替换MQC
        /// </summary>
        public ObservableCollection<SelReplaceMQCItem> SelReplaceEnterMQCList
        {
            // Entry-side replacement choices read by the MQC branch of ConfirmCommand; only items
            // with IsCheckedInboundMQC or IsCheckedOutboundMQC set have any effect.
            get { return _selReplaceEnterMQCList; }
            set
            {
                Set(() => SelReplaceEnterMQCList, ref _selReplaceEnterMQCList, value);
            }
        }
        /// <summary>
        /// 在检测出端口按版本内选择替换MQC
        /// </summary>
        public ObservableCollection<SelReplaceMQCItem> SelReplaceExitMQCList
        {
            // Exit-side replacement choices, handled by the same matching in ConfirmCommand as the
            // entry side.
            get { return _selReplaceExitMQCList; }
            set
            {
                Set(() => SelReplaceExitMQCList, ref _selReplaceExitMQCList, value);
            }
        }
        /// <summary>
        ///     替换MQC列表
        /// </summary>
        public ObservableCollection<PortNumbersData> ReplaceMQCList
        {
            get { return _replaceMQCList; }
            set { Set(() => ReplaceMQCList, ref _replaceMQCList, value); }
        }
        /// <summary>
        ///     先定义一个关闭窗体的事件（回调方法）
        /// </summary>
        public event CloseWindowEventHandler CloseWindowEvent
        {
            // Custom accessors keep the handlers in the _closeWindowEvent field, so CloseWindow
            // can invoke that delegate directly after its null check.
            add { this._closeWindowEvent += value; }
            remove { this._closeWindowEvent -= value; }
        }

        /// <summary>
        ///     手动调用关闭窗体事件的方法，这样是为了让该方法和执行operation分离
        /// </summary>
        public void CloseWindow()
        {
            //只有事件不为null的时候才去do something
            if (_closeWindowEvent != null)
                this._closeWindowEvent();
        }

        /// <summary>
        ///     关闭窗体
        /// </summary>
        /// <param name="re"></param>
        private void CloseView(bool re)
        {
            Lgr.Debug("closing view");
            //通过关闭VM来关闭视图 
            if (Win != null)
            {
                // In WPF, setting DialogResult on a window opened with ShowDialog closes it and
                // makes ShowDialog return that value; both calls in this file pass false.
                Win.DialogResult = re;
            }
        }


        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        private void Close_Window()
        {
        }

  

        /// <summary>
        /// 右上角的转换按钮监听事件
        /// </summary>
        /// <param name="count"></param>
        /// <param name="commandStr">start,增加按钮,ADD,删除按钮REMOVE</param>
        /// <param name="list"></param>
        private void InitFlash(int count, string commandStr = null,
             DeviceDataList list = null)
        {
             //初始化节点(只有开始之后才调用,第一个设备左边亮右边不亮,中间右亮左不亮,最后一个设备左亮，右不亮)
            foreach (var item in ListBoxDataList)
            {
                // The first pass clears flashing, edge markers, arrows and manipulation on every
                // device, so the branches below start from a blank state; with a null commandStr
                // this blank state and the button flags at the end are the whole result.
                item.IsFirstLeftFlash = false;
                item.IsFirstRightFlash = false;
                item.IsLastFlash = false;
                 //初始化点击状态(进行增减设备的判断 ,可想成开始设备隔绝按钮)
                item.IsManipulationEnabled = false;
                item.LeftFirstIsVisible = Visibility.Collapsed;
                item.LeftLastIsVisible = Visibility.Collapsed;
                item.LeftArrowIsVisible = Visibility.Collapsed;
                item.RightArrowIsVisible = Visibility.Collapsed;
             }
             // A null commandStr only refreshes flags; any command first renumbers, then "start"
             // lights the chain and any other text removes list.
             if (commandStr != null)
             {
                //重新给设备们标号(shiftdown和up use it ,also remove)
                for (var i = 0; i < count; i++)
                {
                    // DeviceId is reset to the position for the first count devices; count comes
                    // from the caller, so it must not exceed the list size or the indexer throws.
                    ListBoxDataList[i].DeviceId = i;
                }

                if (commandStr == "start")
                {
                    // A single device is both first and last: both first-flash flags and the
                    // first, last and left-arrow markers are on, with no right arrow and
                    // manipulation off.
                    if (count == 1)
                    {
                        ListBoxDataList[0].IsManipulationEnabled = false;
                        ListBoxDataList[0].IsFirstLeftFlash = true;
                        ListBoxDataList[0].IsFirstRightFlash = true;
                        ListBoxDataList[0].LeftFirstIsVisible = Visibility.Visible;
                        ListBoxDataList[0].LeftLastIsVisible = Visibility.Visible;
                        ListBoxDataList[0].LeftArrowIsVisible = Visibility.Visible;
                    }
                    else
                    {
                        // For a chain, e.g. three devices, index 0 flashes both first flags and
                        // shows the first marker with both arrows; index 2 gets IsLastFlash, the
                        // last marker and only a left arrow; index 1 gets both arrows and is the
                        // only one with manipulation enabled.
                        for (var i = 0; i < count; i++)
                        {
                            if (i == 0)
                            {
                                ListBoxDataList[i].IsFirstRightFlash = true;
                                ListBoxDataList[i].IsFirstLeftFlash = true;
                                ListBoxDataList[i].IsManipulationEnabled = false;
                                ListBoxDataList[i].LeftFirstIsVisible = Visibility.Visible;
                                ListBoxDataList[i].LeftLastIsVisible = Visibility.Collapsed;
                                ListBoxDataList[i].LeftArrowIsVisible = Visibility.Visible;
                                ListBoxDataList[i].RightArrowIsVisible = Visibility.Visible;
                            }
                            else if (i == count - 1)
                            {
                                ListBoxDataList[i].IsFirstRightFlash = false;
                                ListBoxDataList[i].IsFirstLeftFlash = false;
                                ListBoxDataList[i].IsManipulationEnabled = false;
                                ListBoxDataList[i].IsLastFlash = true;
                                ListBoxDataList[i].LeftFirstIsVisible = Visibility.Collapsed;
                                ListBoxDataList[i].LeftLastIsVisible = Visibility.Visible;
                                ListBoxDataList[i].LeftArrowIsVisible = Visibility.Visible;
                                ListBoxDataList[i].RightArrowIsVisible = Visibility.Collapsed;
                            }
                            else
                            {
                                ListBoxDataList[i].IsFirstRightFlash = false;
                                ListBoxDataList[i].IsFirstLeftFlash = false;
                                ListBoxDataList[i].IsManipulationEnabled = true;
                                ListBoxDataList[i].LeftFirstIsVisible = Visibility.Collapsed;
                                ListBoxDataList[i].LeftLastIsVisible = Visibility.Collapsed;
                                ListBoxDataList[i].LeftArrowIsVisible = Visibility.Visible;
                                ListBoxDataList[i].RightArrowIsVisible = Visibility.Visible;
                            }
                        }
                    }
                }
                else
                {
                    // Other commands remove the given row when one is passed, and a count of 1
                    // means the only device is leaving, so the device area is collapsed too; a
                    // null list removes nothing.
                    if (list != null)
                    {
                        if (count == 1)
                        {
                            ListBoxDataList.Remove(list);
                            LinkCheckDeviceIsVisble = Visibility.Collapsed;
                        }
                        else
                        {
                            ListBoxDataList.Remove(list);
                        }
                    }
                }
            }

             // count is reread from the list, so the limits below use the size after any removal
             // rather than the caller's value.
             count = ListBoxDataList.Count;

            // Five or more devices disable the select-device button and one to four enable it,
            // while an empty list turns off IsStartLink and leaves the button flag as it was; e.g.
            // removing one of five devices re-enables the button.
            if (count >= 5)
                IsSelDevBtnEnable = false;
            else if (count == 0)
            {
                IsStartLink = false;
            }
            else if (count < 5)
                IsSelDevBtnEnable = true;
            //初始化shiftup down
            if (count == 0)
                return;
            // A lone device can move neither up nor down.
            if (count == 1)
            {
                ListBoxDataList[0].IsShiftUpEnabled = false;
                ListBoxDataList[0].IsShiftDownEnabled = false;
                return;
            }
            // In a longer chain the top device can only move down, the bottom one only up and the
            // middle ones both ways; e.g. with four devices, indices 1 and 2 have both buttons on.
            for (var i = 0; i < count; i++)
            {
                if (i == 0)
                {
                    ListBoxDataList[i].IsShiftUpEnabled = false;
                    ListBoxDataList[i].IsShiftDownEnabled = true;
                }
                else if (i == count - 1)
                {
                    ListBoxDataList[i].IsShiftUpEnabled = true;
                    ListBoxDataList[i].IsShiftDownEnabled = false;
                }
                else
                {
                    ListBoxDataList[i].IsShiftUpEnabled = true;
                    ListBoxDataList[i].IsShiftDownEnabled = true;
                }
            }
        }

        /// <summary>
        /// 设置所选设备的组合名称列表（COM设备不支持链路诊断）
        /// </summary>
        /// <param name="checkedDevChildren"></param>
        public void SetCheckedDevChildrenCompositeNames(ObservableCollection<Model.DevSelectTree.DevSelectTreeDev> checkedDevChildren)
        {
            // COM-connected devices are left out of the diagnosis selection and named together in
            // one info message, and the remaining devices become CheckedDevices.
            var comDevsStr = string.Empty;
            var noComDevsStr = string.Empty;
            var checkedDevChildrenNoCom = new ObservableCollection<Model.DevSelectTree.DevSelectTreeDev>();
            if (checkedDevChildren != null)
            {
                foreach (var checkedDevChild in checkedDevChildren)
                {
                    if (checkedDevChild.TargetDevice.ConnectionType == ConnectionType.Com)
                    {
                        // Each COM device name is appended with ", ", e.g. devices A and B give
                        // "A, B, ".
                        comDevsStr = comDevsStr + checkedDevChild.TargetDevice.DeviceName + ", ";
                    }
                    else
                    {
                        checkedDevChildrenNoCom.Add(checkedDevChild);
                    }
                }
                if (comDevsStr != string.Empty)
                {
                    // Removing from the last comma strips the trailing separator, turning "A, B, "
                    // into "A, B", before the localized not-supported text is appended; this runs
                    // only when at least one COM device was found.
                    noComDevsStr = noComDevsStr + comDevsStr.Remove(comDevsStr.LastIndexOf(",")) + LocalMessageManager.Instance.GetMessage("maintenance_diag_does_not_support_com_device");
                }
                // Without COM devices the string stays empty and no message is shown.
                if (noComDevsStr != string.Empty)
                {
                    _notifyService.ShowInfo(noComDevsStr);
                }
                // CheckedDevices is replaced by the non-COM devices in their original order, so an
                // all-COM selection gives an empty list; a null argument skips the whole block and
                // leaves CheckedDevices unchanged.
                CheckedDevices = checkedDevChildrenNoCom.Select(dev => dev.TargetDevice).ToList();
            }
        }
    }
}
