/*
 * Single-choice drop-down item that watches each of its options and raises SelectedString whenever
 * one becomes selected. PreConditionUi listens for that notification to confirm a step
 * automatically.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// 下拉UI定义
    /// </summary>
    public class PreConditionUiComboBox:PreConditionUiBase
    {
        public PreConditionUiComboBox(string key, IEnumerable<string> values, string label) : base(key, values, label)
        {
            Type = PreConditionUiType.ComboBox;
            // Only options present at construction are watched. Assigning a new Values collection
            // later leaves its options unwatched.
            foreach (PreConditionSelectItem value in Values)
            {
                value.PropertyChanged += ValueOnPropertyChanged;
            }
        }
        private void ValueOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName=="IsSelected")
            {
                PreConditionSelectItem selectItem = sender as PreConditionSelectItem;
                // Only a change to selected raises SelectedString. Deselecting the old option
                // during a switch stays silent, so each choice gives exactly one notification.
                if (selectItem!=null && selectItem.IsSelected)
                {
                    RaisePropertyChanged("SelectedString");
                }
            }
        }
        
        public string SelectedString
        {
            get
            {
                // The first selected option wins. With none selected, the result is an empty
                // string, which is then reported as the item's single value.
                PreConditionSelectItem item = Values.FirstOrDefault(i => i.IsSelected);
                if (item==null)
                {
                    return string.Empty;
                }
                return item.ShowText;
            }
        }

        public override void Cleanup()
        {
            // Unhooks the same handlers the constructor attached, so the options stop referencing
            // this item.
            foreach (PreConditionSelectItem value in Values)
            {
                value.PropertyChanged -= ValueOnPropertyChanged;
            }
            base.Cleanup();
        }
    }
}
