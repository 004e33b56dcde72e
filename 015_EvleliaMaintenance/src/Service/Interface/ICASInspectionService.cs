using System;
using Evlelia.Common.Utils.Communication;

namespace Evlelia.Maintenance.Service.Interface
{
    /// <summary>
    /// CAS automatic inspection: the CAS host runs the CAS check program handed over through the
    /// suite's FTP server (as the CAS configuration check does) and sends back its XML result.
    /// </summary>
    public interface ICASInspectionService
    {
        /// <summary>
        /// Runs the inspection on a logged-in CAS host; returns the local path of the result XML.
        /// progress gets the percentage and a line for the job's log; isStop is asked between steps.
        /// Throws with the reason when a step fails.
        /// </summary>
        string Inspect(NewDeviceCommunication communication, string deviceIp, string resultName, Action<double, string> progress, Func<bool> isStop);
    }
}
