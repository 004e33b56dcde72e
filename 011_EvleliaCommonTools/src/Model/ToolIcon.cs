/*
 * Declares twelve parameterless getters, each returning one ToolIconType; UCTRLoad is exported
 * through MEF as an implementation that maps each numbered slot to a fixed value.
 */
using Evlelia.CommonTools.Util;

namespace Evlelia.CommonTools.Model
{
    public interface ToolIcon
    {
        ToolIconType GetToolType1();

        ToolIconType GetToolType2();

        ToolIconType GetToolType3();

        ToolIconType GetToolType4();

        ToolIconType GetToolType5();

        ToolIconType GetToolType6();

        ToolIconType GetToolType7();

        ToolIconType GetToolType8();

        ToolIconType GetToolType9();

        ToolIconType GetToolType10();

        ToolIconType GetToolType11();

        ToolIconType GetToolType12();
    }
}
