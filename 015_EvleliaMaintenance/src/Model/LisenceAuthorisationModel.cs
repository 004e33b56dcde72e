/*
 * Bindable row for one license component: name, activation and expiry dates, inner and outer
 * versions, and used and maximum counts. Every value is a string, so dates and counts arrive
 * already formatted, and nothing here parses, compares or checks that the used count stays within
 * the maximum. Each setter raises PropertyChanged through ObservableObject.Set only when the value
 * changes.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class LisenceAuthorisationModel : ObservableObject
    {
        #region Property

        /// <summary>
        /// All seven fields start null rather than empty, so a bound cell stays blank until a value
        /// is assigned.
        /// </summary>
        private string _componentName;
        private string _activationDate;
        private string _expiryDate;
        private string _innerVersion;
        private string _outerVersion;
        private string _usedCount;
        private string _maxCount;

        //组件名
        public string ComponentName
        {
            get
            {
                return _componentName;
            }

            set
            {
                // The generic Set<string> with a property expression takes the name from the
                // property itself, so a rename keeps the notification in step.
                this.Set<string>(() => this.ComponentName, ref _componentName, value);
            }
        }

        //激活日期
        public string ActivationDate
        {
            get
            {
                return _activationDate;
            }

            set
            {
                this.Set<string>(() => this.ActivationDate, ref _activationDate, value);
            }
        }

        //过期日期
        public string ExpiryDate
        {
            get
            {
                return _expiryDate;
            }

            set
            {
                this.Set<string>(() => this.ExpiryDate, ref _expiryDate, value);
            }
        }

        /// <summary>
        /// 内部版本
        /// </summary>
        public string InnerVersion
        {
            get
            {
                return _innerVersion;
            }

            set
            {
                this.Set<string>(() => this.InnerVersion, ref _innerVersion, value);
            }
        }

        //外部版本
        public string OuterVersion
        {
            get
            {
                return _outerVersion;
            }

            set
            {
                this.Set<string>(() => this.OuterVersion, ref _outerVersion, value);
            }
        }

        //已用数量
        public string UsedCount
        {
            get
            {
                return _usedCount;
            }

            set
            {
                this.Set<string>(() => this.UsedCount, ref _usedCount, value);
            }
        }

        //最大数量
        public string MaxCount
        {
            get
            {
                return _maxCount;
            }

            set
            {
                this.Set<string>(() => this.MaxCount, ref _maxCount, value);
            }
        }
        #endregion
    }
}
