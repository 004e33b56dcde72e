/*
 * Backs a modal dialog for editing a list of up to five controller connection entries, each with a
 * name, address, HTTP port, user name and password. InitParam loads the list from an XML record
 * file through GetHistoryDevices, which falls back to one blank row. The add and delete commands
 * shift the DeviceNum of later entries so that the numbering follows list order. ConfirmCommand
 * validates every entry, rewrites the record file with passwords encrypted by SecretHelper, and
 * sets DialogResult to true. An exception on that path is logged and shown, and the window stays
 * open.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Utils.Secret;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Util;
using log4net;
using Microsoft.Windows.Shell;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace Evlelia.Maintenance.ViewModel
{
    public class NewVCFCViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(NewVCFCViewModel));
        /// <summary>
        /// Static, so each constructor call replaces the services used by every instance.
        /// </summary>
        private static INotifyService _notifyService;
        private static IValidateService _validateService;

        /// <summary>
        /// Matches digits only; the empty string also matches, but ValidatePort rejects it first.
        /// </summary>
        const string numberReg = "^[0-9]*$";
        const int maxPort = 65535;
        const int minPort = 1;
        #region
        public NewVCFCViewModel(INotifyService notifyService, IValidateService validateService)
        {
            _notifyService = notifyService;
            _validateService = validateService;
        }

        /// <summary>
        /// Reloads the list from the record file on each call, so edits that were not confirmed are
        /// replaced when the dialog is opened again.
        /// </summary>
        public void InitParam(Window window, string title = "")
        {
            Win = window;
            Title = title;
            VCFCDevices = GetHistoryDevices();
        }
        #endregion
        #region binding objects
        public Window Win
        {
            get;
            private set;
        }
        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        /// <summary>
        /// InitParam replaces the whole collection, and Set raises a change notification so bound
        /// views pick up the new list.
        /// </summary>
        private ObservableCollection<VCFCDevice> _vCFCDevices = new ObservableCollection<VCFCDevice>();
        public ObservableCollection<VCFCDevice> VCFCDevices
        {
            get { return _vCFCDevices; }
            set { Set(() => VCFCDevices, ref _vCFCDevices, value); }
        }
        #endregion

        #region Commands
        private RelayCommand<VCFCDevice> _addVCFCCommand = null;
        public RelayCommand<VCFCDevice> AddVCFCCommand
        {
            get
            {
                // p is the row whose add action was used, and the new row goes directly after it.
                return _addVCFCCommand ?? (_addVCFCCommand = new RelayCommand<VCFCDevice>((VCFCDevice p) =>
                {
                    // The limit is checked before any insert, so this command never takes the list
                    // past five rows.
                    if (VCFCDevices.Count >= 5)
                    {
                        _notifyService.ShowError("最多允许连接5台VCF控制器", "错误", Win);
                        return;
                    }
                    // When p is the last row, the new row is appended and numbered one past p.
                    if (VCFCDevices.IndexOf(p) == VCFCDevices.Count - 1)
                    {
                        VCFCDevices.Add(new VCFCDevice
                        {
                           DeviceNum = Convert.ToInt16(p.DeviceNum + 1)
                        });
                    }
                    else
                    {
                        // Otherwise every later row is numbered up by one, and the new row is
                        // inserted at index p.DeviceNum, which is the slot after p when numbers
                        // are 1-based positions. For example, with rows 1, 2, 3 and p = 2, row 3
                        // becomes 4, and a new row numbered 3 goes in at index 2, giving 1, 2, 3,
                        // 4.
                        foreach (var item in VCFCDevices.Where(item => item.DeviceNum > p.DeviceNum))
                        {
                            item.DeviceNum += 1;
                        }

                        VCFCDevices.Insert(p.DeviceNum, new VCFCDevice
                        {
                            DeviceNum = Convert.ToInt16(p.DeviceNum + 1),
                        });
                    }
                }));
            }
        }
        private RelayCommand<VCFCDevice> _deleteVCFCCommand = null;
        public RelayCommand<VCFCDevice> DeleteVCFCCommand
        {
            get
            {
                return _deleteVCFCCommand ?? (_deleteVCFCCommand = new RelayCommand<VCFCDevice>((VCFCDevice p) =>
                {
                    // The last remaining row is never deleted, so the list keeps at least one
                    // entry.
                    if (VCFCDevices.Count == 1)
                    {
                        return;
                    }
                    // Later rows are numbered down before p is removed. For example, deleting row
                    // 2 from 1, 2, 3, 4 turns 3 and 4 into 2 and 3, and then the old row 2 is
                    // removed.
                    foreach (var item in VCFCDevices.Where(item => item.DeviceNum > p.DeviceNum))
                    {
                        item.DeviceNum -= 1;
                    }
                    VCFCDevices.Remove(p);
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


        /// <summary>
        /// Reads each device element under the record file's root element and numbers the rows from
        /// 1 in file order. If a password fails to decrypt, the failure is logged and that row's
        /// Password is left unset. Any other failure, such as a missing attribute, ends the loop
        /// and keeps only the rows read so far. The finally block puts in a single blank entry when
        /// nothing was read, including when the file is absent, so the list always has at least one
        /// row.
        /// </summary>
        private ObservableCollection<VCFCDevice> GetHistoryDevices()
        {
            var vCFCDevicesInfo = new ObservableCollection<VCFCDevice>();
            try
            {
                if (File.Exists(Constants.vCFCInfoRecord))
                {
                    XmlDocument devices = new XmlDocument();
                    // A null XmlResolver stops the document from fetching external resources such
                    // as DTDs while it loads.
                    devices.XmlResolver = null;
                    devices.Load(Constants.vCFCInfoRecord);
                    XmlNodeList deviceList = devices.DocumentElement.SelectNodes("device");
                    short num = 1;
                    foreach (XmlNode item in deviceList)
                    {
                        var vCFCDevice = new VCFCDevice();
                        vCFCDevice.DeviceNum = num;
                        vCFCDevice.DeviceName = item.Attributes["name"].Value;
                        vCFCDevice.IpAddress = item.Attributes["ip"].Value;
                        vCFCDevice.HttpPort = item.Attributes["port"].Value;
                        vCFCDevice.UserName = item.Attributes["username"].Value;
                        try
                        {
                            vCFCDevice.Password = SecretHelper.DecryptPasswordStr(item.Attributes["pwd"].Value);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Info(ex);
                        }

                        vCFCDevicesInfo.Add(vCFCDevice);
                        num += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            finally
            {
                if (vCFCDevicesInfo.Count == 0)
                {
                    vCFCDevicesInfo = new ObservableCollection<VCFCDevice>() { new VCFCDevice() { } };
                }
            }
            return vCFCDevicesInfo;
        }

        /// <summary>
        /// Writes every row as a device element with trimmed name, ip, port and username attributes
        /// and an encrypted pwd attribute. An existing file keeps its root element, which RemoveAll
        /// first empties of children and attributes. A new file gets an XML declaration and a
        /// devicesInfo root. Any failure, including a null field reaching Trim, is logged and
        /// rethrown so that OnConfirmCommand does not close the dialog.
        /// </summary>
        private void SaveVCFCDevicesInfos()
        {
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                if (File.Exists(Constants.vCFCInfoRecord))
                {
                    doc.Load(Constants.vCFCInfoRecord);
                    XmlNode root = doc.DocumentElement;
                    root.RemoveAll();
                    foreach (var item in VCFCDevices)
                    {
                        XmlElement element1 = doc.CreateElement("device");
                        XmlAttribute attr1 = doc.CreateAttribute("name");
                        attr1.Value = item.DeviceName.Trim();
                        element1.Attributes.Append(attr1);
                        XmlAttribute attr2 = doc.CreateAttribute("ip");
                        attr2.Value = item.IpAddress.Trim();
                        element1.Attributes.Append(attr2);
                        XmlAttribute attr3 = doc.CreateAttribute("port");
                        attr3.Value = item.HttpPort.Trim();
                        element1.Attributes.Append(attr3);
                        XmlAttribute attr4 = doc.CreateAttribute("username");
                        attr4.Value =item.UserName.Trim();
                        element1.Attributes.Append(attr4);
                        XmlAttribute attr5 = doc.CreateAttribute("pwd");
                        attr5.Value = SecretHelper.EncryptPasswordStr(item.Password.Trim(), false);
                        element1.Attributes.Append(attr5);
                        root.AppendChild(element1);
                    }
                    doc.Save(Constants.vCFCInfoRecord);
                }
                else
                {
                    XmlDeclaration xmldecl;
                    xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                    doc.AppendChild(xmldecl);
                    XmlElement infos = doc.CreateElement("devicesInfo");
                    doc.AppendChild(infos);
                    foreach (var item in VCFCDevices)
                    {
                        XmlElement element1 = doc.CreateElement("device");
                        XmlAttribute attr1 = doc.CreateAttribute("name");
                        attr1.Value = item.DeviceName.Trim();
                        element1.Attributes.Append(attr1);
                        XmlAttribute attr2 = doc.CreateAttribute("ip");
                        attr2.Value = item.IpAddress.Trim();
                        element1.Attributes.Append(attr2);
                        XmlAttribute attr3 = doc.CreateAttribute("port");
                        attr3.Value = item.HttpPort.Trim();
                        element1.Attributes.Append(attr3);
                        XmlAttribute attr4 = doc.CreateAttribute("username");
                        attr4.Value = item.UserName.Trim();
                        element1.Attributes.Append(attr4);
                        XmlAttribute attr5 = doc.CreateAttribute("pwd");
                        attr5.Value = SecretHelper.EncryptPasswordStr(item.Password.Trim(), false);
                        element1.Attributes.Append(attr5);
                        infos.AppendChild(element1);
                    }
                    doc.Save(Constants.vCFCInfoRecord);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Validates all rows in list order before saving. The first row that throws stops the
        /// loop, so nothing is written and the dialog stays open with the error shown. CloseView
        /// sets DialogResult to true only after the save completes.
        /// </summary>
        private void OnConfirmCommand()
        {
            try
            {
                foreach (var item in VCFCDevices) 
                {
                    _validateService.ValidateIpAddress(item.IpAddress.Trim());
                    ValidatePort(item.HttpPort.Trim());
                    ValidateDeviceName(item.DeviceName);                
                }
                SaveVCFCDevicesInfos();
                CloseView(true);               
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                _notifyService.ShowError(ex.Message, "错误");
            }

        }

        /// <summary>
        /// Setting DialogResult on a window shown with ShowDialog closes it and hands the value to
        /// the caller; with no window this does nothing.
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
        /// Trims the name before the blank check and throws the common batch-invalid code with its
        /// own message.
        /// </summary>
        private void ValidateDeviceName(string deviceName)
        {
            if (string.IsNullOrWhiteSpace(deviceName.Trim()))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateSvcBatchInvalid, "设备名称不能为空，或只包含空白字符");
            }
        }
        /// <summary>
        /// Applies the same three ordered checks as NewCasDeviceViewModel: blank, then non-digit,
        /// then outside 1 to 65535. For example, 8080 passes and 0 and 70000 fail the range check.
        /// A digit string too long for int fails TryParse and raises the same range error.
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
