/*
 * Implements ToolIcon with constant answers, so any code holding a ToolIcon gets the same icon
 * kind for a given numbered slot on every call.
 */
using Evlelia.CommonTools.Util;
using System.ComponentModel.Composition;

namespace Evlelia.CommonTools.Model
{
    /// <summary>
    /// Exporting under the interface type lets a CompositionContainer satisfy an Import of ToolIcon
    /// with this class.
    /// </summary>
    [Export(typeof(ToolIcon))]
    public class UCTRLoad : ToolIcon
    {
        public ToolIconType GetToolType1()
        {
            return ToolIconType.OidData;
        }

        public ToolIconType GetToolType2()
        {
            return ToolIconType.DHCP;
        }

        public ToolIconType GetToolType3()
        {
            return ToolIconType.Ping;
        }

        public ToolIconType GetToolType4()
        {
            return ToolIconType.BPSNMPUtil;
        }

        public ToolIconType GetToolType5()
        {
            return ToolIconType.HConfig;
        }

        public ToolIconType GetToolType6()
        {
            return ToolIconType.ZALMETIXMon;
        }

        public ToolIconType GetToolType7()
        {
            return ToolIconType.Netstar;
        }

        public ToolIconType GetToolType8()
        {
            return ToolIconType.h3cml;
        }

        public ToolIconType GetToolType9()
        {
            return ToolIconType.evlelia;
        }

        public ToolIconType GetToolType10()
        {
            return ToolIconType.znxjgj;
        }

        /// <summary>
        /// Slots 11 and 12 repeat Netstar, because slots 1 to 10 already use all ten ToolIconType
        /// members.
        /// </summary>
        public ToolIconType GetToolType11()
        {
            return ToolIconType.Netstar;
        }

        public ToolIconType GetToolType12()
        {
            return ToolIconType.Netstar;
        }

        /// <summary>
        /// GetToolType13 and GetToolType14 are not declared on ToolIcon, so callers can reach them
        /// only through a UCTRLoad reference, not through the exported interface.
        /// </summary>
        public ToolIconType GetToolType13()
        {
            return ToolIconType.Netstar;
        }

        public ToolIconType GetToolType14()
        {
            return ToolIconType.Netstar;
        }
    }
}
