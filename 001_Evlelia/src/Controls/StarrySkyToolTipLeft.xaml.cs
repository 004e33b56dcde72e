/*
 * Implements a left-side menu button whose hover effects and tooltip look depend on the active
 * skin. The skin is read from IConfigService when the control is built and is later replaced by
 * each SwitchSkinMessage, but a switch only shows on the next mouse or tooltip event. Mouse enter
 * and move first position the tooltip through ChangeSize from the Tag, then flip the control
 * through level1Transform, swap the innerEllipse fill, or enlarge it, and mouse leave undoes what
 * enter did. When the tooltip opens, the border inside it is shown, coloured and sized from the
 * control width and the width/height star ratio, or it is collapsed. Brush properties are cached
 * in fields that the handlers and UpdateVisualWhenBrushChange apply.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using log4net;
using log4net.Repository.Hierarchy;
using Microsoft.Practices.ServiceLocation;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace Evlelia.Controls
{
    /// <summary>
    /// StarrySkyToolTipLeft.xaml 的交互逻辑
    /// </summary>
    public partial class StarrySkyToolTipLeft : Button
    {
        private const double WatchPer = 0.82;

        /// <summary>
        /// Shared by every instance; only the media player event handlers attached in the static
        /// constructor write to it.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(StarrySkyToolTipLeft));

        /// <summary>
        /// debug code
        /// </summary>
        private static readonly System.Windows.Media.MediaPlayer Player = new System.Windows.Media.MediaPlayer();

        //查询配置文件
        private static IConfigService _configService = null;
        private static readonly Random Ran = new Random();

        /// <summary>
        /// Runs once before the first instance is created, so the shared player gets a single set
        /// of logging handlers no matter how many buttons exist; Volume 1 is the top of
        /// MediaPlayer's 0 to 1 range.
        /// </summary>
        static StarrySkyToolTipLeft()
        {
            Player.MediaEnded += (sender, args) => Lgr.Debug("flip music ended");
            Player.MediaOpened += (sender, args) => Lgr.Debug("flip music opened.");
            Player.MediaFailed += (sender, args) => Lgr.Debug("flip music failed.");
            Player.Volume = 1;
        }

        #region 成员变量
        
        /// <summary>
        ///     InnerEllipse 的填充色
        /// </summary>
        private Brush _ellipseBrush;

        /// <summary>
        ///     控件背景颜色
        /// </summary>
        private Brush _toolTipBrush;

        /// <summary>
        ///     填充色
        /// </summary>
        private Brush _highlightellipseBrush;

        /// <summary>
        /// Holds the Tag captured on mouse enter under the OriginalColor skin; the tooltip-opening
        /// handler matches its string form against page names. No other skin sets it.
        /// </summary>
        private object tagStr;
        /// <summary>
        /// Set once the centred animation starts under Color or nonColor, so later mouse moves
        /// return at once and neither rerun ChangeSize nor restart the animation; only mouse leave
        /// clears it. Under other skins it stays false, and every move reruns ChangeSize.
        /// </summary>
        private bool _isMoveAnimating;
        //皮肤类型：
        private SkinType _skinType;

        #endregion

        /// <summary>
        ///     InnerEllipse 的填充色
        /// </summary>
        public static readonly DependencyProperty InnerEllipseBrushProperty =
            DependencyProperty.Register("InnerEllipseBrush", typeof (Brush), typeof (StarrySkyToolTipLeft),
                new PropertyMetadata(null, OnInnerEllipseBrushChanged));

        /// <summary>
        ///     InnerEllipse的填充色
        /// </summary>
        public Brush InnerEllipseBrush
        {
            get { return (Brush) GetValue(InnerEllipseBrushProperty); }
            set { SetValue(InnerEllipseBrushProperty, value); }
        }

        /// <summary>
        /// Property-changed callback named in the metadata; it forwards to the instance overload
        /// only when the owner is this control type and ignores anything else.
        /// </summary>
        private static void OnInnerEllipseBrushChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var ct = d as StarrySkyToolTipLeft;
            if (ct != null)
            {
                ct.OnInnerEllipseBrushChanged(e);
            }
        }

        private void OnInnerEllipseBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null value is accepted and simply clears the cached brush.
            _ellipseBrush = (Brush) e.NewValue;

            // Reapplies both the ellipse fill and the border background, so changing this brush
            // also replaces any hover fill currently shown.
            UpdateVisualWhenBrushChange();
        }

        /// <summary>
        ///     鼠标Hover时的填充色
        /// </summary>
        public static readonly DependencyProperty HighlightEllipseBrushProperty =
            DependencyProperty.Register("HighlightEllipseBrush", typeof (Brush), typeof (StarrySkyToolTipLeft),
                new PropertyMetadata(null, OnHighlightEllipseBrushChanged));

        /// <summary>
        ///     鼠标Hover时的填充色
        /// </summary>
        public Brush HighlightEllipseBrush
        {
            get { return (Brush) GetValue(HighlightEllipseBrushProperty); }
            set { SetValue(HighlightEllipseBrushProperty, value); }
        }

        private static void OnHighlightEllipseBrushChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var ct = d as StarrySkyToolTipLeft;
            if (ct != null)
            {
                ct.OnHighlightEllipseBrushChanged(e);
            }
        }

        private void OnHighlightEllipseBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only cached here: UpdateVisualWhenBrushChange does not apply it, so this brush
            // appears only on mouse enter under the OriginalColor skin.
            _highlightellipseBrush = (Brush) e.NewValue;

            UpdateVisualWhenBrushChange();
        }

        /// <summary>
        ///     ToolTip的宽度比例
        /// </summary>
        public static readonly DependencyProperty ToolTipWidthStarProperty =
            DependencyProperty.RegisterAttached("ToolTipWidthStar", typeof (double), typeof (StarrySkyToolTipLeft),
                new PropertyMetadata(1.0));

        /// <summary>
        ///     ToolTip的宽度比例
        /// </summary>
        public static double GetToolTipWidthStar(DependencyObject obj)
        {
            // Used only as a ratio with ToolTipHeightStar: the tooltip border's height is its
            // width times HeightStar divided by WidthStar. With the 1.0 defaults the border is
            // square; WidthStar 2 and HeightStar 1 make it half as high as it is wide.
            return (double) obj.GetValue(ToolTipWidthStarProperty);
        }

        public static void SetToolTipWidthStar(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipWidthStarProperty, value);
        }

        /// <summary>
        ///     ToolTip的高度比例
        /// </summary>
        public static readonly DependencyProperty ToolTipHeightStarProperty =
            DependencyProperty.RegisterAttached("ToolTipHeightStar", typeof (double), typeof (StarrySkyToolTipLeft),
                new PropertyMetadata(1.0));

        /// <summary>
        ///     ToolTip的高度比例
        /// </summary>
        public static double GetToolTipHeightStar(DependencyObject obj)
        {
            return (double) obj.GetValue(ToolTipHeightStarProperty);
        }

        public static void SetToolTipHeightStar(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipHeightStarProperty, value);
        }

        /// <summary>
        ///     ToolTip的背景颜色
        /// </summary>
        public static readonly DependencyProperty ToolTipBackgroundProperty =
            DependencyProperty.Register("ToolTipBackground", typeof (Brush), typeof (StarrySkyToolTipLeft),
                new PropertyMetadata(null, OnToolTipBackgroundChanged));

        /// <summary>
        ///     ToolTip的背景颜色
        /// </summary>
        public Brush ToolTipBackground
        {
            get { return (Brush) GetValue(ToolTipBackgroundProperty); }
            set { SetValue(ToolTipBackgroundProperty, value); }
        }

        private static void OnToolTipBackgroundChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var ct = d as StarrySkyToolTipLeft;
            if (ct != null)
            {
                ct.OnToolTipBackgroundChanged(e);
            }
        }

        private void OnToolTipBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            // Besides the tooltip background, this cached brush is the hover fill under the guoMan
            // skins.
            _toolTipBrush = (Brush) e.NewValue;

            UpdateVisualWhenBrushChange();
        }

        /// <summary>
        ///     ToolTip的HorizontalOffset
        /// </summary>
        public static readonly DependencyProperty ToolTipHorizontalOffsetProperty =
            DependencyProperty.RegisterAttached("ToolTipHorizontalOffset", typeof (double),
                typeof (StarrySkyToolTipLeft),
                new PropertyMetadata((double) 0,
                    OnToolTipHorizontalOffsetChanged));

        /// <summary>
        ///     ToolTip的HorizontalOffset
        /// </summary>
        public static double GetToolTipHorizontalOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(ToolTipHorizontalOffsetProperty);
        }

        public static void SetToolTipHorizontalOffset(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipHorizontalOffsetProperty, value);
        }

        /// <summary>
        /// Although registered as attached, the callback acts only when the target is this control;
        /// on other elements the value is stored, but no tooltip moves.
        /// </summary>
        private static void OnToolTipHorizontalOffsetChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var ct = d as StarrySkyToolTipLeft;
            if (ct != null)
            {
                ct.OnToolTipHorizontalOffsetChanged(e);
            }
        }

        private void OnToolTipHorizontalOffsetChanged(DependencyPropertyChangedEventArgs e)
        {
            // Copies the value onto the named toolTip element, which is how ChangeSize and the
            // opening handler actually move the popup. WPF raises no change callback when the same
            // value is set again, so repeated calls with equal offsets do nothing here.
            toolTip.SetValue(System.Windows.Controls.ToolTip.HorizontalOffsetProperty, (double) e.NewValue);
        }

        /// <summary>
        ///     ToolTip的VerticalOffset
        /// </summary>
        public static readonly DependencyProperty ToolTipVerticalOffsetProperty =
            DependencyProperty.RegisterAttached("ToolTipVerticalOffset", typeof (double),
                typeof (StarrySkyToolTipLeft),
                new PropertyMetadata((double) 0,
                    OnToolTipVerticalOffsetChanged));

        /// <summary>
        ///     ToolTip的VerticalOffset
        /// </summary>
        public static double GetToolTipVerticalOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(ToolTipVerticalOffsetProperty);
        }

        public static void SetToolTipVerticalOffset(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipVerticalOffsetProperty, value);
        }

        private static void OnToolTipVerticalOffsetChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var ct = d as StarrySkyToolTipLeft;
            if (ct != null)
            {
                ct.OnToolTipVerticalOffsetChanged(e);
            }
        }

        private void OnToolTipVerticalOffsetChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same forwarding as the horizontal offset, applied to the vertical position.
            toolTip.SetValue(System.Windows.Controls.ToolTip.VerticalOffsetProperty, (double) e.NewValue);
        }

        public StarrySkyToolTipLeft()
        {
            // Must run first so that the named elements used by the callbacks and handlers exist.
            InitializeComponent();

            // The field is static, so each new instance replaces the service reference shared by
            // all instances.
            _configService = ServiceLocator.Current.GetInstance<IConfigService>();

            // 获取默认设置：
            _skinType = _configService.GetSkinType();

            // Registered with this instance as recipient. A message only updates the field and
            // leaves the current fill, width and animation as they are, so an effect started under
            // one skin is undone by mouse leave under the new skin's rules.
            Messenger.Default.Register<SwitchSkinMessage>(this, m =>
            {
                _skinType = m.Type;
            });
        }

        public void Bk_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Runs before the skin branch so the tooltip offsets are set from the Tag before any
            // tooltip opens.
            ChangeSize(_skinType);
            switch (_skinType)
            {
                case SkinType.Color:
                case SkinType.nonColor:
                    // Each read of Level1Ani builds a new animation, so every entry starts the
                    // flip again from its first key frame.
                    level1Transform.BeginAnimation(ScaleTransform.ScaleXProperty, Level1Ani);
                    break;
                case SkinType.guoManYingXiao:
                case SkinType.guoManYingYong:
                case SkinType.guoManYingLuo:
                    // Uses the tooltip background brush as the hover fill; mouse leave restores
                    // the normal ellipse brush.
                    innerEllipse.Fill = _toolTipBrush;
                    break;
                case SkinType.OriginalColor:
                    tagStr = this.GetValue(TagProperty);
                    innerEllipse.Fill = _highlightellipseBrush;
                    // Width grows by a fifth, e.g. 50 becomes 60, and mouse leave divides by 1.2
                    // to return to 50; the pair stays balanced only if enter and leave run under
                    // the same skin. If Width is unset (NaN), the product stays NaN.
                    innerEllipse.Width = innerEllipse.Width * 1.2;
                    break;
            }
        }

        //设置 左侧菜单圆的mouseMove 时的动画
        public void Bk_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_isMoveAnimating) return;
            ChangeSize(_skinType);
            switch (_skinType)
            {
                case SkinType.Color:
                case SkinType.nonColor:
                    _isMoveAnimating = true;
                    // Replaces the animation started on enter with the one that pauses between
                    // flips; the guard above keeps later moves from restarting it.
                    level1Transform.BeginAnimation(ScaleTransform.ScaleXProperty, Level1AniCenter);
                    break;
                case SkinType.guoManYingXiao:
                case SkinType.guoManYingLuo:
                case SkinType.guoManYingYong:
                    innerEllipse.Fill = _toolTipBrush;
                    break;
            }
        }

        /// <summary>
        /// 根据皮肤横轴调整菜单字样的偏移量： 当前皮肤所在tab展示page的偏移值
        /// </summary>
        /// <param name="skintype"></param>
        private void ChangeSize(SkinType skintype)
        {
            // These starting values are what guoManYingYong keeps. The two checks below override
            // them: Color gives -120/30 and 80/30, and guoManYingXiao gives -144/46 and 103/46.
            double horOffset_degree = -85;
            double verOffset_degree = 11;

            double horOffset_lord = 100; 
            double verOffset_lord = 11; 

            // True for every skin except guoManYingYong and guoManYingXiao; guoManYingXiao then
            // gets its own values from the next block.
            if (skintype != SkinType.guoManYingYong && skintype != SkinType.guoManYingXiao)
            {
                horOffset_degree = -120;
                verOffset_degree = 30;

                horOffset_lord = 80;
                verOffset_lord = 30;
            }

            if (skintype == SkinType.guoManYingXiao)
            {
                horOffset_degree = -144;
                verOffset_degree = 46;

                horOffset_lord = 103;
                verOffset_lord = 46;
            }

            // Expects Tag to hold a ModulePageType value. The first group of pages gets the
            // negative horizontal offset and the second group the positive one; any other page
            // keeps the offsets from the previous call.
            switch ((ModulePageType) Tag)
            {
                case ModulePageType.CloudChart:
                case ModulePageType.CommonTools:
                case ModulePageType.Maintenance:
                case ModulePageType.TroubleShooting:
                    SetToolTipVerticalOffset(this, verOffset_degree);
                    SetToolTipHorizontalOffset(this, horOffset_degree);
                    break;
                case ModulePageType.PilotDeployment:
                case ModulePageType.DeviceManage:
                case ModulePageType.SmartConsole:
                case ModulePageType.CloudBootDisk:
                    SetToolTipVerticalOffset(this, verOffset_lord);
                    SetToolTipHorizontalOffset(this, horOffset_lord);
                    break;
                default:
                    break;
            }
        }

        public void Bk_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Cleared whatever the skin, so the next hover can start the move animation again.
            _isMoveAnimating = false;
            switch (_skinType)
            {
                case SkinType.Color:
                case SkinType.nonColor:
                    // Passing null removes the animation, so ScaleX returns to its base value at
                    // once, even when the control is part-way through a flip.
                    level1Transform.BeginAnimation(ScaleTransform.ScaleXProperty, null);
                    break;
                case SkinType.guoManYingXiao:
                case SkinType.guoManYingLuo:
                case SkinType.guoManYingYong:
                    innerEllipse.Fill = _ellipseBrush;
                    break;
                case SkinType.OriginalColor:
                    innerEllipse.Fill = _ellipseBrush;
                    // Reverses the 1.2 enlargement made on mouse enter.
                    innerEllipse.Width = innerEllipse.Width / 1.2;
                    break;
            }
        }

        /// <summary>
        /// 鼠标击中时动画
        /// </summary>
        private DoubleAnimationUsingKeyFrames Level1Ani
        {
            get
            {
                // Built afresh on each read. The key frames move ScaleX from 1 to -1 at 1 s and
                // back to 1 at 2 s, a full horizontal flip; AutoReverse then plays that backwards,
                // so one cycle lasts 4 s and repeats forever.
                var level1Ani = new DoubleAnimationUsingKeyFrames
                {
                    AutoReverse = true,
                    BeginTime = TimeSpan.FromSeconds(0),
                    RepeatBehavior = RepeatBehavior.Forever,
                    FillBehavior = FillBehavior.HoldEnd
                };
                level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(0)));
                level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(-1, TimeSpan.FromSeconds(1)));
                level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(2)));
                return level1Ani;
            }
        }

        /// <summary>
        /// 鼠标移动时动画
        /// </summary>
        private DoubleAnimationUsingKeyFrames Level1AniCenter
        {
            get
            {
                // Same key frames, but the 5 s Duration holds the value at 1 from 2 s to 5 s. With
                // AutoReverse, each 10 s cycle is a flip from 0 to 2 s, a rest from 2 to 8 s and a
                // flip from 8 to 10 s, so flips come less often than with Level1Ani.
                var level1Ani = new DoubleAnimationUsingKeyFrames
                {
                    AutoReverse = true,
                    BeginTime = TimeSpan.FromSeconds(0),
                    Duration = TimeSpan.FromSeconds(5),
                    RepeatBehavior = RepeatBehavior.Forever,
                    FillBehavior = FillBehavior.HoldEnd
                };
                level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(0)));
                level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(-1, TimeSpan.FromSeconds(1)));
                level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(2)));
                return level1Ani;
            }
        }

        /// <summary>
        /// Runs each time the tooltip opens and sizes the border from the current ActualWidth, so a
        /// control that has been resized gets a matching tooltip.
        /// </summary>
        private void StarrySkyToolTipLeft_OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            switch (_skinType)
            {
                case SkinType.Color:
                case SkinType.nonColor:
                    border.Visibility = Visibility.Visible;
                    border.Background = _toolTipBrush;
                    // With an ActualWidth of 46 the border is 60 wide and, with the default star
                    // ratio of 1, also 60 high.
                    border.Width = ActualWidth * 3 / 2.3;
                    border.Height = (border.Width*
                                                 (double) GetValue(ToolTipHeightStarProperty))/
                                     (double) GetValue(ToolTipWidthStarProperty);
                    break;
                case SkinType.OriginalColor:
                    border.Visibility = Visibility.Visible;
                    border.Background = _toolTipBrush;
                    // Taken from the value cached on mouse enter rather than from Tag directly.
                    var tagText = tagStr.ToString();
                    var app = System.Windows.Application.Current.MainWindow;
                    // Compares the main window's Width and Height properties, not its actual size,
                    // against 1150 by 700 to choose between the two sets of offsets and widths.
                    if (app.Width >= 1150 && app.Height >= 700)
                    {
                        // A tag that matches no case leaves the border at its previous size and
                        // keeps the offsets that ChangeSize wrote.
                        switch (tagText)
                        {
                            case "Console":
                                // Only the horizontal offset is set here, so the vertical offset
                                // keeps what ChangeSize last wrote. Height is 0.8 times the width
                                // times the star ratio: an ActualWidth of 50 gives a border 60
                                // wide and 48 high with default stars.
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(75));
                                border.Width = ActualWidth * 1.2;
                                border.Height = 0.8 * border.Width *
                                                (double) GetValue(ToolTipHeightStarProperty) /
                                                (double) GetValue(ToolTipWidthStarProperty);
                                break;
                            case "CloudChart":
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(68));
                                this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(25));
                                border.Width = ActualWidth * 1.2;
                                border.Height = 0.8 * border.Width *
                                                (double) GetValue(ToolTipHeightStarProperty) /
                                                (double) GetValue(ToolTipWidthStarProperty);
                                break;
                            case "CommonTools":
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(55));
                                this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(22));
                                border.Width = ActualWidth * 1.1;
                                border.Height = 0.8 * border.Width *
                                                (double) GetValue(ToolTipHeightStarProperty) /
                                                (double) GetValue(ToolTipWidthStarProperty);
                                break;
                            case "CloudSync":
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(70));
                                border.Width = ActualWidth * 1.2;
                                border.Height = 0.8 * border.Width *
                                                (double) GetValue(ToolTipHeightStarProperty) /
                                                (double) GetValue(ToolTipWidthStarProperty);

                                break;
                            case "TroubleShooting":
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-135));
                                this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(28));
                                border.Width = ActualWidth * 1.2;
                                border.Height = 0.8 * border.Width *
                                                (double) GetValue(ToolTipHeightStarProperty) /
                                                (double) GetValue(ToolTipWidthStarProperty);
                                break;
                            case "PilotDeployment":
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-132));
                                border.Width = ActualWidth * 1.2;
                                border.Height = 0.8 * border.Width *
                                                (double) GetValue(ToolTipHeightStarProperty) /
                                                (double) GetValue(ToolTipWidthStarProperty);

                                break;
                            case "DeviceManage":
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-109));
                                border.Width = ActualWidth * 3 / 2.5;
                                border.Height = 0.8 * border.Width * (double)GetValue(ToolTipHeightStarProperty) /
                                                (double)GetValue(ToolTipWidthStarProperty);

                                break;
                            case "Maintenance":
                                this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-110));
                                border.Width = ActualWidth * 3 / 2.5;
                                border.Height = 0.8 * border.Width * (double)GetValue(ToolTipHeightStarProperty) /
                                                (double)GetValue(ToolTipWidthStarProperty);

                                break;
                        }
                    }
                    else
                    {
                        // For the smaller window most widths are 1.25 times the control width and
                        // the offsets sit closer in, e.g. Console uses 65 instead of 75.
                        switch (tagText)
                    {
                        case "Console":
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(65));
                            border.Width = ActualWidth*1.25;
                            border.Height = 0.8*border.Width*
                                            (double) GetValue(ToolTipHeightStarProperty)/
                                            (double) GetValue(ToolTipWidthStarProperty);
                            break;
                        case "CloudChart":
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(55));
                            this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(22));
                            border.Width = ActualWidth*1.25;
                            border.Height = 0.8*border.Width*
                                            (double) GetValue(ToolTipHeightStarProperty)/
                                            (double) GetValue(ToolTipWidthStarProperty);
                            break;
                        case "CommonTools":
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(46));
                            this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(22));
                            border.Width = ActualWidth*1.25;
                            border.Height = 0.8*border.Width*
                                            (double) GetValue(ToolTipHeightStarProperty)/
                                            (double) GetValue(ToolTipWidthStarProperty);
                            break;
                        case "CloudSync":
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(58));
                            this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(28));
                            border.Width = ActualWidth*1.25;
                            border.Height = 0.8*border.Width*
                                            (double) GetValue(ToolTipHeightStarProperty)/
                                            (double) GetValue(ToolTipWidthStarProperty);

                            break;
                        case "Maintenance":
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-95));
                            this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(25));
                            border.Width = ActualWidth*3/2.5;
                            border.Height = 0.8*border.Width*
                                            (double) GetValue(ToolTipHeightStarProperty)/
                                            (double) GetValue(ToolTipWidthStarProperty);

                            break;
                        case "DeviceManage":
                            // Width is set before the offsets in this case; the height still reads
                            // the new width, so the order of steps here does not change the
                            // result.
                            border.Width = ActualWidth * 3 / 2.5;
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-90));
                            this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(25));
                            border.Height = 0.8 * border.Width *
                                            (double)GetValue(ToolTipHeightStarProperty) /
                                            (double)GetValue(ToolTipWidthStarProperty);

                            break;
                        case "PilotDeployment":
                            border.Width = ActualWidth * 3 / 2.5;
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-110));
                            this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(20));

                            border.Height = 0.8 * border.Width *
                                            (double) GetValue(ToolTipHeightStarProperty) /
                                            (double) GetValue(ToolTipWidthStarProperty);
                            break;
                        case "TroubleShooting":
                            border.Width = ActualWidth * 3 / 2.5;
                            this.SetValue(ToolTipHorizontalOffsetProperty, Convert.ToDouble(-115));
                            this.SetValue(ToolTipVerticalOffsetProperty, Convert.ToDouble(25));

                            border.Height = 0.8 * border.Width *
                                            (double) GetValue(ToolTipHeightStarProperty) /
                                            (double) GetValue(ToolTipWidthStarProperty);
                            break;
                        }
                    }
                    break;
                case SkinType.guoManYingXiao:
                case SkinType.guoManYingLuo:
                case SkinType.guoManYingYong:
                    // Collapsed because these skins give their hover feedback through the ellipse
                    // fill; the handler does not cancel the tooltip itself.
                    border.Visibility = Visibility.Collapsed;

                    break;
            }
        }

        private bool IsAnimation
        {
            get { return _skinType == SkinType.guoManYingXiao; }
        }

        /// <summary>
        ///     根据画刷设置，更新填充色和背景色
        /// </summary>
        private void UpdateVisualWhenBrushChange()
        {
            // Called after any of the three brush properties changes. It ignores the highlight
            // brush and the current skin, and it overwrites whatever fill the mouse handlers set.
            innerEllipse.Fill = _ellipseBrush;
            border.Background = _toolTipBrush;
        }
    }
}
