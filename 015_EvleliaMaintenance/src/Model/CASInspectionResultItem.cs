/*
 * Bindable data for one row of an inspection result list: item number, check name, result text,
 * suggested solution, level, severity and a description tree. It also holds flags the view uses
 * for expansion and focus. Every property is stored through MvvmLight's Set, so a change
 * notification fires only when a value actually differs from the stored one.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class CASInspectionResultItem : ObservableObject
    {
         
        #region 属性
        /// <summary>
        /// 是否被折叠
        /// </summary>
        private bool _isExpanded;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                Set(() => IsExpanded, ref _isExpanded, value);
            }
        }

        private bool _isSolExpanded;
        public bool IsSolExpanded
        {
            get
            {
                return _isSolExpanded;
            }
            set
            {
                Set(() => IsSolExpanded, ref _isSolExpanded, value);
            }
        }

        /// <summary>
        /// 当前项，分析描述展开或者解决方案展开的时候都应该置为true
        /// </summary>
        private bool _isAnyExpanded;
        /// <summary>
        /// Stored on its own, not computed from IsExpanded and IsSolExpanded. Whoever toggles
        /// either of those flags must set this one as well to keep the rule in the comment above.
        /// </summary>
        public bool IsAnyExpanded
        {
            get
            {
                return _isAnyExpanded;
            }
            set
            {
                Set(() => IsAnyExpanded, ref _isAnyExpanded, value);
            }
        }

        /// <summary>
        /// 诊断项序号
        /// </summary>
        private int _itemNumber;
        /// <summary>
        /// Plain stored number with no range check; nothing here keeps numbers unique or in
        /// sequence across rows.
        /// </summary>
        public int ItemNumber
        {
            get
            {
                return _itemNumber;
            }
            set
            {
                Set(() => ItemNumber, ref _itemNumber, value);
            }
        }

        /// <summary>
        /// 该检查项名称
        /// </summary>
        private string _checkItem = string.Empty;
        public string CheckItem
        {
            get
            {
                return _checkItem;
            }
            set
            {
                Set(() => CheckItem, ref _checkItem, value);
            }
        }

        /// <summary>
        /// 解决方案
        /// </summary>
        private string _suggest = string.Empty;
        public string Suggest
        {
            get
            {
                return _suggest;
            }
            // The setter is internal, so only code in this assembly can assign the suggestion,
            // while bindings can still read it.
            internal set
            {
                Set(() => Suggest, ref _suggest, value);
            }
        }

        /// <summary>
        /// 改检查项的检查结果
        /// </summary>
        private string _checkResult = string.Empty;
        public string CheckResult
        {
            get
            {
                return _checkResult;
            }
            set
            {
                Set(() => CheckResult, ref _checkResult, value);
            }
        }

        /// <summary>
        /// 该项检查结果的等级，0表示无，1表示一般，2表示警告，3表示严重警告
        /// </summary>
        private CheckItemLevelEnum _checkItemLevel = CheckItemLevelEnum.无;
        /// <summary>
        /// Defaults to 无 until a result assigns another level.
        /// </summary>
        public CheckItemLevelEnum CheckItemLevel
        {
            get
            {
                return _checkItemLevel;
            }
            set
            {
                Set(() => CheckItemLevel, ref _checkItemLevel, value);
            }
        }

        /// <summary>
        /// 该项分析结果的严重程度Low,high,middle
        /// </summary>
        private ResultLevelEnum _resultLevel;
        /// <summary>
        /// Has no initializer, so it starts at the zero value of ResultLevelEnum.
        /// </summary>
        public ResultLevelEnum ResultLevel
        {
            get
            {
                return _resultLevel;
            }
            set
            {
                Set(() => ResultLevel, ref _resultLevel, value);
            }
        }

        /// <summary>
        /// 分析描述
        /// </summary>
        private InspectionDescripNodeItem _descriptionTree;
        /// <summary>
        /// Null until assigned, so a view bound to it has no tree to show before then.
        /// </summary>
        public InspectionDescripNodeItem DescriptionTree
        {
            get
            {
                return _descriptionTree;
            }
            set
            {
                Set(() => DescriptionTree, ref _descriptionTree, value);
            }
        }

        /// <summary>
        /// 被聚焦
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                Set(() => IsSelected, ref _isSelected, value);
            }
        }
        #endregion
    }
}
