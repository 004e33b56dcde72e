/*
 * Lays out its children as tiles on a half circle whose center sits low in the panel, and sizes
 * and shifts them according to the current skin. The static constructor precomputes an angle,
 * cosine and sine for each index 0 to 7. MeasureOverride gives every child the same square, and
 * ArrangeOverride turns each index into a rectangle from those tables plus skin-specific shifts
 * and sizes. The skin is kept in _curSkinType: it is read from the config service at construction,
 * and a SwitchSkinMessage replaces it and triggers a new layout. GetItemR, GetItemWidth and
 * GetItemHeight supply the base tile size that measure and arrange share.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System;
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Utils;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Messaging;
using log4net;

namespace Evlelia.Controls
{
    public class HomeViewGrid : Panel
    {
        /// <summary>
        /// item的半径计算基准
        /// </summary>
        private const double ItemRPercentage = 1.0 / 11;

        /// <summary>
        /// Upper bound for GetItemR, so on wide panels the base tile size stops growing at 110.
        /// </summary>
        private const double ItemMaxR = 110d;
        /// <summary>
        /// ArrangeOverride throws unless the panel has exactly this many children, and the static
        /// tables hold one entry for each index from 0 to this count minus one.
        /// </summary>
        private const int ChildrenCount = 8;

        /// <summary>
        /// 每个item之间的间隔
        /// </summary>
        private const double DeltaAngle = Math.PI / 7;

        /// <summary>
        /// item之间的y轴偏移
        /// </summary>
        private const int YOffsetStep = 15;

        /// <summary>
        /// Scale factors that GetItemWidth and GetItemHeight apply to the base size for the
        /// Lanxiang and Watch skins.
        /// </summary>
        private const double LanXiangPer = 0.85;
        private const double WatchPer = 0.7;
        private const double PurplePer = 1;

        private static readonly ILog Lgr = LogManager.GetLogger(typeof (HomeViewGrid));
        /// <summary>
        /// Read by GetItemWidth, GetItemHeight and ArrangeOverride; set from config in the
        /// constructor and replaced by every SwitchSkinMessage.
        /// </summary>
        private SkinType _curSkinType;
        /// <summary>
        /// Static, so every instance shares it; each constructor overwrites it.
        /// </summary>
        private static IConfigService _configSvc;
        /// <summary>
        /// Filled once by the static constructor and never changed afterwards; cos and sin are
        /// cached so arrange only looks them up.
        /// </summary>
        private static readonly Dictionary<int, double> IndexToAngle;
        private static readonly Dictionary<int, double> IndexToCos;
        private static readonly Dictionary<int, double> IndexToSin;

        static HomeViewGrid()
        {
            IndexToAngle = new Dictionary<int, double>();
            IndexToCos = new Dictionary<Int32, double>();
            IndexToSin = new Dictionary<Int32, double>();
            for (var i = 0; i < ChildrenCount; i++)
            {
                // Index i maps to i*π/7, so index 0 is at 0 and index 7 is at π, spanning a half
                // circle; e.g. i=3 gives 3π/7 ≈ 1.346 rad.
                var angle = i*DeltaAngle;
                IndexToAngle.Add(i, angle);
                IndexToCos.Add(i, Math.Cos(angle));
                IndexToSin.Add(i, Math.Sin(angle));
            }
        }

        public HomeViewGrid()
        {
            // Without a config service the panel logs an error and falls back to the default skin
            // instead of failing.
            _configSvc = ServiceLocator.Current.GetInstance<IConfigService>();
            if (_configSvc != null)
            {
                _curSkinType = _configSvc.GetSkinType();
            }
            else
            {
                Lgr.Error("get config service fail");
                _curSkinType = Helper.DefaultSkinType;
            }
            // A skin change alters tile sizes and shifts, so InvalidateVisual forces a new layout
            // pass that reruns ArrangeOverride with the new skin.
            Messenger.Default.Register<SwitchSkinMessage>(this, m =>
                {
                    _curSkinType = m.Type;
                    InvalidateVisual();
                });
        }

        /// <summary>
        /// 判断并计算大小
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Under an unbounded width or height no radius can be derived, so the panel returns
            // Size.Empty and its children are never measured.
            if (double.IsPositiveInfinity(availableSize.Width) || double.IsPositiveInfinity(availableSize.Height))
                return Size.Empty;
            var r = GetItemR(availableSize);
            foreach (UIElement child in InternalChildren)
            {
                // Every child gets an r×r square whatever the skin; the skin-specific rectangle is
                // applied only in ArrangeOverride. The panel then claims all of the offered space.
                child.Measure(new Size(r, r));
            }
            return availableSize;
        }

        /// <summary>
        /// 安排元素的位置，这里计算8个item的坐标
        /// x = centerX - radius*cosa
        /// y = centerY - radius*sina
        /// a根据item在list中的位置而定，是递增的
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var childrenCount = InternalChildren.Count;
            if (childrenCount != ChildrenCount)
            {
                throw new Exception("首页的内容必须是8个");
            }
            // The arc center is at half the width and three quarters of the height, and the radius
            // is one third of the width; e.g. 1200×800 gives center (600,600), radius 400 and r =
            // min(109.09,110) = 109.09.
            var center = new Point(finalSize.Width/2, finalSize.Height*3/4);
            var radius = finalSize.Width*(1.0/3);
            var r = GetItemR(finalSize);
            var width = GetItemWidth(r);
            var height = GetItemHeight(r);
            double x = 0;
            double y = 0;
            for (var i = 0; i < ChildrenCount; i++)
            {
                var child = InternalChildren[i];
                // Cos runs from 1 to -1, so index 0 is left of center and index 7 is right of it;
                // y subtracts radius*sin, so the middle indices sit highest. For the default skin
                // at 1200×800, i=0 gives x = 600-400-54.5 = 145.5 and y = 600-0-54.5 = 545.5.
                x = center.X - radius*IndexToCos[i] - width/2;
                y = center.Y - radius * IndexToSin[i] - height / 2 ;

                // For Lanxiang, indices 3 and 4 use fixed radian angles in place of the table
                // angles, which moves those two tiles along the same circle.
                if (_curSkinType == SkinType.Lanxiang && i == 3)
                {
                    var specialCos = Math.Cos(1.2970289669820718);
                    var specialSin = Math.Sin(1.2970289669820718);
                    x = center.X - radius * specialCos - width / 2;
                    y = center.Y - radius * specialSin - height / 2;
                }
                if (_curSkinType == SkinType.Lanxiang && i == 4)
                {
                    var specialCos = Math.Cos(1.8445636866077215);
                    var specialSin = Math.Sin(1.8445636866077215);
                    x = center.X - radius * specialCos - width / 2;
                    y = center.Y - radius * specialSin - height / 2;
                }
                // Cleared on every pass so a tile is drawn only at the rectangle computed here.
                child.RenderTransform = null;

                // Zombie shifts every tile up by radius/5.8518 and tiles 0 to 3 left by
                // radius/4.6814; tiles above index 3 keep the unshifted x. E.g. radius 400 gives a
                // left shift of about 85.4 and an upward shift of about 68.4.
                if (_curSkinType == SkinType.Zombie)
                {
                    x = center.X - radius * IndexToCos[i] - width / 2 - radius / 4.6814;
                    y = center.Y - radius * IndexToSin[i] - height / 2 - radius / 5.8518;
                    if (i > 3)
                    {
                        x = center.X - radius*IndexToCos[i] - width/2;
                    }
                    double actualWidth;
                    double actualHeight = 0;
                    // Above radius 421.33 the tile is fixed at 210×182; below it the size scales
                    // linearly, e.g. radius 400 gives about 199.4×172.8.
                    if (radius > 421.33)
                    {
                        actualWidth = 210;
                        actualHeight = 182;
                    }
                    else
                    {
                        actualWidth = radius  * 210/421.33;
                        actualHeight = radius *182/421.33;
                    }
                    // Negative coordinates are clamped to 0, so a tile never starts left of or
                    // above the panel.
                    child.Arrange(new Rect(x > 0 ? x : 0, y > 0 ? y : 0, actualWidth, actualHeight));
                    //3 = 停车场 4 = 迷宫
                    if (i == 3 || i == 4)
                    {
                         // Indices 3 and 4 are arranged a second time, and this later Arrange
                         // replaces the first. It uses a smaller upward shift (radius/13.1665) and
                         // a height scaled from 142 instead of 182, with the width unchanged.
                         y = center.Y - radius * IndexToSin[i] - height / 2 - radius / 13.1665 ;
                         if (radius > 421.33)
                         {
                             actualHeight = 142;
                         }
                         else
                         {
                            actualHeight = radius  * 142/421.33;
                         }
                         child.Arrange(new Rect(x > 0 ? x : 0, y > 0 ? y : 0, actualWidth, actualHeight));
                    }
                    
                }
                else if (_curSkinType == SkinType.Watch)
                {
                    // Watch follows the Zombie pattern with a left shift of radius/4.74 for tiles
                    // 0 to 3, an upward shift of radius/8.534, and a size of 235×132 above radius
                    // 421.33 that scales linearly below it.
                    x = center.X - radius * IndexToCos[i] - width / 2 - radius / 4.74  ;
                    y = center.Y - radius * IndexToSin[i] - height / 2 - radius / 8.534;
                    if (i > 3)
                    {
                        x = center.X - radius * IndexToCos[i] - width / 2;
                    }
                    double actualWidth;
                    double actualHeight = 0;
                    if (radius > 421.33)
                    {
                        actualWidth = 235;
                        actualHeight = 132;
                    }
                    else
                    {
                        actualWidth = radius * 235 / 421.33;
                        actualHeight = radius * 132 / 421.33;
                    }
                    child.Arrange(new Rect(x > 0 ? x : 0, y > 0 ? y : 0, actualWidth, actualHeight));
                }
                else
                {
                    // All other skins, Lanxiang included, use the GetItemWidth/GetItemHeight box,
                    // so the Lanxiang special angles only take effect here.
                    child.Arrange(new Rect(x > 0 ? x : 0, y > 0 ? y : 0, width, height));
                }
            }
            return finalSize;
        }

        /// <summary>
        /// 辅助方法，得到每个item的半径长度
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        private double GetItemR(Size size)
        {
            // r is one eleventh of the width, capped at ItemMaxR, and the height plays no part:
            // 1100 wide gives 100, while 1650 wide gives 150, which is capped to 110.
            var r = Math.Min(size.Width*ItemRPercentage, ItemMaxR);
           return r;
        }

        private double GetItemWidth(double r)
        {
            // Skins not listed keep a square r×r box. For r=100: Lanxiang gives 100*195/125*0.85 =
            // 132.6, Watch gives 100*200/120*0.7 ≈ 116.7, and Exploral gives 125.
            var width = r;
            switch (_curSkinType)
            {
                case SkinType.Lanxiang:
                    width = r * 195 / 125 * LanXiangPer;
                    break;
                case SkinType.Watch:
                    width = r*200/120 * WatchPer;
                    break;
                case SkinType.Exploral:
                    width = r * 1 * 1.25;
                    break;
            }

            return width;
        }

        private double GetItemHeight(double r)
        {
            // Pairs with GetItemWidth; for r=100 the height is 85 for Lanxiang, 70 for Watch, 120
            // for Exploral and 100 for any other skin.
            var height = r;
            switch (_curSkinType)
            {
                case SkinType.Lanxiang:
                    return r * LanXiangPer;
                case SkinType.Watch:
                    return r*WatchPer;
                case SkinType.Exploral:
                    return r*1*1.2;
            }
            return height;
        }
        
    }
}
