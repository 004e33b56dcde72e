// Copy of 015's Evlelia.Maintenance.ViewModel.ConnectionViewModel.ConsoleConnectionViewModel (016 cannot reference 015); the connection argument is optional here because 016 creates new ones without it.
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using log4net;

namespace Evlelia.PilotDeployment.ViewModel.ConnectionViewModel
{
    public class ConsoleConnectionViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof (ConsoleConnectionViewModel));

        /// <summary>
        /// True when no connection was passed. IsComPortChanged then measures Port against the
        /// default "COM1" rather than against _originalCom.
        /// </summary>
        private readonly bool _isNew;

        /// <summary>
        /// Null for a new connection, and read only when _isNew is false.
        /// </summary>
        private readonly ConnectionCom _originalCom;

        /// <summary>
        /// The global serial settings, captured once at construction. The Selected* values start
        /// from them, and IsComGlobalChanged compares back to them.
        /// </summary>
        private readonly GlobalCOMCfg _globalCom;

        private string _port;

        private string _selectedBaudRate;

        private string _selectedParity;

        private string _selectedDataBits;

        private string _selectedStopBits;

        /// <summary>
        /// Runs before the public constructor's body. The four serial selections are therefore
        /// already set from the global settings, as the strings the combo lists offer, when Port is
        /// chosen.
        /// </summary>
        private ConsoleConnectionViewModel()
        {
            _globalCom = ConnectionGlobalCom.GlobalCom;
            SelectedBaudRate = _globalCom.Baudrate.ToString();
            SelectedParity = Mapper.MapComParityShortToString(_globalCom.Parity);
            SelectedDataBits = _globalCom.Databits.ToString();
            SelectedStopBits = _globalCom.Stopbits;
        }

        /// <summary>
        /// Port comes from con, or is "COM1" for a new connection. The serial parameters are never
        /// taken from con, only from the global settings.
        /// </summary>
        public ConsoleConnectionViewModel(ConnectionCom con = null)
            : this()
        {
            if (con == null)
            {
                _isNew = true;
                Port = "COM1";
                return;
            }
            _isNew = false;
            _originalCom = con;
            Port = con.Port;
        }

        /// <summary>
        /// Example: a new view model whose Port is changed to "COM3" reports true. An existing one
        /// whose Port still equals _originalCom.Port reports false.
        /// </summary>
        public bool IsComPortChanged
        {
            get
            {
                if (!_isNew && _originalCom.Port != Port)
                {
                    return true;
                }
                if (_isNew && Port != "COM1")
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Baud rate and data bits compare as text, and parity compares after mapping back to its
        /// short code. For example, Baudrate 9600 against SelectedBaudRate "9600" counts as
        /// unchanged.
        /// </summary>
        public bool IsComGlobalChanged
        {
            get
            {
                if (SelectedBaudRate != _globalCom.Baudrate.ToString() ||
                    SelectedDataBits != _globalCom.Databits.ToString() ||
                    Mapper.MapComParityStringToShort(SelectedParity) != _globalCom.Parity ||
                    SelectedStopBits != _globalCom.Stopbits)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Carries only the port; the serial parameters leave through ResultGlobalCom.
        /// </summary>
        public DeviceCOMCfg ResultCom
        {
            get
            {
                return new DeviceCOMCfg
                    {
                        Port = Port
                    };
            }
        }

        /// <summary>
        /// Converts the text selections back to numbers. Convert throws FormatException for
        /// non-numeric text, and OverflowException when data bits exceed the Int16 range.
        /// </summary>
        public GlobalCOMCfg ResultGlobalCom
        {
            get
            {
                return new GlobalCOMCfg
                    {
                        Baudrate = Convert.ToInt64(SelectedBaudRate),
                        Databits = Convert.ToInt16(SelectedDataBits),
                        Parity = Mapper.MapComParityStringToShort(SelectedParity),
                        Stopbits = SelectedStopBits
                    };
            }
        }

        /// <summary>
        /// Builds a new list of strings on every read, so the values match the string-typed
        /// SelectedBaudRate.
        /// </summary>
        public List<string> BaudRates
        {
            get { return Mapper.ComBaudRates.Select(item => item.ToString()).ToList(); }
        }

        public List<string> StopBits
        {
            get { return Mapper.ComStopBits; }
        }

        public List<string> DataBits
        {
            get { return Mapper.ComDataBits.Select(item => item.ToString()).ToList(); }
        }

        public List<string> Parities
        {
            get { return Mapper.ComParities; }
        }

        public string Port
        {
            get { return _port; }
            // MvvmLight's Set raises PropertyChanged only when the value actually differs.
            set { Set(() => Port, ref _port, value); }
        }

        public string SelectedBaudRate
        {
            get { return _selectedBaudRate; }
            set { Set(() => SelectedBaudRate, ref _selectedBaudRate, value); }
        }

        public string SelectedParity
        {
            get { return _selectedParity; }
            set { Set(() => SelectedParity, ref _selectedParity, value); }
        }

        public string SelectedDataBits
        {
            get { return _selectedDataBits; }
            set { Set(() => SelectedDataBits, ref _selectedDataBits, value); }
        }

        public string SelectedStopBits
        {
            get { return _selectedStopBits; }
            set { Set(() => SelectedStopBits, ref _selectedStopBits, value); }
        }
    }
}
