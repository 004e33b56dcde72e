/*
 * Observable item for second- and third-level diagnosis navigation entries. Every property setter
 * goes through MvvmLight's Set, which raises PropertyChanged only when the new value differs from
 * the stored one. Strings start empty and the third-level list starts null.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 二级导航条目和三级导航条目都使用该类； 
    /// 之所以不复用DescriptionItemType类，主要是目前没有三级导航的工作经验，怕以后修改时影响二级导航
    /// </summary>
    public class DiagAnalysisNewNetItem : ObservableObject
    {
        #region private member.

        private bool _isExpanded;                                       //为一级导航诊断描述选项；
        private bool _isSolExpanded;                                    //为一级导航处理方法选项，仅作为二级导航处理方法之间的切换使用；
        private bool _isAnyExpanded;                                    //二级导航中视情况是否隐藏诊断描述或者处理方法的判断依据；
        private int _itemNumber;                                        //二级导航条目序号；
        private string _checkItem = string.Empty;                       //二级导航条目检查项；
        private string _checkResult = string.Empty;                     //二级导航条目检查结果；
        private string _briefSummary = string.Empty;                    //二级导航条目简要概述；
        private ResultClassEnum _resultClass;                           //二级导航条目结论分类；
        /// <summary>
        /// There is no initializer, so this is null until a list is assigned; readers must check
        /// for null before enumerating it.
        /// </summary>
        private ObservableCollection<DiagDescripNewNetNodeItem> _newNetLevel3List;    //三级导航；
        private bool _isSelected;

        #endregion

        #region Public member.

        /// <summary>
        /// Each expansion flag is an independent bool; nothing in this class keeps them consistent
        /// with one another or with IsAnyExpanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set(() => IsExpanded, ref _isExpanded, value); }
        }

        public bool IsSolExpanded
        {
            get { return _isSolExpanded; }
            set { Set(() => IsSolExpanded, ref _isSolExpanded, value); }
        }

        public bool IsAnyExpanded
        {
            get { return _isAnyExpanded; }
            set { Set(() => IsAnyExpanded, ref _isAnyExpanded, value); }
        }

        public int ItemNumber
        {
            get { return _itemNumber; }
            set { Set(() => ItemNumber, ref _itemNumber, value); }
        }

        public string CheckItem
        {
            get { return _checkItem; }
            set { Set(() => CheckItem, ref _checkItem, value); }
        }

        public string CheckResult
        {
            get { return _checkResult; }
            set { Set(() => CheckResult, ref _checkResult, value); }
        }

        public string BriefSummary
        {
            get { return _briefSummary; }
            set { Set(() => BriefSummary, ref _briefSummary, value); }
        }

        /// <summary>
        /// Defaults to the enum's zero value until it is assigned.
        /// </summary>
        public ResultClassEnum ResultClass
        {
            get { return _resultClass; }
            set { Set(() => ResultClass, ref _resultClass, value); }
        }

        /// <summary>
        /// Assigning a new collection raises PropertyChanged for this property. Adding to or
        /// removing from the current list is reported only by the collection's own change events.
        /// </summary>
        public ObservableCollection<DiagDescripNewNetNodeItem> NewNetLevel3List
        {
            get { return _newNetLevel3List; }
            set { Set(() => NewNetLevel3List, ref _newNetLevel3List, value); }
        }

        /// <summary>
        /// IsSelected is held here but is not tied to any of the expansion flags.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        #endregion
    }
}
