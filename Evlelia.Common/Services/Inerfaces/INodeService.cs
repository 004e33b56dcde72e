using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Services.Inerfaces
{
    /// <summary>The area tree kept in the local database.</summary>
    public interface INodeService
    {
        /// <summary>The root holding all areas.</summary>
        Node GlobalNode { get; }

        /// <summary>The area the suite starts in (the first area).</summary>
        Node DefaultAreaNode { get; }

        /// <summary>Stores a new area under the global node (device manager).</summary>
        Node AddArea(string name);

        void RenameArea(Node area, string name);

        /// <summary>Removes the area with its devices.</summary>
        void DeleteArea(Node area);
    }
}
