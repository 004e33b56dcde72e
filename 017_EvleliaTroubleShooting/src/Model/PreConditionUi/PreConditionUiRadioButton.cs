/*
 * Single-choice item whose options share a GroupName, and SelectedString reports the text of the
 * first selected option, or an empty string when none is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// 单选UI定义
    /// </summary>
    public class PreConditionUiRadioButton:PreConditionUiBase
    {
        public PreConditionUiRadioButton(string key, IEnumerable<string> values, string label):base(key,values,label)
        {
            Type = PreConditionUiType.RadioButton;
            // A new Guid per instance keeps the radio buttons of different items on one screen
            // apart, since WPF radio buttons with the same GroupName exclude each other.
            GroupName = Guid.NewGuid().ToString();
        }

        public string GroupName { get; private set; }

        public string SelectedString
        {
            get
            {
                PreConditionSelectItem item = Values.FirstOrDefault(i => i.IsSelected);
                if (item==null)
                {
                    return string.Empty;
                }
                return item.ShowText;
            }
        }
    }
}
