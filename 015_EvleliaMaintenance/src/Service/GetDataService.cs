/*
 * Implements IGetDataService by only exposing a GlobalNode that callers get and set.
 */
using Evlelia.Common;
using Evlelia.Common.Model.DbMap;
using Evlelia.Maintenance.Service.Interface;

namespace Evlelia.Maintenance.Service
{
    public class GetDataService:IGetDataService
    {
        /// <summary>
        /// Nothing in this class assigns or reads it.
        /// </summary>
        public Node GlobalNode { get; set; }
   
    }
}
