/*
 * One row of the scan table: the address, its host name and network card (MAC) address, the
 * result text and the colour of that text. pingAction sets ReturnInfo and ForeColor after the row
 * may already be shown, so changes are notified.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Evlelia.CommonTools.FastPingScanTool.Model
{
    public class PingResultInfo : INotifyPropertyChanged
    {
        private string _returnInfo;
        private Brush _foreColor;

        public event PropertyChangedEventHandler PropertyChanged;

        public string IpAddress { get; set; }

        public string HostName { get; set; }

        public string NetWorkCardAddress { get; set; }

        public string ReturnInfo
        {
            get { return _returnInfo; }
            set { _returnInfo = value; OnPropertyChanged("ReturnInfo"); }
        }

        public Brush ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; OnPropertyChanged("ForeColor"); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
