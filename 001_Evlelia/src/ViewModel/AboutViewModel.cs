/*
 * Backs the about dialog: the program's version from Conf\EvleliaConfig.xml.
 */
using System;
using Evlelia.Util;
using GalaSoft.MvvmLight;
using log4net;

namespace Evlelia.ViewModel
{
    /// <summary>
    /// Each get of Version calls EvleliaVersionLoad again, so nothing is cached, and a failure
    /// never reaches the binding.
    /// </summary>
    public class AboutViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(AboutViewModel));

        public string Version
        {
            get
            {
                try
                {
                    return EvleliaVersionLoad.GetEvleliaVersion();
                }
                catch (Exception ex)
                {
                    // It is logged, and the dialog shows an empty version instead.
                    Lgr.Error(ex);
                    return string.Empty;
                }
            }
        }
    }
}
