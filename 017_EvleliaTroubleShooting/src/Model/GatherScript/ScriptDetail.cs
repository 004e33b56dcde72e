/*
 * Pairs a target device type with the script text to run on that type. Both values start as empty
 * strings and can only be set from inside this assembly. Each change raises PropertyChanged so
 * bound views refresh.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Model.GatherScript
{
    public class ScriptDetail:ObservableObject
    {
        private string _targetDeviceType = string.Empty;

        public string TargetDeviceType
        { 
            get
            {
                return _targetDeviceType;
            }
            internal set
            {
                Set(() => TargetDeviceType, ref _targetDeviceType, value);
            }
        }

        private string _scriptContent = string.Empty;
        public string ScriptContent
        {
            get
            {
                return _scriptContent;
            }
            internal set
            {
                Set(() => ScriptContent, ref _scriptContent, value);
            }
        }
    }
}
