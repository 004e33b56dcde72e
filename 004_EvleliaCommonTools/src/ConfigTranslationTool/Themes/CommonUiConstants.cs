/*
 * Gathers fixed layout numbers in device-independent units (widths, heights, font sizes, offsets
 * and margins) so code and XAML can read them from one place. It has no logic and no instance
 * state.
 */
using System.Windows;

namespace Evlelia.CommonTools.ConfigTranslationTool.Themes
{
    public class CommonUiConstants
    {
        /// <summary>
        /// These are const, so the compiler copies their values into every assembly built against
        /// them; after changing one, those assemblies must be rebuilt to see the new value.
        /// </summary>
        public const double WindowOptionButtonWidth = 20d;
        public const double WindowOptionButtonHeight = 20d;
        public const double WindowOptionButtonStrokeThickness = 2d;
        public const double PopupWindowOptionButtonWidth = 20d;
        public const double PopupWindowOptionButtonHeight = 20d;
        public const double LogoWithNameRectangleWidth = 140d;
        public const double LogoWithNameRectangleHeight = 40d;
        public const double NonHomePageLevelOneIconWidth = 35d;
        public const double NonHomePageLevelOneIconHeight = 35d;
        public const double ComboBoxDefaultHeight = 30d;
        public const double ComboBoxItemDefaultHeight = 25d;
        public const double DeviceManageTreeToggleWidth = 15d;
        public const double DeviceManageTreeToggleHeight = 30d;
        public const double DeviceManageDeviceViewSwitchButtonWidth = 20d;
        public const double DeviceManageDeviceViewSwitchButtonHeight = 20d;
        public const double DeviceManageDelyableWatermarkHeight = 25d;
        public const double DeviceManageDelyableWatermarkWidth = 200d;
        public const double HomePageModuleIconOuterDiameter = 100d;
        /// <summary>
        /// With an inner diameter of 80 inside an outer diameter of 100, the ring is (100 - 80) / 2
        /// = 10 units wide on each side.
        /// </summary>
        public const double HomePageModuleIconInnerDiameter = 80d;
        public const double TroubleShootingStepEllipseWidth = 40d;
        public const double TroubleShootingStepStringHeight = 5d;
        public const double TableColumnHeaderHeight = 50d;
        public const double TableColumnFontSize = 22d;
        public const double DeviceManageProxyOperButtonWidth = 20d;
        public const double DeviceManageProxyOperButtonHeight = 20d;
        public const double HomePageModuleIconToolTipWidth = 150d;
        public const double HomePageModuleIconToolTipHeight = 100d;
        /// <summary>
        /// This is the shorter tooltip variant, 20 units less than HomePageModuleIconToolTipHeight.
        /// </summary>
        public const double HomePageModuleIconToolTipHeightShort = 80d;
        public const double HomePageModuleIconToolTipFontSize = 18d;
        /// <summary>
        /// The left and right offsets mirror each other at -100 and 100.
        /// </summary>
        public const double HomePageModuleIconLeftHorizontalOffset = -100d;
        public const double HomePageModuleIconRightHorizontalOffset = 100d;
        public const double TableRowHeight = 46d;
        public const double StatusIconR = 22d;
        /// <summary>
        /// Thickness is a struct, so it cannot be const; static readonly stops its members from
        /// being assigned through the field. The arguments run left, top, right, bottom, so this
        /// margin has a 20-unit gap on the right side only.
        /// </summary>
        public static readonly Thickness WindowOptionButtonMargin = new Thickness(0.0, 0.0, 20.0, 0.0);
        public static readonly Thickness PopupWindowCloseButtonMargin = new Thickness(0.0, 24.0, 26.0, 0.0);
        public static readonly Thickness PopupWindowMinimizeButtonMargin = new Thickness(0.0, 24.0, 20.0, 0.0);
        public static readonly Thickness DeviceManageTreePadding = new Thickness(26.0, 15.0, 16.0, 0.0);
        /// <summary>
        /// The normal margin's right edge of -15 and the checked margin's left edge of 15 both
        /// equal DeviceManageTreeToggleWidth, 15.
        /// </summary>
        public static readonly Thickness DeviceManageTreeToggleNormalMargin = new Thickness(0.0, 0.0, -15.0, 0.0);
        public static readonly Thickness DeviceManageTreeToggleCheckedMargin = new Thickness(15.0, 0.0, 0.0, 0.0);
        public static readonly Thickness DeviceManageDeviceListViewMargin = new Thickness(18.0, 16.0, 10.0, 0.0);
        public static readonly Thickness DeivceManageDeviceIconViewMargin = new Thickness(0.0, 16.0, 60.0, 0.0);
        public static readonly Thickness DeviceManageNavListboxMargin = new Thickness(0.0, 16.0, 0.0, 0.0);
        public static readonly Thickness PilotDeploymentNavListboxMargin = new Thickness(20.0, 10.0, 0.0, 0.0);
        public static readonly Thickness DeviceManageDelyableWatermarkMargin = new Thickness(0.0, 13.0, 28.0, 0.0);
        public static readonly Thickness PilotDeploymentDelyableWatermarkMargin = new Thickness(0.0, 0.0, 30.0, 0.0);
        public static readonly Thickness DeviceManageListViewMargin = new Thickness(0.0, 15.0, 0.0, 0.0);
        /// <summary>
        /// The padding is symmetric, with 27 on the left and right and 20 on the top and bottom.
        /// </summary>
        public static readonly Thickness CommonTablePadding = new Thickness(27.0, 20.0, 27.0, 20.0);
        /// <summary>
        /// The left and right tooltip text margins mirror each other, 20 in from the outer side and
        /// 20 down from the top.
        /// </summary>
        public static readonly Thickness HomePageModuleIconLeftToolTipTextMargin = new Thickness(20.0, 20.0, 0.0, 0.0);
        public static readonly Thickness HomePageModuleIconRightToolTipTextMargin = new Thickness(0.0, 20.0, 20.0, 0.0);
        public static readonly Thickness TextBoxContentPadding = new Thickness(10.0, 0.0, 10.0, 0.0);

    }
}
