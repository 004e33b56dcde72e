/*
 * Is the common base of gathered scripts. It holds a name, a directory, a description and a
 * binding path, each raising PropertyChanged through Set when its value changes. ScriptType is
 * fixed by the subclass constructors. ShallVisible starts true, so scripts show until a search
 * runs, and SetIsVisible recomputes it from a case-insensitive name match. Tree nodes call that
 * method during their own search.
 */
using System;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.GatherScript
{
    /// <summary>
    /// 采集脚本对象
    /// </summary>
    public abstract class GatherScriptBase:ObservableObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dir"></param>
        /// <param name="desc"></param>
        protected GatherScriptBase(string name, string dir = "", string desc = "")
        {
            ScriptName = name;
            ScriptDir = dir;
            ScriptDesc = desc;
        }
        private string _scriptName=string.Empty;
        private string _scriptDir = string.Empty;
        private string _scriptDesc = string.Empty;
        private string _boundScriptDir = string.Empty;
        /// <summary>
        /// Starts true so a freshly built tree shows every script before any search.
        /// </summary>
        private bool _shallVisible = true;

        /// <summary>
        /// 脚本种类
        /// </summary>
        public ScriptType ScriptType
        { 
            get;
            // Only subclasses assign this, each once in its constructor (Custom or Frozen).
            protected set;
        }

        /// <summary>
        /// 脚本名称
        /// </summary>
        public string ScriptName 
        {
            get
            {
                return _scriptName;
            }
            set
            {
                Set(()=>ScriptName, ref _scriptName, value);
            }
        }
        /// <summary>
        /// 脚本路径
        /// </summary>
        public string ScriptDir 
        {
            get
            {
                return _scriptDir;
            }
            set
            {
                Set(() => ScriptDir, ref _scriptDir, value);
            }
        }
        /// <summary>
        /// 脚本描述
        /// </summary>
        public string ScriptDesc 
        {
            get
            {
                return _scriptDesc;
            }
            set
            {
                Set(() => ScriptDesc, ref _scriptDesc, value);
            }
        }

        /// <summary>
        /// 采集后将自定义脚本绑定到此分析脚本名/固化的挂载形式：TabName.ElementName
        /// </summary>
        public string BoundScriptDir 
        {
            get
            {
                return _boundScriptDir;
            }
            set
            {
                Set(() => BoundScriptDir, ref _boundScriptDir, value);
            }
        }

        /// <summary>
        /// 脚本是否为显示状态。控制特性功能的显示
        /// </summary>
        public bool ShallVisible
        {
            get
            {
                return _shallVisible;
            }
            set
            {
                Set(()=>ShallVisible, ref _shallVisible, value);
            }
        }

        /// <summary>
        /// 根据搜索条件，设置脚本是否显示
        /// </summary>
        /// <param name="text"></param>
        public bool SetIsVisible(string text)
        {
            // Both sides are lowercased, so MEM matches MemInfo. An empty text matches every name,
            // which makes everything visible. A null text, or a null ScriptName, makes ToLower
            // throw, so callers must pass a string.
            ShallVisible = ScriptName.ToLower().Contains(text.ToLower());
            return ShallVisible;
        }
    }
}
