/*
 * Holds one row of a check result: the checked item, its result and detail text, as bindable
 * strings that start empty.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Util
{
    public class CheckResultList : ViewModelBase
    {
        #region Properties

        private string _checkItem = string.Empty;
        public string CheckItem
        {
            get { return _checkItem; }
            // Setters are internal, so only code in this assembly fills a row; Set raises
            // PropertyChanged only when the value really changes.
            internal set
            {
                Set("CheckItem", ref _checkItem, value);
            }
        }

        private string _checkResult = string.Empty;
        public string CheckResult
        {
            get { return _checkResult; }
            internal set
            {
                Set("CheckResult", ref _checkResult, value);
            }
        }

        private string _resultInformation = string.Empty;
        public string ResultInformation
        {
            get { return _resultInformation; }
            internal set
            {
                Set("ResultInformation", ref _resultInformation, value);
            }
        }

        #endregion
    }
}
