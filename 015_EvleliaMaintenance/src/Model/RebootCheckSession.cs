/*
 * Defines the row types for check results. RebootCheckResultItem is an item and result pair with a
 * selection flag; DiagAnalysisResultItem adds a running number, a result class, expansion flags
 * and a DiagDescripNodeItem tree holding description and solution text. Both raise PropertyChanged
 * through ObservableObject.Set only when a value changes, and their text starts empty rather than
 * null.
 */
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 重启检查项
    /// </summary>
    public class RebootCheckResultItem : ObservableObject
    {
        private string _checkItem = string.Empty;
        public string CheckItem
        {
            get { return _checkItem; }
            set
            {
                Set(() => CheckItem, ref _checkItem, value);
            }
        }

        private string _checkResult = string.Empty;
        public string CheckResult
        {
            get { return _checkResult; }
            set
            {
                Set(() => CheckResult, ref _checkResult, value);
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }

    }

    /// <summary>
    /// 诊断分析结果项
    /// </summary>
    public class DiagAnalysisResultItem : ObservableObject
    {
        /// <summary>
        /// IsExpanded, IsSolExpanded and IsAnyExpanded are separate flags, all false at first;
        /// setting one leaves the others unchanged, so code that wants IsAnyExpanded to follow the
        /// other two must set it itself.
        /// </summary>
        private bool _isExpanded;
        //是否需要展开，默认收缩
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set(() => this.IsExpanded, ref _isExpanded, value); }
        }

        private bool _isSolExpanded;
        public bool IsSolExpanded
        {
            get { return _isSolExpanded; }
            set { Set(() => this.IsSolExpanded, ref _isSolExpanded, value); }
        }

        private bool _isAnyExpanded;
        //是否需要展开，默认收缩
        public bool IsAnyExpanded
        {
            get { return _isAnyExpanded; }
            set { Set(() => this.IsAnyExpanded, ref _isAnyExpanded, value); }
        }

        /// <summary>
        /// Starts at 0 until the producer numbers the rows.
        /// </summary>
        private int _itemNumber;
        public int ItemNumber
        {
            get { return _itemNumber; }
            set { Set(() => this.ItemNumber, ref _itemNumber, value); }
        }

        private string _checkItem = string.Empty;
        public string CheckItem
        {
            get { return _checkItem; }
            set
            {
                Set(() => CheckItem, ref _checkItem, value);
            }
        }

        private string _checkResult = string.Empty;
        public string CheckResult
        {
            get { return _checkResult; }
            set
            {
                Set(() => CheckResult, ref _checkResult, value);
            }
        }

        /// <summary>
        /// Holds default(ResultClassEnum) until assigned.
        /// </summary>
        private ResultClassEnum _resultClass;
        public ResultClassEnum ResultClass
        {
            get { return _resultClass; }

            set
            {
                Set(() => ResultClass, ref _resultClass, value);
            }
        }

        /// <summary>
        /// Starts null; reassigning raises PropertyChanged, but edits inside the tree notify only
        /// through each node's own properties, and additions to Children not at all.
        /// </summary>
        private DiagDescripNodeItem _descriptionTree;
        //原描述树
        public DiagDescripNodeItem DescriptionTree
        {
            get { return _descriptionTree; }

            set
            {
                Set(() => DescriptionTree, ref _descriptionTree, value);
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }
    }
}
