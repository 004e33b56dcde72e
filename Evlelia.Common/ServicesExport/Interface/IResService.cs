using System.Collections.Generic;
using Evlelia.Common.Model.Res;

namespace Evlelia.Common.ServicesExport.Interface
{
    /// <summary>
    /// Holds on shared resources (devices, serial ports, scripts): a module takes a resource for an
    /// owner object before it works on it and releases everything that owner holds when done.
    /// </summary>
    public interface IResService
    {
        /// <summary>
        /// Takes res for its owner. False, with errMsg the busy text of the hold that is in the way,
        /// while another owner holds the same resource.
        /// </summary>
        bool TryAddRes(ResBase res, ref string errMsg);

        /// <summary>Takes all of them, or none (false, errMsg as TryAddRes) when one is held by another owner.</summary>
        bool TryAddRess(IEnumerable<ResBase> ress, out string errMsg);

        /// <summary>Releases every hold of this owner.</summary>
        void DeleteRes(object token);
    }

    public static class ResServiceExtensions
    {
        /// <summary>TryAddRes for callers that pass the message as out.</summary>
        public static bool TryAddRes(this IResService service, ResBase res, out string errMsg)
        {
            errMsg = string.Empty;
            return service.TryAddRes(res, ref errMsg);
        }
    }
}
