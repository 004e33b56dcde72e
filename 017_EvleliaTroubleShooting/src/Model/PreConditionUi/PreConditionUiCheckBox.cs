/*
 * Multi-select item: any number of options may be ticked, SelectedStrings lists their texts in
 * option order, and IsSelectAll ticks or clears every option at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// 复选UI定义
    /// </summary>
    public class PreConditionUiCheckBox:PreConditionUiBase
    {
        private bool _isSelectAll;

        public PreConditionUiCheckBox(string key, IEnumerable<string> values, string label) : base(key, values, label)
        {
            Type = PreConditionUiType.CheckBox;
        }

        public IEnumerable<string> SelectedStrings
        {
            // Evaluated lazily on each enumeration, so it always reflects the current ticks.
            // ToTransferInfo takes a snapshot of it with ToList.
            get { return Values.Where(item => item.IsSelected).Select(item => item.ShowText); }
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsSelectAll
        {
            get { return _isSelectAll; }
            set
            {
                Set(()=>IsSelectAll,ref _isSelectAll,value);
                // Setting the flag overwrites every single option, even when the flag value itself
                // did not change. Ticking options one by one never updates the flag.
                if (value)
                {
                    foreach (PreConditionSelectItem item in Values)
                    {
                        item.IsSelected = true;
                    }
                }
                else
                {
                    foreach (PreConditionSelectItem item in Values)
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }
    }
}
