/*
 * Holds shared layout sizes and margins for the UI themes, grouped into regions for windows,
 * general controls, device management, the home page, troubleshooting and tables. Nothing here
 * computes anything or changes state. Plain numbers are const, while the Thickness values are
 * static readonly, because Thickness is a struct and cannot be a C# constant. Const values are
 * copied into every using assembly at compile time, so changing one means rebuilding those
 * assemblies. The two tree toggle margins reuse DeviceManageTreeToggleWidth: its 15 gives a right
 * margin of -15 when not selected and a left margin of 15 when selected, so changing the width
 * moves both.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.CommonTools.IpAddressDivided.Themes
{
    /// <summary>
    ///     所有UI主题的公共属性，后续需要添加公共常量请在此文件中添加，禁止在ExeArchitecture/Themes文件夹下新增其它文件
    /// </summary>
    public class CommonUiConstants
    {
        #region 窗体

        //窗体右侧选项按钮宽度
        public const double WindowOptionButtonWidth = 20;

        //窗体右侧选项按钮高度
        public const double WindowOptionButtonHeight = 20;

        //窗体右侧选项按钮边框厚度
        public const double WindowOptionButtonStrokeThickness = 2;

        //窗体右侧选项按钮外边距
        public static readonly Thickness WindowOptionButtonMargin = new Thickness(0, 0, 20, 0);

        //弹窗样式窗体右侧选项按钮宽度
        public const double PopupWindowOptionButtonWidth = 20;

        //弹窗样式窗体右侧选项按钮高度
        public const double PopupWindowOptionButtonHeight = 20;

        //弹出窗体右侧关闭按钮外边距
        public static readonly Thickness PopupWindowCloseButtonMargin = new Thickness(0, 24, 26, 0);

        //弹出窗体右侧最小化按钮外边距
        public static readonly Thickness PopupWindowMinimizeButtonMargin = new Thickness(0, 24, 20, 0);

        //窗体左侧LOGO区域名称矩形宽度
        public const double LogoWithNameRectangleWidth = 140;

        //窗体左侧LOGO区域名称矩形高度
        public const double LogoWithNameRectangleHeight = 40;

        //非首页的窗体左侧一级Icon区域宽度
        public const double NonHomePageLevelOneIconWidth = 35;

        //非首页的窗体左侧一级Icon区域高度
        public const double NonHomePageLevelOneIconHeight = 35;

        #endregion

        #region 常规

        #region 边框

        /// <summary>
        /// These are WPF layout sizes in device-independent units of 1/96 inch, placed in the
        /// border region rather than in a region of their own.
        /// </summary>
        public const double ComboBoxDefaultHeight = 30;
        /// <summary>
        /// At 25 against 30, the item height is 5 units below the combo box height; as consts, both
        /// keep their compiled values in code built against them.
        /// </summary>
        public const double ComboBoxItemDefaultHeight = 25;

        #endregion

        #region 设备管理界面

        //设备管理界面树形控件内边距
        public static readonly Thickness DeviceManageTreePadding = new Thickness(26, 15, 16, 0);

        //设备管理界面树形控件没有触发选中时收缩按钮宽度
        public const double DeviceManageTreeToggleWidth = 15;

        //设备管理界面树形控件没有触发选中时收缩按钮高度
        public const double DeviceManageTreeToggleHeight = 30;

        //设备管理界面树形控件没有触发选中时收缩按钮外边距
        public static readonly Thickness DeviceManageTreeToggleNormalMargin = new Thickness(0, 0, -DeviceManageTreeToggleWidth, 0);

        //设备管理界面树形控件触发选中时收缩按钮外边距
        public static readonly Thickness DeviceManageTreeToggleCheckedMargin = new Thickness(DeviceManageTreeToggleWidth, 0, 0, 0);

        //设备管理界面设备视图显示切换按钮宽度
        public const double DeviceManageDeviceViewSwitchButtonWidth = 20;

        //设备管理界面设备视图显示切换按钮高度
        public const double DeviceManageDeviceViewSwitchButtonHeight = 20;

        //设备管理界面滚动条区域外边距（除去设备管理Tree区域）
        public static readonly Thickness DeviceManageDeviceListViewMargin = new Thickness(18, 16, 10, 0);

        //设备管理界面图标视图区域外边距（除去设备管理Tree区域）
        public static readonly Thickness DeivceManageDeviceIconViewMargin = new Thickness(0, 16, 60, 0);

        //设备管理界面水印区域的高度
        public const double DeviceManageDelyableWatermarkHeight = 25;

        //设备管理界面水印区域的宽度
        public const double DeviceManageDelyableWatermarkWidth = 200;

        //设备管理界面NavListView区域外边距
        public static readonly Thickness DeviceManageNavListboxMargin = new Thickness(0, 16, 0, 0);

        //试点部署界面NavListView区域外边距
        public static readonly Thickness PilotDeploymentNavListboxMargin = new Thickness(20, 10, 0, 0);

        //设备管理界面水印区域外边距
        public static readonly Thickness DeviceManageDelyableWatermarkMargin = new Thickness(0, 13, 28, 0);

        //试点部署界面水印区域外边距
        public static readonly Thickness PilotDeploymentDelyableWatermarkMargin = new Thickness(0, 0, 30, 0);

        //设备管理界面ListView区域外边距
        public static readonly Thickness DeviceManageListViewMargin = new Thickness(0, 15, 0, 0);

        #endregion

        #region 首页

        //首页的模块图标外部圆形直径
        public const double HomePageModuleIconOuterDiameter = 100;

        //首页的模块图标内部圆形直径
        public const double HomePageModuleIconInnerDiameter = 80;

        //首页的模块图标ToolTip长（宽）度
        public const double HomePageModuleIconToolTipWidth = 150;

        //首页的模块图标ToolTip高度
        public const double HomePageModuleIconToolTipHeight = 100;

        //首页的模块图标ToolTip高度的字体大小
        public const double HomePageModuleIconToolTipFontSize = 18;

        //首页的模块图标ToolTip外边距--图标位于右侧时
        public static readonly Thickness HomePageModuleIconLeftToolTipTextMargin = new Thickness(20, 20, 0, 0);

        //首页的模块图标ToolTip外边距--图标位于左侧时
        public static readonly Thickness HomePageModuleIconRightToolTipTextMargin = new Thickness(0, 20, 20, 0);

        //首页的模块图标ToolTip偏移量--图标位于右侧时
        public const double HomePageModuleIconLeftHorizontalOffset = -100;

        //首页的模块图标ToolTip偏移量--图标位于左侧时
        public const double HomePageModuleIconRightHorizontalOffset = 100;

        //首页的模块图标ToolTip高度--图标位于左侧时
        public const double HomePageModuleIconToolTipHeightShort = 80;

        #endregion

        #region 故障排查界面

        //故障排查界面故障排查步骤显示区域圆形序号图标直径
        public const double TroubleShootingStepEllipseWidth = 40;

        //故障排查界面故障排查步骤显示区域圆形下方的文字高度
        public const double TroubleShootingStepStringHeight = 5;

        #endregion

        #region 表格

        //表格行高度 
        public const double TableRowHeight = 46;

        //表格标题栏高度
        public const double TableColumnHeaderHeight = 50;

        //表格内容的字体大小
        public const double TableColumnFontSize = 22;

        //表格内文本框外边距
        public static readonly Thickness TextBoxContentPadding = new Thickness(10, 0, 10, 0);

        //公共表格区域内边距
        public static readonly Thickness CommonTablePadding = new Thickness(27, 20, 27, 20);

        //状态指示蓝色圆圈的半径
        public const double StatusIconR = 22;

        //设备管理界面代理操作的按钮区域宽度
        public const double DeviceManageProxyOperButtonWidth = 20;

        //设备管理界面代理操作的按钮区域高度
        public const double DeviceManageProxyOperButtonHeight = 20;

        #endregion

        #endregion
    }
}
