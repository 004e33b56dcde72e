namespace Evlelia.Common.Utils
{
    /// <summary>A list/grid item with a selection check box.</summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
