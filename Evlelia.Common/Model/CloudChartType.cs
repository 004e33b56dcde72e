/*
 * Category of a cloud-chart / gather-script tree node. 010 (DataBase.ConvertCloudChartType,
 * CloudChartTypeViewModel) maps the cloud categories onto it; 017 (GatherScriptNodeService and
 * the script tree nodes) uses it for its own tree categories. MenuNone is the default.
 */
namespace Evlelia.Common.Model
{
    public enum CloudChartType
    {
        MenuNone,
        // 010: cloud chart categories
        Common,
        Switch,
        Route,
        UpdaterInformation,
        RouterProject,
        SwitchProject,
        WirelessProject,
        SecurityProject,
        IMCProject,
        Epon_Eoc,
        VDCProject,
        // 017: gather script tree categories
        OverView,
        UnitAppMemOverView,
        AppMemOverView,
        Manage,
        Normal,
        Custom,
        Cloud,
        PublicProtocols,
        Router,
        Wireless,
        Secure,
        IMC,
        EoC,
        RouterProducts,
        SwitchProducts,
        CloudProducts,
        Logout
    }
}
