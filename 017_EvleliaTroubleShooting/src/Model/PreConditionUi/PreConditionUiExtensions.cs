/*
 * Converts between the TransferInfo description format and the input item models. The To… methods
 * on TransferInfo map its fields straight onto item constructors, and ToTransferInfo or
 * ToTransferInfos turn the user's choices back, writing the item's Type enum name as the type. A
 * check box yields all ticked texts, while combo boxes, radio buttons and text boxes yield one
 * value each. Tables split into several entries, hidden items return their stored description, and
 * notify items have no conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evlelia.TroubleShooting.Model.preContidion;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// PreConditionUi的拓展方法
    /// </summary>
    public static class PreConditionUiExtensions
    {
        /// <summary>
        /// 把TransferInfo转换为不同的Ui容器的方法
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static PreConditionUiCheckBox ToPreConditionuiCheckBox(this TransferInfo info)
        {
            return new PreConditionUiCheckBox(info.keyName, info.valueList, info.label);
        }
        public static PreConditionUiComboBox ToPreConditionUiComboBox(this TransferInfo info)
        {
            return new PreConditionUiComboBox(info.keyName, info.valueList, info.label);
        }
        public static PreConditionUiRadioButton ToPreConditionUiRadioButton(this TransferInfo info)
        {
            return new PreConditionUiRadioButton(info.keyName, info.valueList, info.label);
        }
        public static PreConditionUiTextBox ToPreConditionUiTextBox(this TransferInfo info)
        {
            // Only the text box receives defauleValue; every other kind ignores it.
            return new PreConditionUiTextBox(info.keyName, info.valueList, info.label, info.defauleValue);
        }
        public static PreConditionUiTable ToPreConditionUiTable(this TransferInfo info)
        {
            // The table constructors take List<string>, so valueList is passed as is. A null list
            // or null label fails while the grid is built.
            return new PreConditionUiTable(info.keyName, info.valueList, info.label);
        }
        public static PreConditionUiHide ToPreConditionUiHide(this TransferInfo info)
        {
            // The hidden item keeps the entire description, not just its fields.
            return new PreConditionUiHide(info);
        }
        public static PreConditionUiNotify ToPreConditionUiNotify(this TransferInfo info)
        {
            return new PreConditionUiNotify(info.keyName,info.valueList,info.label);
        }
        public static PreConditionUiEditTable ToPreConditionUiEditTable(this TransferInfo info)
        {
            return new PreConditionUiEditTable(info.keyName, info.valueList, info.label);
        }

        /// <summary>
        /// 不同Ui容器输出TransferInfo
        /// </summary>
        /// <param name="checkBox"></param>
        /// <returns></returns>
        public static TransferInfo ToTransferInfo(this PreConditionUiCheckBox checkBox)
        {
            // The type comes from the enum name, such as "CheckBox", which lower-cases to a
            // constant PreConditionUi accepts, so the output can be fed back in.
            return new TransferInfo
            {
                keyName = checkBox.KeyName,
                label = checkBox.Label,
                type = checkBox.Type.ToString(),
                valueList = checkBox.SelectedStrings.ToList()
            };
        }
        public static TransferInfo ToTransferInfo(this PreConditionUiComboBox comboBox)
        {
            return new TransferInfo
            {
                keyName = comboBox.KeyName,
                label = comboBox.Label,
                type = comboBox.Type.ToString(),
                valueList = new List<string>
                {
                    comboBox.SelectedString
                }
            };
        }
        public static TransferInfo ToTransferInfo(this PreConditionUiRadioButton radioButton)
        {
            return new TransferInfo
            {
                keyName = radioButton.KeyName,
                label = radioButton.Label,
                type = radioButton.Type.ToString(),
                valueList = new List<string>
                {
                    radioButton.SelectedString
                }
            };
        }
        public static TransferInfo ToTransferInfo(this PreConditionUiTextBox textBox)
        {
            return new TransferInfo
            {
                keyName = textBox.KeyName,
                label = textBox.Label,
                type = textBox.Type.ToString(),
                valueList = new List<string>
                {
                    textBox.UserInputText
                }
            };
        }
        public static TransferInfo ToTransferInfo(this PreConditionUiTable table)
        {
            // Packs the whole comma-joined selection into one value. PreConditionUi.Results uses
            // ToTransferInfos instead.
            return new TransferInfo
            {
                keyName = table.KeyName,
                label = table.Label,
                type = table.Type.ToString(),
                valueList = new List<string>
                {
                    table.Result
                }
            };
        }
        /// <summary>
        /// Splits KeyName and Result on commas and pairs them by position, one entry per column.
        /// For example, KeyName "port,state" and Result "p1,up" give port=[p1] and state=[up]. With
        /// no row selected, Result is "" and splits into one empty part, so two or more keys fail
        /// the count check and yield a single entry with the first key and an empty value; a single
        /// key yields the same through the loop.
        /// </summary>
        public static List<TransferInfo> ToTransferInfos(this PreConditionUiTable table)
        {
            List<TransferInfo> infos = new List<TransferInfo>();
            List<string> keys = table.KeyName.Split(',').ToList();
            List<string> values = table.Result.Split(',').ToList();
            if (keys.Count != values.Count)
            {
                // 这是某一行没有进行选择的情况
                infos.Add(new TransferInfo
                {
                    keyName = keys[0],
                    label = table.Label,
                    type = table.Type.ToString(),
                    valueList = new List<string>
                        {
                            string.Empty
                        }
                });
                return infos;
            }
            // The counts are equal here, so keys[index] is always in range.
            for (int index = 0; index < values.Count; index++)
            {
                infos.Add(new TransferInfo
                {
                    keyName = keys[index],
                    label = table.Label,
                    type = table.Type.ToString(),
                    valueList = new List<string>
                    {
                        values[index]
                    }
                });
            }
            return infos;
        }
        public static List<TransferInfo> ToTransferInfos(this PreConditionUiEditTable editTable)
        {
            // Result builds a new list from the grid rows on every call.
            return editTable.Result;
        }

        public static TransferInfo ToTransferInfo(this PreConditionUiHide hide)
        {
            // Returns the very object the hidden item was built from, not a copy.
            return hide.ContainedInfo;
        }

        public static TransferInfo ToTransferInfo(this PreConditionUiNotify notify)
        {
            // Notify items carry no user input, and any direct call ends in an exception; Results
            // skips them before this could be reached.
            throw new Exception("不应该调用此方法");
        }

    }
}
