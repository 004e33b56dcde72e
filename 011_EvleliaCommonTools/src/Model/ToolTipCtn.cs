/*
 * Two tip content kinds, recommend and download, valued 0 and 1 by order.
 */
namespace Evlelia.CommonTools.Model
{
    public enum ToolTipCtn
    {
        recommend,
        download
    }
}
