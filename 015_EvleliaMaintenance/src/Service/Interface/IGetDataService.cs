/*
 * Exposes one read-write global Node through this service.
 */
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Maintenance.Service.Interface {
    public interface IGetDataService {
  
        Node GlobalNode { get; set; }

        
    }
}
