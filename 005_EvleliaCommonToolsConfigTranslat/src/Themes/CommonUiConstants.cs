/*
 * Central table of sizes, margins and offsets for window buttons, trees, tables, tooltips and
 * icons, so each layout value is defined once. Plain numbers are const, while Thickness values are
 * static readonly because a struct cannot be a C# constant. Several margins and offsets are
 * derived from neighbouring sizes, so changing a size also moves the spacing that depends on it.
 */
using System.Windows;

namespace Evlelia.CommonTools.ConfigTranslationTool.Themes
{
    public class CommonUiConstants
    {
        public const double WindowOptionButtonWidth = 20;
        public const double WindowOptionButtonHeight = 20;
        public const double WindowOptionButtonStrokeThickness = 2;
        /// <summary>
        /// The right margin equals the button width, so each option button leaves a gap of one
        /// button width (20) on its right.
        /// </summary>
        public static readonly Thickness WindowOptionButtonMargin = new Thickness(0, 0, WindowOptionButtonWidth, 0);

        public const double PopupWindowOptionButtonWidth = 20;
        public const double PopupWindowOptionButtonHeight = 20;
        /// <summary>
        /// The close and minimise buttons share the 24 top offset but differ by 6 in right margin
        /// (26 vs 20).
        /// </summary>
        public static readonly Thickness PopupWindowCloseButtonMargin = new Thickness(0, 24, 26, 0);
        public static readonly Thickness PopupWindowMinimizeButtonMargin = new Thickness(0, 24, 20, 0);

        public const double LogoWithNameRectangleWidth = 140;
        public const double LogoWithNameRectangleHeight = 40;

        public const double NonHomePageLevelOneIconWidth = 35;
        public const double NonHomePageLevelOneIconHeight = 35;

        /// <summary>
        /// Dropdown items are 5 shorter than the box itself (25 vs 30).
        /// </summary>
        public const double ComboBoxDefaultHeight = 30;
        public const double ComboBoxItemDefaultHeight = 25;

        public const double DeviceManageTreeToggleWidth = 15;
        public const double DeviceManageTreeToggleHeight = 30;
        public static readonly Thickness DeviceManageTreePadding = new Thickness(26, 15, 16, 0);
        /// <summary>
        /// The normal margin pulls the right edge in by the toggle width (-15) and the checked
        /// margin pushes the left edge out by it (15). Switching state therefore shifts the toggle
        /// by exactly one toggle width, and changing DeviceManageTreeToggleWidth changes both
        /// margins.
        /// </summary>
        public static readonly Thickness DeviceManageTreeToggleNormalMargin =
            new Thickness(0, 0, -DeviceManageTreeToggleWidth, 0);
        public static readonly Thickness DeviceManageTreeToggleCheckedMargin = new Thickness(DeviceManageTreeToggleWidth, 0, 0, 0);

        public const double DeviceManageDeviceViewSwitchButtonWidth = 20;
        public const double DeviceManageDeviceViewSwitchButtonHeight = 20;
        public static readonly Thickness DeviceManageDeviceListViewMargin = new Thickness(18, 16, 10, 0);
        public static readonly Thickness DeivceManageDeviceIconViewMargin = new Thickness(0, 16, 60, 0);

        public static readonly Thickness DeviceManageNavListboxMargin = new Thickness(0, 16, 0, 0);
        public static readonly Thickness PilotDeploymentNavListboxMargin = new Thickness(20, 10, 0, 0);

        public const double DeviceManageDelyableWatermarkHeight = 25;
        public const double DeviceManageDelyableWatermarkWidth = 200;
        public static readonly Thickness DeviceManageDelyableWatermarkMargin = new Thickness(0, 13, 28, 0);
        public static readonly Thickness PilotDeploymentDelyableWatermarkMargin = new Thickness(0, 0, 30, 0);

        public static readonly Thickness DeviceManageListViewMargin = new Thickness(0, 15, 0, 0);

        public const double HomePageModuleIconOuterDiameter = 100;
        /// <summary>
        /// With an outer diameter of 100 and an inner diameter of 80, the ring between them is 10
        /// wide on each side.
        /// </summary>
        public const double HomePageModuleIconInnerDiameter = 80;
        public static readonly Thickness HomePageModuleIconLeftToolTipTextMargin = new Thickness(20, 20, 0, 0);
        public static readonly Thickness HomePageModuleIconRightToolTipTextMargin = new Thickness(0, 20, 20, 0);

        public const double TroubleShootingStepEllipseWidth = 40;
        public const double TroubleShootingStepStringHeight = 5;

        /// <summary>
        /// Header rows are 50 high, while data rows (TableRowHeight) are 46.
        /// </summary>
        public const double TableColumnHeaderHeight = 50;
        public const double TableColumnFontSize = 22;
        public static readonly Thickness CommonTablePadding = new Thickness(27, 20, 27, 20);

        public const double DeviceManageProxyOperButtonWidth = 20;
        public const double DeviceManageProxyOperButtonHeight = 20;

        //首页功能模块Icon提示框宽度
        public const double HomePageModuleIconToolTipWidth = 150;
        //首页功能模块Icon提示框高度
        public const double HomePageModuleIconToolTipHeight = 100;
        //首页功能模块Icon提示框高度-短
        public const double HomePageModuleIconToolTipHeightShort = 80;
        //首页功能模块Icon提示框字体大小
        public const double HomePageModuleIconToolTipFontSize = 18;
        //首页功能模块Icon左边提示框水平偏移量
        public const double HomePageModuleIconLeftHorizontalOffset = -100;
        //首页功能模块Icon右边提示框水平偏移量
        public const double HomePageModuleIconRightHorizontalOffset =
            HomePageModuleIconOuterDiameter;

        public static readonly Thickness TextBoxContentPadding = new Thickness(10, 0, 10, 0);

        public const double TableRowHeight = 46;

        public const double StatusIconR = 22;
    }
}
