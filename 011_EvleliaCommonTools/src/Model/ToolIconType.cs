/*
 * Enumerates ten icon kinds returned by ToolIcon getters, valued zero to nine in declaration
 * order.
 */
namespace Evlelia.CommonTools.Model
{
    public enum ToolIconType
    {
        OidData,
        DHCP,
        Ping,
        BPSNMPUtil,
        HConfig,
        ZALMETIXMon,
        Netstar,
        h3cml,
        evlelia,
        znxjgj ,
    }
}
