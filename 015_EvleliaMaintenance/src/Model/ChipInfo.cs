/*
 * Bindable description of one problem location on a chip: chassis, slot, chip ID, port ID,
 * interface number, loss type and echo value. All seven values are strings that start as "--".
 * Their setters are internal, so only code in this assembly fills them in while views only read
 * them.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class ChipInfo : ObservableObject
    {
        /// <summary>
        /// The field carries a problem prefix that the property name lacks. Set's lambda names the
        /// property, so notifications go out as ChassisNumber.
        /// </summary>
        private string _problemChassisNumber = "--";
        /// <summary>
        /// 机架号
        /// </summary>
        public string ChassisNumber
        {
            get
            {
                return _problemChassisNumber;
            }
            internal set
            {
                Set(() => ChassisNumber, ref _problemChassisNumber, value);
            }
        }

        private string _problemSlotNumber = "--";
        /// <summary>
        /// 槽位号
        /// </summary>
        public string SlotNumber
        {
            get
            {
                return _problemSlotNumber;
            }
            internal set
            {
                Set(() => SlotNumber, ref _problemSlotNumber, value);
            }
        }

        /// <summary>
        /// Values never assigned keep "--", which is what the view displays for them.
        /// </summary>
        private string _chipId = "--";
        /// <summary>
        /// 芯片IDOL芯片只有该值和端口ID有效其他参数置为"--"
        /// </summary>
        public string ChipId
        {
            get { return _chipId; }
            internal set
            {
                Set(() => ChipId, ref _chipId, value);
            }
        }

        private string _portId = "--";
        /// <summary>
        /// 芯片端口ID
        /// </summary>
        public string PortId
        {
            get
            {
                return _portId;
            }
            internal set
            {
                Set(() => PortId, ref _portId, value);
            }
        }

        private string _interfaceNumber = "--";
        /// <summary>
        /// 出问题的接口号
        /// </summary>
        public string InterfaceNumber
        {
            get
            {
                return _interfaceNumber;
            }
            internal set
            {
                Set(() => InterfaceNumber, ref _interfaceNumber, value);
            }
        }

        /// <summary>
        /// Free text rather than an enum, so any string the assembly assigns is shown as it is.
        /// </summary>
        private string _lossType = "--";
        /// <summary>
        /// 损耗类型
        /// </summary>
        public string LossType
        {
            get
            {
                return _lossType;
            }
            internal set
            {
                Set(() => LossType, ref _lossType, value);
            }
        }

        private string _echoValue = "--";
        /// <summary>
        /// Echo Value该接口上存在回波损耗巨变
        /// </summary>
        public string EchoValue
        {
            get
            {
                return _echoValue;
            }
            internal set
            {
                Set(() => EchoValue, ref _echoValue, value);
            }
        }
    }
}
