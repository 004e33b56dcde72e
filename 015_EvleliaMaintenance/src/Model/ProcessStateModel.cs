/*
 * Bindable row describing one process: name, state, location and its address, CPU and memory use,
 * state start time, execution type, start mode and description. All ten values are strings that
 * start null, so figures such as CPU and memory arrive preformatted, and nothing here converts or
 * validates them. Each setter uses the expression form of Set, raising PropertyChanged only when
 * the new string differs from the old.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class ProcessStateModel : ObservableObject
    {
        #region Property

        private string _processName;
        private string _processState;
        private string _processLocation;
        private string _processLocationAddress;
        /// <summary>
        /// CPU and Memory are text, so any comparison on them is textual: "9" sorts after "10".
        /// </summary>
        private string _CPU;
        private string _memory;
        /// <summary>
        /// StateTime is a preformatted string, so its format and ordering are whatever the producer
        /// wrote.
        /// </summary>
        private string _stateTime;
        private string _processType;
        private string _processStartMode;
        private string _processDescr;

        //进程名
        public string ProcessName
        {
            get
            {
                return _processName;
            }

            set
            {
                // Set compares old and new with default string equality, so assigning an equal
                // string, even a different instance, raises nothing.
                this.Set<string>(() => this.ProcessName, ref _processName, value);
            }
        }

        //进程状态
        public string ProcessState
        {
            get
            {
                return _processState;
            }

            set
            {
                this.Set<string>(() => this.ProcessState, ref _processState, value);
            }
        }

        //进程位置
        public string ProcessLocation
        {
            get
            {
                return _processLocation;
            }

            set
            {
                this.Set<string>(() => this.ProcessLocation, ref _processLocation, value);
            }
        }

        //进程位置地址
        public string ProcessLocationAddress
        {
            get
            {
                return _processLocationAddress;
            }

            set
            {
                this.Set<string>(() => this.ProcessLocationAddress, ref _processLocationAddress, value);
            }
        }

        //CPU占用率
        public string CPU
        {
            get
            {
                return _CPU;
            }

            set
            {
                this.Set<string>(() => this.CPU, ref _CPU, value);
            }
        }

        //内存占用
        public string Memory
        {
            get
            {
                return _memory;
            }

            set
            {
                this.Set<string>(() => this.Memory, ref _memory, value);
            }
        }

        //状态启动时间
        public string StateTime
        {
            get
            {
                return _stateTime;
            }

            set
            {
                this.Set<string>(() => this.StateTime, ref _stateTime, value);
            }
        }

        //执行类型
        public string ProcessType
        {
            get
            {
                return _processType;
            }

            set
            {
                this.Set<string>(() => this.ProcessType, ref _processType, value);
            }
        }

        //启动类型
        public string ProcessStartMode
        {
            get
            {
                return _processStartMode;
            }

            set
            {
                this.Set<string>(() => this.ProcessStartMode, ref _processStartMode, value);
            }
        }

        //描述
        public string ProcessDescr
        {
            get
            {
                return _processDescr;
            }

            set
            {
                this.Set<string>(() => this.ProcessDescr, ref _processDescr, value);
            }
        }
        #endregion
    }
}
