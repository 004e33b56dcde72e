/*
 * Observable third-level diagnosis entry holding a numbered check item with its result,
 * description, solution and class text. Each setter uses MvvmLight's Set, so a change event is
 * raised only when the value actually changes. The text properties start as empty strings rather
 * than null.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class DiagDescripNewNetNodeItem : ObservableObject
    {
        #region private member.

        private int _itemNumber;
        private string _checkItem = string.Empty;
        private string _checkResult = string.Empty;
        private string _newNetDescripContent = string.Empty;
        private string _newNetSolutionContent = string.Empty;
        private string _classContent = string.Empty;
        /// <summary>
        /// Defaults to the enum's zero value until it is assigned. Nothing here keeps it in step
        /// with ClassContent, which is separate text.
        /// </summary>
        private ResultClassEnum _resultClass;
        /// <summary>
        /// The expansion and selection flags are independent bools that start false.
        /// </summary>
        private bool _isExpanded;
        private bool _isSelected;

        #endregion

        #region Public member.

        /// <summary>
        /// A plain stored number; this class does not check for duplicates or order.
        /// </summary>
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

        public ResultClassEnum ResultClass
        {
            get { return _resultClass; }
            set { Set(() => ResultClass, ref _resultClass, value); }
        }

        /// <summary>
        /// The description and solution texts are stored as given, and no formatting is applied
        /// here.
        /// </summary>
        public string NewNetDescripContent
        {
            get { return _newNetDescripContent; }
            set { Set(() => NewNetDescripContent, ref _newNetDescripContent, value); }
        }

        public string NewNetSolutionContent
        {
            get { return _newNetSolutionContent; }
            set { Set(() => NewNetSolutionContent, ref _newNetSolutionContent, value); }
        }

        public string ClassContent
        {
            get { return _classContent; }
            set { Set(() => ClassContent, ref _classContent, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set(() => IsExpanded, ref _isExpanded, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        #endregion
    }
}
