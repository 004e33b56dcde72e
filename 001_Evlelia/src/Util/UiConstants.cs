/*
 * Fixed layout values for the main window: its logical size of 1280 by 800, and margins, given as
 * left, top, right, bottom, for the logo, window buttons and module list.
 */
using System.Windows;

namespace Evlelia.Util
{
    /// <summary>
    /// UI常量，找不到合适的带界面的单元，就摆在这里...
    /// </summary>
    public class UiConstants
    {
        /// <summary>
        /// 逻辑高度和宽度
        /// </summary>
        public const double MainWindowHeight = 800;

        public const double MainWindowWidth = 1280;

        public static readonly Thickness LogoWithNameRectangleMargin = new Thickness(38, 14, 0, 0);
        public static readonly Thickness WindowOptionsWholeMargin = new Thickness(0, 24, 38, 0);
        public static readonly Thickness ModulesListMargin = new Thickness(50, 25, 50, 10);
    }
}
