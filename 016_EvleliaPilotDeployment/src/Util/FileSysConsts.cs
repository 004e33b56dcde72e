/*
 * Holds fixed limits for sessions and string length, and one application-wide session collection;
 * because SessionList is static with a public setter, replacing it changes it for every reader.
 */
using System.Collections.ObjectModel;

namespace Evlelia.PilotDeployment.Util
{
    using Evlelia.PilotDeployment.Model;

    public class FileSysConsts
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(FileSysConsts));

        public const int MaxSessionCount = 10;

        public const int MaxStringLength = 64;

        private static ObservableCollection<SessionItem> _sessionList = new ObservableCollection<SessionItem>();
        public static ObservableCollection<SessionItem> SessionList { get { return _sessionList; } set { _sessionList = value; } }
    }
}
