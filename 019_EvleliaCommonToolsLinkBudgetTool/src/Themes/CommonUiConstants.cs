/*
 * Fixed sizes, offsets and thicknesses, in device-independent units, for window buttons, tables,
 * tooltips, navigation lists and other controls. The doubles are const, so their values are copied
 * into any code that uses them at compile time, and changing one means rebuilding that code. The
 * Thickness values are static readonly because Thickness is a struct and cannot be const; each is
 * created once, when the class is first used.
 */
using System.Windows;

namespace Evlelia.CommonTools.LinkBudgetTool.Themes
{
    public class CommonUiConstants
    {
        /// <summary>
        /// These three values size and draw the window option buttons together, so changing one
        /// alone may clip or distort the button.
        /// </summary>
        public const double WindowOptionButtonWidth = 20.0;
        public const double WindowOptionButtonHeight = 20.0;
        public const double WindowOptionButtonStrokeThickness = 2.0;

        public const double PopupWindowOptionButtonWidth = 20.0;
        public const double PopupWindowOptionButtonHeight = 20.0;

        public const double LogoWithNameRectangleWidth = 140.0;
        public const double LogoWithNameRectangleHeight = 40.0;

        public const double NonHomePageLevelOneIconWidth = 35.0;
        public const double NonHomePageLevelOneIconHeight = 35.0;

        public const double ComboBoxDefaultHeight = 30;
        public const double ComboBoxItemDefaultHeight = 25;

        public const double DeviceManageTreeToggleWidth = 15.0;
        public const double DeviceManageTreeToggleHeight = 30.0;

        public const double DeviceManageDeviceViewSwitchButtonWidth = 20.0;
        public const double DeviceManageDeviceViewSwitchButtonHeight = 20.0;

        public const double DeviceManageDelyableWatermarkHeight = 25.0;
        public const double DeviceManageDelyableWatermarkWidth = 200.0;

        /// <summary>
        /// With an outer diameter of 100 and an inner one of 80, the ring between them is 10 units
        /// wide on each side.
        /// </summary>
        public const double HomePageModuleIconOuterDiameter = 100.0;
        public const double HomePageModuleIconInnerDiameter = 80.0;

        public const double TroubleShootingStepEllipseWidth = 40.0;
        public const double TroubleShootingStepStringHeight = 5.0;

        public const double TableColumnHeaderHeight = 50.0;
        public const double TableColumnFontSize = 22.0;

        public const double DeviceManageProxyOperButtonWidth = 20.0;
        public const double DeviceManageProxyOperButtonHeight = 20.0;

        public const double HomePageModuleIconToolTipWidth = 150.0;
        public const double HomePageModuleIconToolTipHeight = 100.0;
        /// <summary>
        /// This is the shorter alternative to the 100-unit tooltip height; the tooltip width stays
        /// at 150 either way.
        /// </summary>
        public const double HomePageModuleIconToolTipHeightShort = 80.0;
        public const double HomePageModuleIconToolTipFontSize = 18.0;
        /// <summary>
        /// The two offsets mirror each other: -100 moves the tooltip left of its icon and 100 moves
        /// it right.
        /// </summary>
        public const double HomePageModuleIconLeftHorizontalOffset = -100.0;
        public const double HomePageModuleIconRightHorizontalOffset = 100.0;

        public const double TableRowHeight = 46.0;

        public const double StatusIconR = 22.0;

        /// <summary>
        /// Thickness arguments run left, top, right, bottom, so this leaves 20 units to the right
        /// of each button and nothing elsewhere.
        /// </summary>
        public static readonly Thickness WindowOptionButtonMargin = new Thickness(0, 0, 20, 0);

        /// <summary>
        /// The close and minimize buttons share a top margin of 24 but differ on the right, 26
        /// against 20.
        /// </summary>
        public static readonly Thickness PopupWindowCloseButtonMargin = new Thickness(0, 24, 26, 0);
        public static readonly Thickness PopupWindowMinimizeButtonMargin = new Thickness(0, 24, 20, 0);

        public static readonly Thickness DeviceManageTreePadding = new Thickness(26, 15, 16, 0);
        /// <summary>
        /// A right margin of -15 cancels the toggle's 15-unit width, so in the normal state it
        /// takes up no horizontal space in layout. The checked margin below instead adds 15 on the
        /// left.
        /// </summary>
        public static readonly Thickness DeviceManageTreeToggleNormalMargin = new Thickness(0, 0, -15, 0);
        public static readonly Thickness DeviceManageTreeToggleCheckedMargin = new Thickness(15, 0, 0, 0);

        public static readonly Thickness DeviceManageDeviceListViewMargin = new Thickness(18, 16, 10, 0);
        public static readonly Thickness DeivceManageDeviceIconViewMargin = new Thickness(0, 16, 60, 0);

        public static readonly Thickness DeviceManageNavListboxMargin = new Thickness(0, 16, 0, 0);
        public static readonly Thickness PilotDeploymentNavListboxMargin = new Thickness(20, 10, 0, 0);

        public static readonly Thickness DeviceManageDelyableWatermarkMargin = new Thickness(0, 13, 28, 0);
        public static readonly Thickness PilotDeploymentDelyableWatermarkMargin = new Thickness(0, 0, 30, 0);

        public static readonly Thickness DeviceManageListViewMargin = new Thickness(0, 15, 0, 0);

        /// <summary>
        /// Pads tables by 27 on the left and right and by 20 on the top and bottom.
        /// </summary>
        public static readonly Thickness CommonTablePadding = new Thickness(27, 20, 27, 20);

        public static readonly Thickness HomePageModuleIconLeftToolTipTextMargin = new Thickness(20, 20, 0, 0);
        public static readonly Thickness HomePageModuleIconRightToolTipTextMargin = new Thickness(0, 20, 20, 0);

        /// <summary>
        /// Gives 10 units of horizontal padding inside text boxes and none vertically.
        /// </summary>
        public static readonly Thickness TextBoxContentPadding = new Thickness(10, 0, 10, 0);
    }
}
