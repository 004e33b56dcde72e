using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.ServicesExport.Interface
{
    /// <summary>Data the modules share: the current work site and the root of the area tree.</summary>
    public interface IShareDataService
    {
        Node CurAreaNode { get; }
        Node GlobalNode { get; }
    }
}
