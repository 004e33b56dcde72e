/*
 * Creates the client of the maintenance (login) web service from the client endpoint
 * "MaintenanceWebService.EvleliaWSSoap" of the program's config (App.config: the local stand-in);
 * null when it cannot be created. The caller closes the client after the call.
 */
using System;
using Evlelia.MaintenanceWebService;
using log4net;

namespace Evlelia.Model
{
    public class MainQueryWsFactory
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainQueryWsFactory));

        public static EvleliaWSSoapClient GetInstance()
        {
            try
            {
                return new EvleliaWSSoapClient();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return null;
            }
        }
    }
}
