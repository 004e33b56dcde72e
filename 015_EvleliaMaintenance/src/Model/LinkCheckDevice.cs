/*
 * Represents one device step in a link-check sequence for WPF binding. It records whether the step
 * is first or last, its LinkCheckStage, its header and content text, the Device it stands for, and
 * whether a ping to it passed. Each property writes its field through MVVM Light's Set, which
 * raises PropertyChanged only when the value changes.
 */
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;
using System.Net.NetworkInformation;
using Evlelia.Common.Model.DbMap;
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 链路测量类中设备
    /// </summary>
    public class LinkCheckDevice : ObservableObject
    {
        /// <summary>
        /// Both step flags and the ping flag start false.
        /// </summary>
        private bool _isFirstStep = false;

        /// <summary>
        /// Every backing field except _isFirstStep is public, and writing one directly skips
        /// PropertyChanged, so a bound view keeps showing the old value.
        /// </summary>
        public bool _isLastStep = false;
        /// <summary>
        /// 阶段状态
        /// </summary>
        public LinkCheckStage _stage;
        /// <summary>
        /// 头部文字
        /// </summary>
        public string _headerString;
        /// <summary>
        /// 内容
        /// </summary>
        public string _contentString;
        /// <summary>
        /// 对应设备
        /// </summary>
        public Device _device;
        /// <summary>
        /// ping是否通过
        /// </summary>
        public bool _isPingPassed = false;

        /// <summary>
        /// 是否首个
        /// </summary>
        public bool IsFirstStep
        {
            get
            {
                return _isFirstStep;
            }

            set
            {
                Set(() => IsFirstStep, ref _isFirstStep, value);
            }
        }
        /// <summary>
        /// 是否最后一个
        /// </summary>
        public bool IsLastStep
        {
            get
            {
                return _isLastStep;
            }

            set
            {
                Set(() => IsLastStep, ref _isLastStep, value);
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public LinkCheckStage Stage
        {
            get
            {
                return _stage;
            }

            set
            {
                Set(() => Stage, ref _stage, value);
            }
        }
        /// <summary>
        /// 头文字
        /// </summary>
        public string HeaderString
        {
            get
            {
                return _headerString;
            }

            set
            {
                Set(() => HeaderString, ref _headerString, value);
            }
        }
        /// <summary>
        /// 内容
        /// </summary>
        public string ContentString
        {
            get
            {
                return _contentString;
            }

            set
            {
                Set(() => ContentString, ref _contentString, value);
            }
        }
        /// <summary>
        /// 对应设备
        /// </summary>
        public Device Device
        {
            get
            {
                return _device;
            }

            set
            {
                // Replacing the device only swaps the reference; IsPingPassed keeps its old value
                // until it is set separately.
                Set(() => Device, ref _device, value);
            }
        }

        /// <summary>
        /// 是否Ping通
        /// </summary>
        public bool IsPingPassed
        {
            get
            {
                return _isPingPassed;
            }

            set
            {
                Set(() => IsPingPassed, ref _isPingPassed, value);
            }
        }
    }
}
