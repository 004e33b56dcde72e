/*
 * Holds fixed sizes, margins and paddings in device-independent units for window buttons, tree and
 * list views, home page icons, tooltips and tables, so layout code can share one set of numbers.
 * Plain numbers are const, while Thickness values are static readonly because a struct cannot be a
 * const.
 */
using System.Windows;

namespace Evlelia.CommonTools.MessageFormatQuery.Themes
{
    /// <summary>
    /// 界面上的数值型常量
    /// </summary>
    public class CommonUiConstants
    {
        #region double/Thickness

        /// <summary>
        /// These const values are compiled into every assembly that reads them, so changing one
        /// means rebuilding those callers too.
        /// </summary>
        public const double WindowOptionButtonWidth = 20;
        public const double WindowOptionButtonHeight = 20;
        public const double WindowOptionButtonStrokeThickness = 2;

        /// <summary>
        /// Thickness arguments run left, top, right, bottom, so this leaves 20 units to the right
        /// of each window option button.
        /// </summary>
        public static readonly Thickness WindowOptionButtonMargin = new Thickness(0, 0, 20, 0);

        public const double PopupWindowOptionButtonWidth = 20;
        public const double PopupWindowOptionButtonHeight = 20;
        /// <summary>
        /// Both popup buttons sit 24 units down, and the close button sits 6 units further from the
        /// right edge than the minimize button (26 against 20).
        /// </summary>
        public static readonly Thickness PopupWindowCloseButtonMargin = new Thickness(0, 24, 26, 0);
        public static readonly Thickness PopupWindowMinimizeButtonMargin = new Thickness(0, 24, 20, 0);

        public const double LogoWithNameRectangleWidth = 140;
        public const double LogoWithNameRectangleHeight = 40;

        public const double NonHomePageLevelOneIconWidth = 35;
        public const double NonHomePageLevelOneIconHeight = 35;

        public const double ComboBoxDefaultHeight = 30;
        public const double ComboBoxItemDefaultHeight = 25;

        public const double DeviceManageTreeToggleWidth = 15;
        public const double DeviceManageTreeToggleHeight = 30;
        public static readonly Thickness DeviceManageTreePadding = new Thickness(26, 15, 16, 0);

        /// <summary>
        /// In the normal state, a right margin of -15 cancels the 15-unit toggle width, so the
        /// toggle adds no net width. In the checked state, a left margin of 15 shifts it right by
        /// that same width.
        /// </summary>
        public static readonly Thickness DeviceManageTreeToggleNormalMargin = new Thickness(0, 0, -15, 0);
        public static readonly Thickness DeviceManageTreeToggleCheckedMargin = new Thickness(15, 0, 0, 0);

        public static readonly Thickness DeviceManageDeviceListViewMargin = new Thickness(18, 16, 10, 0);
        public static readonly Thickness DeivceManageDeviceIconViewMargin = new Thickness(0, 16, 60, 0);

        public const double DeviceManageDeviceViewSwitchButtonWidth = 20;
        public const double DeviceManageDeviceViewSwitchButtonHeight = 20;

        public const double DeviceManageDelyableWatermarkHeight = 25;
        public const double DeviceManageDelyableWatermarkWidth = 200;

        public static readonly Thickness DeviceManageNavListboxMargin = new Thickness(0, 16, 0, 0);
        public static readonly Thickness PilotDeploymentNavListboxMargin = new Thickness(20, 10, 0, 0);
        public static readonly Thickness DeviceManageDelyableWatermarkMargin = new Thickness(0, 13, 28, 0);
        public static readonly Thickness PilotDeploymentDelyableWatermarkMargin = new Thickness(0, 0, 30, 0);
        public static readonly Thickness DeviceManageListViewMargin = new Thickness(0, 15, 0, 0);
        public static readonly Thickness CommonTablePadding = new Thickness(27, 20, 27, 20);

        /// <summary>
        /// The 80-unit inner circle leaves a 10-unit ring on each side of the 100-unit outer one.
        /// </summary>
        public const double HomePageModuleIconOuterDiameter = 100;
        public const double HomePageModuleIconInnerDiameter = 80;

        public static readonly Thickness HomePageModuleIconLeftToolTipTextMargin = new Thickness(20, 20, 0, 0);
        public static readonly Thickness HomePageModuleIconRightToolTipTextMargin = new Thickness(0, 20, 20, 0);

        public const double TroubleShootingStepEllipseWidth = 40;
        public const double TroubleShootingStepStringHeight = 5;

        public const double TableColumnHeaderHeight = 50;
        public const double TableColumnFontSize = 22;

        public const double DeviceManageProxyOperButtonWidth = 20;
        public const double DeviceManageProxyOperButtonHeight = 20;

        public const double HomePageModuleIconToolTipWidth = 150;
        public const double HomePageModuleIconToolTipHeight = 100;
        /// <summary>
        /// A shorter tooltip height, 20 units less than the standard 100.
        /// </summary>
        public const double HomePageModuleIconToolTipHeightShort = 80;

        public const double HomePageModuleIconToolTipFontSize = 18;

        /// <summary>
        /// The two offsets mirror each other and place a tooltip 100 units to the left or to the
        /// right.
        /// </summary>
        public const double HomePageModuleIconLeftHorizontalOffset = -100;
        public const double HomePageModuleIconRightHorizontalOffset = 100;

        public const double TableRowHeight = 46;

        public static readonly Thickness TextBoxContentPadding = new Thickness(10, 0, 10, 0);

        public const double StatusIconR = 22;
        #endregion
    }
}
