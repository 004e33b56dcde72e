/*
 * Is a bindable holder for a script's directory and file name. Both start empty and are set only
 * from inside this assembly, raising PropertyChanged on change.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.GatherScript
{
    public class GatherScriptTemp:ObservableObject
    {
        private string _scriptDir = string.Empty;
        private string _scriptFileName = string.Empty;

        public string ScriptDir
        {
            get
            {
                return _scriptDir;
            }
            internal set
            {
                Set(() => ScriptDir, ref _scriptDir, value);
            }
        }

        public string ScriptFileName
        {
            get
            {
                return _scriptFileName;
            }
            internal set
            {
                Set(() => ScriptFileName, ref _scriptFileName, value);
            }
        }
    }
}
