/*
 * Turns a step's list of TransferInfo descriptions into an observable list of typed input items,
 * choosing the item class from each description's type text, and gathers the user's answers back
 * into TransferInfo objects through Results. The constructor also checks whether the only
 * interactive item is a single combo box, with hidden items ignored. If so, it marks the step as
 * directly confirmable and listens to that combo box, so picking a value at once sends a
 * PcUiConfirmedMessage carrying this instance. Cleanup must be called to detach that listener.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.CustomException;
using Evlelia.TroubleShooting.Model.Message;
using Evlelia.TroubleShooting.Model.preContidion;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// UI变量基类
    /// </summary>
    public class PreConditionUi : ViewModelBase
    {
        #region 常量
        /// <summary>
        /// Incoming type text is compared after ToLower, so these constants must stay lower case. A
        /// description typed "TextBox" or "TEXTBOX" still matches here.
        /// </summary>
        private const string TextBoxType = "textbox";
        private const string ComboBoxType = "combobox";
        private const string RadioButtonType = "radiobutton";
        private const string CheckBoxType = "checkbox";
        private const string TableType = "table";
        private const string HideType = "hide";
        private const string NotifyType = "notify";
        private const string EditTableType = "edittable";
        #endregion
        /// <summary>
        /// Filled only by the constructor, in the order of the incoming descriptions. Results emits
        /// its entries in this same order.
        /// </summary>
        private ObservableCollection<PreConditionUiBase> _conditions = new ObservableCollection<PreConditionUiBase>();
        /// <summary>
        /// Holds the combo box that drives auto-confirmation. It stays null unless the scan in the
        /// constructor meets at least one combo box, and Cleanup checks for that.
        /// </summary>
        private readonly PreConditionUiComboBox _comBoxItem;
        private bool _isDirectlyConfirm;
        #region 特征字段
        public int Step { get; private set; }
        /// <summary>
        /// 可以为空
        /// </summary>
        public ObservableCollection<PreConditionUiBase> Conditions
        {
            get { return _conditions; }
            internal set { Set(() => Conditions, ref _conditions, value); }
        }

        /// <summary>
        /// True only when the step holds exactly one combo box plus any number of hidden items. In
        /// that case, choosing a value sends PcUiConfirmedMessage on its own.
        /// </summary>
        public bool IsDirectlyConfirm
        {
            get { return _isDirectlyConfirm; }
            private set { Set(()=>IsDirectlyConfirm,ref _isDirectlyConfirm,value); }
        }
        #endregion
        public PreConditionUi(int step, IEnumerable<TransferInfo> infos)
        {
            // The sequence is enumerated once here. A null infos makes ToList throw before
            // anything is built.
            List<TransferInfo> result = infos.ToList();
            Step = step;
            foreach (TransferInfo info in result)
            {
                // Lower-casing makes the match case-insensitive. A description with a null type
                // fails here with a NullReferenceException.
                string type = info.type.ToLower();
                switch (type)
                {
                    case TextBoxType:
                        Conditions.Add(info.ToPreConditionUiTextBox());
                        break;
                    case CheckBoxType:
                        Conditions.Add(info.ToPreConditionuiCheckBox());
                        break;
                    case ComboBoxType:
                        Conditions.Add(info.ToPreConditionUiComboBox());
                        break;
                    case RadioButtonType:
                        Conditions.Add(info.ToPreConditionUiRadioButton());
                        break;
                    case TableType:
                        Conditions.Add(info.ToPreConditionUiTable());
                        break;
                    case HideType:
                        Conditions.Add(info.ToPreConditionUiHide());
                        break;
                    case NotifyType:
                        Conditions.Add(info.ToPreConditionUiNotify());
                        break;
                    case EditTableType:
                        Conditions.Add(info.ToPreConditionUiEditTable());
                        break;
                    default:
                        // Unknown kinds are handed to the helper together with the original, not
                        // lower-cased, type text.
                        EvleliaExceptionThrowHelper.Throw(ExceptionType.ConditionItemNotExsist, info.type);
                        break;

                }
            }
            //判断一下，这个PCUI是否只有一个可控的类型
            int total = 0;
            // Counts combo boxes while skipping hidden items. Any other item kind resets the count
            // to zero and ends the scan, and a second combo box also ends it with the count at 2.
            // For example, [Hide, ComboBox, Hide] gives 1, [ComboBox, TextBox] gives 0, [ComboBox,
            // ComboBox] gives 2, and an empty list gives 0.
            foreach (PreConditionUiBase preConditionUiBase in Conditions)
            {
                if (preConditionUiBase is PreConditionUiComboBox)
                {
                    total++;
                    if (total > 1)
                    {
                        //说明还有其他的
                        break;
                    }
                    // Keeps the first combo box seen. When a second one turns up, the loop breaks
                    // before reaching here, so the field can be set even though no subscription
                    // follows. Removing the never-added handler in Cleanup is then a no-op.
                    _comBoxItem = preConditionUiBase as PreConditionUiComboBox;
                }
                else if (!(preConditionUiBase is PreConditionUiHide))
                {
                    total = 0;
                    break;
                }
            }
            // Only exactly one combo box enables direct confirmation; zero or several leave
            // IsDirectlyConfirm false.
            if (total == 1)
            {
                IsDirectlyConfirm = true;
                _comBoxItem.PropertyChanged += ComBoxItemOnPropertyChanged;
            }
        }

        /// <summary>
        /// Reacts only to SelectedString notifications, which the combo box raises when one of its
        /// options becomes selected. Clearing a choice raises nothing, so no message is sent for
        /// it.
        /// </summary>
        private void ComBoxItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName=="SelectedString")
            {
                // The whole step is the payload, so a receiver of the message can read Results
                // from it.
                Messenger.Default.Send(new PcUiConfirmedMessage(this));
            }
        }

        /// <summary>
        /// 返回值 可以为空
        /// </summary>
        public List<TransferInfo> Results
        {
            // Builds a new list on every read by checking each item's concrete type in turn; the
            // first match wins. Tables and edit tables can add several entries and notify items
            // add none, so the count can differ from Conditions.Count.
            get
            {
                var resultList = new List<TransferInfo>();
                foreach (var item in Conditions)
                {
                    PreConditionUiCheckBox chbox = item as PreConditionUiCheckBox;
                    if (chbox != null)
                    {
                        resultList.Add(chbox.ToTransferInfo());
                        continue;
                    }
                    PreConditionUiComboBox cbox = item as PreConditionUiComboBox;
                    if (cbox != null)
                    {
                        resultList.Add(cbox.ToTransferInfo());
                        continue;
                    }
                    PreConditionUiRadioButton rbtn = item as PreConditionUiRadioButton;
                    if (rbtn != null)
                    {
                        resultList.Add(rbtn.ToTransferInfo());
                        continue;
                    }
                    PreConditionUiTextBox txtBox = item as PreConditionUiTextBox;
                    if (txtBox != null)
                    {
                        resultList.Add(txtBox.ToTransferInfo());
                        continue;
                    }
                    PreConditionUiTable ptbox = item as PreConditionUiTable;
                    if (ptbox != null)
                    {
                        // A selectable table adds one entry per key named in its KeyName, or a
                        // single empty entry when no row is selected.
                        resultList.AddRange(ptbox.ToTransferInfos());
                        continue;
                    }
                    PreConditionUiHide phide = item as PreConditionUiHide;
                    if (phide != null)
                    {
                        resultList.Add(phide.ToTransferInfo());
                        continue;
                    }
                    PreConditionUiNotify pnotify = item as PreConditionUiNotify;
                    if (pnotify != null)
                    {
                        // Notify items carry no input. Skipping them here keeps their throwing
                        // ToTransferInfo from ever being called by Results.
                        continue;
                    }
                    PreConditionUiEditTable editTable = item as PreConditionUiEditTable;
                    if (editTable!=null)
                    {
                        // An edit table adds one entry per grid row.
                        resultList.AddRange(editTable.ToTransferInfos());
                        continue;
                    }
                    // Reached only for a PreConditionUiBase subtype with no branch above. A new
                    // item kind needs a branch here as well as a case in the constructor.
                    throw new System.Exception("无效的Condition");
                }
                return resultList;
            }
        }

        /// <summary>
        /// Detaches the combo-box listener, so the step no longer sends confirmation messages, and
        /// keeps the combo box from holding a reference back to this step.
        /// </summary>
        public override void Cleanup()
        {
            if (_comBoxItem != null)
            {
                _comBoxItem.PropertyChanged -= ComBoxItemOnPropertyChanged;
            }
            base.Cleanup();
        }
    }
}
