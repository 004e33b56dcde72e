/*
 * Holds fixed sizes in device-independent units and Thickness margins shared by the interface's
 * windows, menus, device tree, tables and tooltips. The double values are compile-time constants,
 * so code in another assembly that reads them keeps the number it was built with until it is
 * rebuilt. The Thickness values are static readonly fields, created once when the class is first
 * used. Every Thickness follows WPF's left, top, right, bottom order, so (0, 24, 26, 0) means 24
 * units above and 26 to the right. Thickness is a value type, so each reader gets its own copy and
 * cannot change the shared field.
 */
using System.Windows;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery.Themes
{
    /// <summary>
    /// 当前界面中使用到的常量
    /// </summary>
    public class CommonUiConstants
    {
        /// <summary>
        /// 窗口右上角的按钮宽度
        /// </summary>
        public const double WindowOptionButtonWidth = 20;

        /// <summary>
        /// 窗口右上角的按钮高度
        /// </summary>
        public const double WindowOptionButtonHeight = 20;

        /// <summary>
        /// 窗口右上角的最小化按钮画笔粗细
        /// </summary>
        public const double WindowOptionButtonStrokeThickness = 2;

        /// <summary>
        /// 弹出窗口右上角的按钮宽度
        /// </summary>
        public const double PopupWindowOptionButtonWidth = 20;

        /// <summary>
        /// 弹出窗口右上角的按钮高度
        /// </summary>
        public const double PopupWindowOptionButtonHeight = 20;

        /// <summary>
        /// 标志+名称矩形的宽度
        /// </summary>
        public const double LogoWithNameRectangleWidth = 140;

        /// <summary>
        /// 标志+名称矩形的高度
        /// </summary>
        public const double LogoWithNameRectangleHeight = 40;

        /// <summary>
        /// 非首页界面中一级菜单左侧图标宽度
        /// </summary>
        public const double NonHomePageLevelOneIconWidth = 35;

        /// <summary>
        /// 非首页界面中一级菜单左侧图标高度
        /// </summary>
        public const double NonHomePageLevelOneIconHeight = 35;

        /// <summary>
        /// 下拉框默认高度
        /// </summary>
        public const double ComboBoxDefaultHeight = 30;

        /// <summary>
        /// 下拉框每一项默认高度
        /// </summary>
        public const double ComboBoxItemDefaultHeight = 25;

        /// <summary>
        /// 设备管理界面树中折叠按钮宽度
        /// </summary>
        public const double DeviceManageTreeToggleWidth = 15;

        /// <summary>
        /// 设备管理界面树中折叠按钮高度
        /// </summary>
        public const double DeviceManageTreeToggleHeight = 30;

        /// <summary>
        /// 设备管理界面中设备列表仪表盘两种方式切换按钮宽度
        /// </summary>
        public const double DeviceManageDeviceViewSwitchButtonWidth = 20;

        /// <summary>
        /// 设备管理界面中设备列表仪表盘两种方式切换按钮高度
        /// </summary>
        public const double DeviceManageDeviceViewSwitchButtonHeight = 20;

        /// <summary>
        /// 设备管理界面直通车曝光图片距离界面底部高度
        /// </summary>
        public const double DeviceManageDelyableWatermarkHeight = 25;

        /// <summary>
        /// 设备管理界面直通车曝光图片宽度
        /// </summary>
        public const double DeviceManageDelyableWatermarkWidth = 200;

        /// <summary>
        /// 首页中模块图标外部大圆直径
        /// </summary>
        public const double HomePageModuleIconOuterDiameter = 100;

        /// <summary>
        /// 首页中模块图标内部小圆直径
        /// </summary>
        public const double HomePageModuleIconInnerDiameter = 80;

        /// <summary>
        /// 故障诊断步骤圆形宽度
        /// </summary>
        public const double TroubleShootingStepEllipseWidth = 40;

        /// <summary>
        /// 故障诊断步骤字符串的高度
        /// </summary>
        public const double TroubleShootingStepStringHeight = 5;

        /// <summary>
        /// 公用表格表头高度
        /// </summary>
        public const double TableColumnHeaderHeight = 50;

        /// <summary>
        /// 公用表格字体大小
        /// </summary>
        public const double TableColumnFontSize = 22;

        /// <summary>
        /// 设备管理代理图标操作类图标宽度
        /// </summary>
        public const double DeviceManageProxyOperButtonWidth = 20;

        /// <summary>
        /// 设备管理代理图标操作类图标高度
        /// </summary>
        public const double DeviceManageProxyOperButtonHeight = 20;

        /// <summary>
        /// 首页模块ToolTip宽度
        /// </summary>
        public const double HomePageModuleIconToolTipWidth = 150;

        /// <summary>
        /// 首页模块ToolTip高度
        /// </summary>
        public const double HomePageModuleIconToolTipHeight = 100;

        /// <summary>
        /// 首页模块ToolTip高度（较小）
        /// </summary>
        public const double HomePageModuleIconToolTipHeightShort = 80;

        /// <summary>
        /// 首页模块ToolTip字号
        /// </summary>
        public const double HomePageModuleIconToolTipFontSize = 18;

        /// <summary>
        /// 首页模块ToolTip水平偏移量绝对值
        /// </summary>
        public const double HomePageModuleIconLeftHorizontalOffset = -100;
        /// <summary>
        /// Mirror of the left offset: the same magnitude of 100 with the opposite sign. A tooltip
        /// shown on the right of its icon therefore sits as far from it as one shown on the left,
        /// which matches the summary above describing a single absolute value.
        /// </summary>
        public const double HomePageModuleIconRightHorizontalOffset = 100;

        /// <summary>
        /// 表格中每行的高度
        /// </summary>
        public const double TableRowHeight = 46;

        /// <summary>
        /// 首页较小模块中图标的半径
        /// </summary>
        public const double StatusIconR = 22;

        /// <summary>
        /// 窗口右上角按钮的边距
        /// </summary>
        public static readonly Thickness WindowOptionButtonMargin = new Thickness(0, 0, 20, 0);

        /// <summary>
        /// 弹出窗口关闭按钮的边距
        /// </summary>
        public static readonly Thickness PopupWindowCloseButtonMargin = new Thickness(0, 24, 26, 0);

        /// <summary>
        /// 弹出窗口最小化按钮边距
        /// </summary>
        public static readonly Thickness PopupWindowMinimizeButtonMargin = new Thickness(0, 24, 20, 0);

        /// <summary>
        /// 设备管理界面中树内边距
        /// </summary>
        public static readonly Thickness DeviceManageTreePadding = new Thickness(26, 15, 16, 0);

        /// <summary>
        /// 设备管理界面中树折叠待折叠状态下折叠按钮边距
        /// </summary>
        public static readonly Thickness DeviceManageTreeToggleNormalMargin = new Thickness(0, 0, -15, 0);

        /// <summary>
        /// 设备管理界面中树折叠完成状态下折叠按钮边距
        /// </summary>
        public static readonly Thickness DeviceManageTreeToggleCheckedMargin = new Thickness(15, 0, 0, 0);

        /// <summary>
        /// 设备管理界面设备列表上边距
        /// </summary>
        public static readonly Thickness DeviceManageDeviceListViewMargin = new Thickness(18, 16, 10, 0);
        
        /// <summary>
        /// 设备管理界面设备图标视图的边距
        /// </summary>
        public static readonly Thickness DeivceManageDeviceIconViewMargin = new Thickness(0, 16, 60, 0);
        
        /// <summary>
        /// 中间导航栏边距
        /// </summary>
        public static readonly Thickness DeviceManageNavListboxMargin = new Thickness(0, 16, 0, 0);

        /// <summary>
        /// Offsets the navigation list 20 units from the left and 10 from the top, where the
        /// device-management variant above uses only a 16-unit top margin and no left margin.
        /// </summary>
        public static readonly Thickness PilotDeploymentNavListboxMargin = new Thickness(20, 10, 0, 0);
        
        /// <summary>
        /// 设备管理直通车曝光区域的距离右侧边框的边距
        /// </summary>
        public static readonly Thickness DeviceManageDelyableWatermarkMargin = new Thickness(0, 13, 28, 0);

        /// <summary>
        /// Keeps the watermark 30 units from the right edge with no top margin, where the
        /// device-management variant uses 28 from the right and 13 from the top.
        /// </summary>
        public static readonly Thickness PilotDeploymentDelyableWatermarkMargin = new Thickness(0, 0, 30, 0);
        
        /// <summary>
        /// 设备管理直通车曝光图片边距
        /// </summary>
        public static readonly Thickness DeviceManageListViewMargin = new Thickness(0, 15, 0, 0);

        /// <summary>
        /// 公用列表内边距
        /// </summary>
        public static readonly Thickness CommonTablePadding = new Thickness(27, 20, 27, 20);

        /// <summary>
        /// 首页较小模块图标距离ToolTip图标左侧边距
        /// </summary>
        public static readonly Thickness HomePageModuleIconLeftToolTipTextMargin = new Thickness(20, 20, 0, 0);
        /// <summary>
        /// Right-hand counterpart of the left tooltip text margin: the 20-unit gap moves from the
        /// left side to the right side, and the 20-unit top gap stays.
        /// </summary>
        public static readonly Thickness HomePageModuleIconRightToolTipTextMargin = new Thickness(0, 20, 20, 0);

        /// <summary>
        /// Adds 10 units of inner space on the left and right of a text box's content and none
        /// above or below, so text does not touch the side borders.
        /// </summary>
        public static readonly Thickness TextBoxContentPadding = new Thickness(10, 0, 10, 0);
    }
}
