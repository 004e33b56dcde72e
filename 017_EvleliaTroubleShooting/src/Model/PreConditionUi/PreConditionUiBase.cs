/*
 * Holds the state shared by every input item: the result key, the caption, a type tag and an
 * observable list of options built from the description's value strings. Subclasses pass the
 * description fields to the protected constructor and set Type themselves.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using Evlelia.Common.Model.CustomException;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    public class PreConditionUiBase:ViewModelBase
    {
        private string _keyName = string.Empty;
        private string _label = string.Empty;
        private ObservableCollection<PreConditionSelectItem> _values = new ObservableCollection<PreConditionSelectItem>();

        /// <summary>
        /// Leaves KeyName and Label empty, Values empty and Type at its default value; the hidden
        /// item is built this way.
        /// </summary>
        protected PreConditionUiBase()
        {

        }
        protected PreConditionUiBase(string key,IEnumerable<string> values,string label)
        {
            KeyName = key;
            Label = label;
            // A null or empty value list leaves Values empty rather than failing. Each string
            // becomes one unselected option, in input order and with duplicates kept.
            if (values!=null && values.Any())
            {
                foreach (string value in values)
                {
                    Values.Add(new PreConditionSelectItem(value));
                }
            }
        }

        /// <summary>
        /// 这个key是用于返回结果集的的时候，key-value中的key
        /// </summary>
        public string KeyName
        {
            get { return _keyName; }
            private set { Set(() => KeyName, ref _keyName, value); }
        }

        /// <summary>
        /// 这个类型是显示在某个容器上方或者左方的那个描述性字段
        /// </summary>
        public string Label
        {
            get { return _label; }
            private set { Set(() => Label,ref _label,value); }
        }

        /// <summary>
        /// 该Ui变量的类型(COMBOBOX、CHECKBOX等)
        /// </summary>
        public PreConditionUiType Type { get; protected set; }

        /// <summary>
        /// 值多选单选的列表（根据容器的类型，决定是多选还是单选）
        /// </summary>
        public ObservableCollection<PreConditionSelectItem> Values
        {
            get { return _values; }
            set { Set(()=>Values,ref _values,value); }
        }
    }
}
