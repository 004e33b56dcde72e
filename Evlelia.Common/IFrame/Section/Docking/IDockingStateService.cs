namespace Evlelia.Common.IFrame.Section.Docking
{
    /// <summary>Docking state of the shell's panes; resolved by 015's context menus, no member is called.</summary>
    public interface IDockingStateService
    {
    }
}
