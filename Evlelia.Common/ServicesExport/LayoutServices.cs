using Evlelia.Common.IFrame.Section.Docking;
using Evlelia.Common.ServicesExport.Interface.NetworkConfiguration;

namespace Evlelia.Common.ServicesExport
{
    /// <summary>IDockingStateService: callers only resolve it; it has no member.</summary>
    public class DockingStateService : IDockingStateService
    {
    }

    /// <summary>IAreaLayoutService: callers only resolve it; it has no member.</summary>
    public class AreaLayoutService : IAreaLayoutService
    {
    }
}
