/*
 * Console (serial) settings of a device: port and line settings, preset from the global COM settings.
 * Part 015 holds the same view model in its own namespace; 017 cannot reference 015's assembly, so it
 * keeps its copy with the members 017 uses.
 */
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.ViewModel.ConnectionViewModel
{
    public class ConsoleConnectionViewModel : ViewModelBase
    {
        private string _port;
        private string _selectedBaudRate;
        private string _selectedParity;
        private string _selectedDataBits;
        private string _selectedStopBits;

        public ConsoleConnectionViewModel(ConnectionCom con)
        {
            GlobalCOMCfg globalCom = ConnectionGlobalCom.GlobalCom;
            SelectedBaudRate = globalCom.Baudrate.ToString();
            SelectedParity = Mapper.MapComParityShortToString(globalCom.Parity);
            SelectedDataBits = globalCom.Databits.ToString();
            SelectedStopBits = globalCom.Stopbits;
            Port = con == null ? "COM1" : con.Port;
        }

        public string Port
        {
            get { return _port; }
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
