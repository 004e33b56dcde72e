/*
 * Bundles one skin's look for the console: its skin type, the right-click menu back and fore
 * colors, and seven images plus a channel color. The images and color match the arrow, thumb and
 * channel slots on the custom scrollbars of the terminal control.
 */
using System;
using System.Drawing;
using Evlelia.Common.Model;

namespace Evlelia.Console.Model
{
    #region class region

    /// <summary>
    /// Marked Serializable, so runtime serialization stores the backing field of every
    /// auto-property, and each property type must therefore be serializable too.
    /// </summary>
    [Serializable]
    public class SkinModel
    {
        /// <summary>
        /// 皮肤类型
        /// </summary>
        public SkinType SkinType { get; set; }

        /// <summary>
        /// 右键菜单背景颜色
        /// </summary>
        public Color ConsoleRightButtonMenuItemBackColor { get; set; }

        /// <summary>
        /// 右键菜单前景颜色
        /// </summary>
        public Color ConsoleRightButtonMenuItemForeColor { get; set; }

        /// <summary>
        /// 上箭头
        /// </summary>
        public Image UpArrow { get; set; }

        /// <summary>
        /// 滚动条上端
        /// </summary>
        public Image ThumbTop { get; set; }

        /// <summary>
        /// 滚动条上端颜色跨度
        /// </summary>
        public Image ThumbSpanTop { get; set; }

        /// <summary>
        /// 滚动条滑块中端
        /// </summary>
        public Image ThumbMiddle { get; set; }

        /// <summary>
        /// 滚动条下段颜色跨度
        /// </summary>
        public Image ThumbSpanBottom { get; set; }

        /// <summary>
        /// 滚动条下端
        /// </summary>
        public Image ThumbBottom { get; set; }

        /// <summary>
        /// 下箭头
        /// </summary>
        public Image DownArrow { get; set; }

        /// <summary>
        /// 通道颜色
        /// </summary>
        public Color ChannelColor { get; set; }
    }

    #endregion

}
