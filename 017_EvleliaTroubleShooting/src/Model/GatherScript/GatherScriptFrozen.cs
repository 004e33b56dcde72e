/*
 * Is a built-in script. It carries a collection of per-device ScriptDetail entries plus two
 * string-to-string-list dictionaries. All three start empty and can only be replaced from inside
 * this assembly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.GatherScript
{
    public class GatherScriptFrozen : GatherScriptBase
    {
        public GatherScriptFrozen(string name, string dir, string desc)
            : base(name, dir, desc)
        {
            ScriptDesc = desc;
            ScriptType = ScriptType.Frozen;
        }
        /// <summary>
        /// This is an ObservableCollection, so adding or removing details notifies views even
        /// without replacing the collection.
        /// </summary>
        private ObservableCollection<ScriptDetail> _frozenScriptDetails=new ObservableCollection<ScriptDetail>();
        /// <summary>
        /// Plain dictionaries give no change notice, so editing their contents updates no view.
        /// Only assigning a new dictionary through the setter raises PropertyChanged.
        /// </summary>
        private Dictionary<string, List<string>> _typeDic=new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> _allTypeDic=new Dictionary<string, List<string>>();
        public ObservableCollection<ScriptDetail> FrozenScriptDetails
        {
            get
            {
                return _frozenScriptDetails;
            }
            internal set
            {
                Set(() => FrozenScriptDetails, ref _frozenScriptDetails, value);
            }
        }

        public Dictionary<string, List<string>> TypeDic
        {
            get
            {
                return _typeDic;
            }
            internal set
            {
                Set(() => TypeDic, ref _typeDic, value);
            }
        }

        public Dictionary<string, List<string>> AllTypeDic
        {
            get
            {
                return _allTypeDic;
            }
            internal set
            {
                Set(() => AllTypeDic, ref _allTypeDic, value);
            }
        }
    }
}
