namespace Evlelia.Common.ServicesExport.Interface.NetworkConfiguration
{
    /// <summary>Layout of the work-site view; resolved by 015's context menus, no member is called.</summary>
    public interface IAreaLayoutService
    {
    }
}
