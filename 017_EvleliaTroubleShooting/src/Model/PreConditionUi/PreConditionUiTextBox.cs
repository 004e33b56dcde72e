/*
 * Free-text item whose UserInputText starts as the description's default value when one is given,
 * otherwise empty, and is returned as its single result value.
 */
using System.Collections.Generic;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// 文本框UI定义
    /// </summary>
    public class PreConditionUiTextBox:PreConditionUiBase
    {
        private string _userInputText = string.Empty;

        public PreConditionUiTextBox(string key, IEnumerable<string> values, string label, string defaultValue) : base(key, values, label)
        {
            Type = PreConditionUiType.TextBox;
            // A null or empty default leaves the initial empty string, so the text never starts
            // out null.
            if (!string.IsNullOrEmpty(defaultValue))
            {
                UserInputText = defaultValue;
            }
        }
        /// <summary>
        /// 输入框里面用户输入的值
        /// </summary>
        public string UserInputText
        {
            get { return _userInputText; }
            set
            {
                Set(() => UserInputText, ref _userInputText, value);
            }
        }
    }
}
