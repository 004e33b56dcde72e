/*
 * IResService. The holds are kept once per process (static): the service is had through the
 * service locator, MEF and `new`, and every instance must see the same holds. A hold keeps every
 * other owner out of the same resource (ResBase.CompareTo); the same owner may take it again.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport.Interface;

namespace Evlelia.Common.ServicesExport
{
    [Export(typeof(IResService))]
    public class ResService : IResService
    {
        private static readonly object Lock = new object();
        private static readonly List<ResBase> Holds = new List<ResBase>();

        public bool TryAddRes(ResBase res, ref string errMsg)
        {
            string msg;
            bool ok = TryAddRess(new[] { res }, out msg);
            errMsg = msg;
            return ok;
        }

        public bool TryAddRess(IEnumerable<ResBase> ress, out string errMsg)
        {
            errMsg = string.Empty;
            List<ResBase> list = ress == null ? new List<ResBase>() : ress.Where(r => r != null).ToList();
            lock (Lock)
            {
                foreach (ResBase res in list)
                {
                    ResBase held = Holds.FirstOrDefault(h => !Equals(h.ResourceToken, res.ResourceToken) && h.CompareTo(res));
                    if (held != null)
                    {
                        errMsg = held.UsageDesc ?? string.Empty;
                        return false;
                    }
                }
                Holds.AddRange(list);
            }
            return true;
        }

        public void DeleteRes(object token)
        {
            lock (Lock)
            {
                Holds.RemoveAll(h => Equals(h.ResourceToken, token));
            }
        }
    }
}
