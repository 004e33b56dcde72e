/*
 * Bindable row for choosing MQC values to replace on one interface: the interface name, inbound
 * and outbound MQC values, a checkbox state for each and a visibility for each checkbox. Setters
 * go through MvvmLight's Set, which notifies only on a real change.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace Evlelia.Maintenance.Model
{
    public class SelReplaceMQCItem : ObservableObject
    {
        private string _interfaceName; //接口名称

        public string InterfaceName
        {
            get { return _interfaceName; }
            set { Set(() => InterfaceName, ref _interfaceName, value); }
        }

        private string _inboundMQC; //入MQC值

        public string InboundMQC
        {
            get { return _inboundMQC; }
            set { Set(() => InboundMQC, ref _inboundMQC, value); }
        }

        /// <summary>
        /// Checked states start false and are independent of the visibility fields, so a hidden
        /// checkbox can still hold true.
        /// </summary>
        private bool _isCheckedInboundMQC; //入MQC会选框 是否选中

        public bool IsCheckedInboundMQC
        {
            get { return _isCheckedInboundMQC; }
            set { Set(() => IsCheckedInboundMQC, ref _isCheckedInboundMQC, value); }
        }

        private string _outboundMQC; //出MQC值

        public string OutboundMQC
        {
            get { return _outboundMQC; }
            set { Set(() => OutboundMQC, ref _outboundMQC, value); }
        }

        private bool _isCheckedOutboundMQC; //出MQC会选框 是否选中

        public bool IsCheckedOutboundMQC
        {
            get { return _isCheckedOutboundMQC; }
            set { Set(() => IsCheckedOutboundMQC, ref _isCheckedOutboundMQC, value); }
        }

        /// <summary>
        /// Visibility's default member is Visible, so both checkboxes show until a caller assigns
        /// Collapsed or Hidden.
        /// </summary>
        private Visibility _inboundMQCIsVisibility; //入MQC会选框 是否可见

        public Visibility InboundMQCIsVisibility
        {
            get { return _inboundMQCIsVisibility; }
            set { Set(() => InboundMQCIsVisibility, ref _inboundMQCIsVisibility, value); }
        }

        private Visibility _outboundMQCIsVisibility; //出MQC会选框 是否可见

        public Visibility OutboundMQCIsVisibility
        {
            get { return _outboundMQCIsVisibility; }
            set { Set(() => OutboundMQCIsVisibility, ref _outboundMQCIsVisibility, value); }
        }
    }
}
