/*
 * Bindable row of a security check result: sequence number, check item, result and advice, plus
 * expanded, selected and any-expanded UI flags. Each setter raises PropertyChanged through
 * MvvmLight's Set only when the value actually changes.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class SecurityCheckResultItem : ObservableObject
    {
        /// <summary>
        /// The three flags start false. Nothing in this class links IsAnyExpanded to IsExpanded, so
        /// whoever sets one must update the other.
        /// </summary>
        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set(() => IsExpanded, ref _isExpanded, value); }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        private bool _isAnyExpanded;

        public bool IsAnyExpanded
        {
            get { return _isAnyExpanded; }
            set { Set(() => IsAnyExpanded, ref _isAnyExpanded, value); }
        }

        /// <summary>
        /// CheckNum starts at 0 until it is assigned.
        /// </summary>
        private int _checkNum; //序号

        public int CheckNum
        {
            get { return _checkNum; }
            set { Set(() => CheckNum, ref _checkNum, value); }
        }

        private string _checkItem; //检查项

        public string CheckItem
        {
            get { return _checkItem; }
            set { Set(() => CheckItem, ref _checkItem, value); }
        }

        private string _checkResult; //检查结果

        public string CheckResult
        {
            get { return _checkResult; }
            set { Set(() => CheckResult, ref _checkResult, value); }
        }

        private string _checkAdvice; //建议

        public string CheckAdvice
        {
            get { return _checkAdvice; }
            set { Set(() => CheckAdvice, ref _checkAdvice, value); }
        }
    }
}
