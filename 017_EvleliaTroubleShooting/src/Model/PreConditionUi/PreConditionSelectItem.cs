/*
 * One selectable option with fixed display text and an observable selection flag; combo boxes,
 * radio buttons and check boxes keep lists of these and read IsSelected to find the user's choice.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    public class PreConditionSelectItem:ObservableObject
    {
        private bool _isSelected;

        public PreConditionSelectItem(string showText)
        {
            ShowText = showText;
        }

        /// <summary>
        /// 该选项代表的显示文本
        /// </summary>
        public string ShowText { get; private set; }
        
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(()=>IsSelected,ref _isSelected,value);
            }
        }
    }
}
