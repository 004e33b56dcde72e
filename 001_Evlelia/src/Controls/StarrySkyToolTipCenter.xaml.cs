/*
 * Drives a tile button whose inner Rectangle flips horizontally through ScaleX animations, and
 * whose tooltip Border is sized, offset and painted from the current skin and the tile's position.
 * Two brush dependency properties cache their values and push both brushes to the Rectangle and
 * the Border together. Two attached offset properties forward their values to the named ToolTip.
 * On mouse enter, ChangeSize picks offsets from the skin and the ModulePageType in Tag, and a
 * looping flip starts; on mouse leave, a slower looping flip replaces it. The skin is read from
 * the config service at construction and then kept current by SwitchSkinMessage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Common.Utils;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Messaging;
using log4net;

namespace Evlelia.Controls
{
    /// <summary>
    /// Interaction logic for StarrySkyToolTipCenter.xaml
    /// </summary>
    public partial class StarrySkyToolTipCenter
    {
        private const double WatchPer = 0.82;

        private static readonly ILog Lgr = LogManager.GetLogger(typeof (StarrySkyToolTipCenter));
        
        //音效
        private static readonly MediaPlayer Player = new MediaPlayer();
        /// <summary>
        /// Cached copies of the two brush properties, written by their change callbacks and applied
        /// together by UpdateVisualWhenBrushChange.
        /// </summary>
        private Brush _ellipseBrush;

        private Brush _toolTipBrush;

        
        /// <summary>
        /// Fill for the inner Rectangle. Every change refills it and also reapplies the cached
        /// tooltip brush.
        /// </summary>
        public static readonly DependencyProperty InnerEllipseBrushProperty =
            DependencyProperty.Register("InnerEllipseBrush", typeof (Brush), typeof (StarrySkyToolTipCenter),
                                        new PropertyMetadata(null, OnInnerEllipseBrushChanged));

        public Brush InnerEllipseBrush
        {
            get { return (Brush) GetValue(InnerEllipseBrushProperty); }
            set { SetValue(InnerEllipseBrushProperty, value); }
        }

        private static void OnInnerEllipseBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StarrySkyToolTipCenter) d).OnInnerEllipseBrushChanged(e);
        }

        private void OnInnerEllipseBrushChanged(DependencyPropertyChangedEventArgs e)
        {
            _ellipseBrush = (Brush) e.NewValue;

            UpdateVisualWhenBrushChange();
        }

        /// <summary>
        /// One of an attached pair of ratios used when the tooltip opens for the listed skins:
        /// border height = border width × HeightStar / WidthStar. Both default to 1.0, which gives
        /// a square border.
        /// </summary>
        public static readonly DependencyProperty ToolTipWidthStarProperty =
            DependencyProperty.RegisterAttached("ToolTipWidthStar", typeof (double), typeof (StarrySkyToolTipCenter),
                                                new PropertyMetadata(1.0));

        public static double GetToolTipWidthStar(DependencyObject obj)
        {
            return (double) obj.GetValue(ToolTipWidthStarProperty);
        }

        public static void SetToolTipWidthStar(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipWidthStarProperty, value);
        }

        public static readonly DependencyProperty ToolTipHeightStarProperty =
            DependencyProperty.RegisterAttached("ToolTipHeightStar", typeof (double), typeof (StarrySkyToolTipCenter),
                                                new PropertyMetadata(1.0));

        public static double GetToolTipHeightStar(DependencyObject obj)
        {
            return (double) obj.GetValue(ToolTipHeightStarProperty);
        }

        public static void SetToolTipHeightStar(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipHeightStarProperty, value);
        }

        /// <summary>
        /// Background of the tooltip's Border, applied when the value changes and again every time
        /// the tooltip opens.
        /// </summary>
        public static readonly DependencyProperty ToolTipBackgroundProperty =
            DependencyProperty.Register("ToolTipBackground", typeof (Brush), typeof (StarrySkyToolTipCenter),
                                        new PropertyMetadata(null, OnToolTipBackgroundChanged));

        public Brush ToolTipBackground
        {
            get { return (Brush) GetValue(ToolTipBackgroundProperty); }
            set { SetValue(ToolTipBackgroundProperty, value); }
        }

        private static void OnToolTipBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StarrySkyToolTipCenter) d).OnToolTipBackgroundChanged(e);
        }

        private void OnToolTipBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            _toolTipBrush = (Brush) e.NewValue;

            UpdateVisualWhenBrushChange();
        }

        /// <summary>
        /// The callback copies the value onto the named ToolTip's own offset. ChangeSize and
        /// Bk_OnMouseEnter set it on this control, and the callback runs only when the stored value
        /// actually changes.
        /// </summary>
        public static readonly DependencyProperty ToolTipHorizontalOffsetProperty =
            DependencyProperty.RegisterAttached("ToolTipHorizontalOffset", typeof (double),
                                                typeof (StarrySkyToolTipCenter), new PropertyMetadata(0.0,
                                                                                                      OnToolTipHorizontalOffsetChanged));

        public static readonly DependencyProperty ToolTipVerticalOffsetProperty =
            DependencyProperty.RegisterAttached("ToolTipVerticalOffset", typeof (double),
                                                typeof (StarrySkyToolTipCenter), new PropertyMetadata(0.0,
                                                                                                      OnToolTipVerticalOffsetChanged));

        public static double GetToolTipHorizontalOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(ToolTipHorizontalOffsetProperty);
        }

        public static void SetToolTipHorizontalOffset(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipHorizontalOffsetProperty, value);
        }

        private static void OnToolTipHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StarrySkyToolTipCenter) d).OnToolTipHorizontalOffsetChanged(e);
        }

        private void OnToolTipHorizontalOffsetChanged(DependencyPropertyChangedEventArgs e)
        {
            toolTip.SetValue(System.Windows.Controls.ToolTip.HorizontalOffsetProperty, (double) e.NewValue);
        }

        public static double GetToolTipVerticalOffset(DependencyObject obj)
        {
            return (double) obj.GetValue(ToolTipVerticalOffsetProperty);
        }

        public static void SetToolTipVerticalOffset(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipVerticalOffsetProperty, value);
        }

        private static void OnToolTipVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StarrySkyToolTipCenter) d).OnToolTipVerticalOffsetChanged(e);
        }

        private void OnToolTipVerticalOffsetChanged(DependencyPropertyChangedEventArgs e)
        {
            toolTip.SetValue(System.Windows.Controls.ToolTip.VerticalOffsetProperty, (double) e.NewValue);
        }
        private static readonly Random Ran= new Random();
        private SkinType _skinType;
        private bool _enterFlipRunning;
        /// <summary>
        /// One MediaPlayer shared by all instances; the static constructor attaches debug logging
        /// to its open, end and fail events and sets the volume to the maximum of 1.
        /// </summary>
        static StarrySkyToolTipCenter()
        {
            Player.MediaEnded += (sender, args) => Lgr.Debug("flip music ended");
            Player.MediaOpened += (sender, args) => Lgr.Debug("flip music opened.");
            Player.MediaFailed += (sender, args) => Lgr.Debug("flip music failed.");
            Player.Volume = 1;
        }
        private static IConfigService _configService;
        /// <summary>
        /// InitializeComponent creates toolTip, border, innerEllipse and level1Transform, which
        /// every handler and callback below uses.
        /// </summary>
        public StarrySkyToolTipCenter()
        {
            InitializeComponent();

            _configService = ServiceLocator.Current.GetInstance<IConfigService>();
            _skinType = _configService.GetSkinType();

            // The handler only stores the skin, so new offsets and border sizes take effect at the
            // next mouse enter or tooltip opening.
            Messenger.Default.Register<SwitchSkinMessage>(this, m =>
                {
                                                              _skinType = m.Type;
                                                          });
        }

        /// <summary>
        /// Each entry recomputes the tooltip offsets for the current skin and starts the endless
        /// flip on the inner Rectangle, replacing any flip already running.
        /// </summary>
        public void Bk_OnMouseEnter(object sender, MouseEventArgs e)
        {
            ChangeSize(_skinType);
            level1Transform.BeginAnimation(ScaleTransform.ScaleXProperty, Level1Ani);
            _enterFlipRunning = true;
            switch (_skinType)
            {
                case SkinType.Exploral:
                    // This runs after ChangeSize, so for Exploral these fixed offsets override the
                    // position-based ones.
                    SetValue(ToolTipVerticalOffsetProperty, 20.0);
                    SetValue(ToolTipHorizontalOffsetProperty, -10.0);
                    break;
            }
        }

        /// <summary>
        /// Repeats ChangeSize except for Exploral, whose fixed offsets from mouse enter are kept,
        /// and starts the flip only if it is not already running from mouse enter.
        /// </summary>
        public void Bk_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_skinType != SkinType.Exploral)
                ChangeSize(_skinType);
            if (!_enterFlipRunning)
            {
                level1Transform.BeginAnimation(ScaleTransform.ScaleXProperty, Level1Ani);
                _enterFlipRunning = true;
            }
        }
        /// <summary>
        /// Starts from the Watch offsets, left (-85, 11) and right (100, 11). Skins other than
        /// Watch and Zombie switch to (-120, 30) and (80, 30), and Zombie uses (-144, 46) and (103,
        /// 46). E.g. a Zombie tile tagged Right gets horizontal 103 and vertical 46.
        /// </summary>
        private void ChangeSize(SkinType skintype)
        {
            var toolTipHorizontalOffsetLeft = -85;
            var toolTipVerticalOffsetLeft = 11;

            var toolTipHorizontalOffsetRight = 100;
            var toolTipVerticalOffsetRight = 11;
            if (skintype != SkinType.Watch && skintype!=SkinType.Zombie)
            {
                toolTipHorizontalOffsetLeft = -120;
                toolTipVerticalOffsetLeft = 30;

                toolTipHorizontalOffsetRight = 80;
                toolTipVerticalOffsetRight = 30;
            }
            if (skintype == SkinType.Zombie)
            {
                toolTipHorizontalOffsetLeft = -144;
                toolTipVerticalOffsetLeft = 46;

                toolTipHorizontalOffsetRight = 103;
                toolTipVerticalOffsetRight = 46;
            }
            // Tag must hold a ModulePageType, or the unboxing cast throws. Center shares the left
            // offsets, and a value not listed leaves the current offsets unchanged.
            switch ((ModulePageType)Tag)
            {
                case ModulePageType.LeftTop:
                case ModulePageType.LeftBottom:
                case ModulePageType.Left:
                        SetToolTipVerticalOffset(this, toolTipVerticalOffsetLeft);
                        SetToolTipHorizontalOffset(this, toolTipHorizontalOffsetLeft);
                    break;
                    case ModulePageType.Center:
                        SetToolTipVerticalOffset(this, toolTipVerticalOffsetLeft);
                        SetToolTipHorizontalOffset(this, toolTipHorizontalOffsetLeft);
                    break;
                case ModulePageType.RightBottom:
                case ModulePageType.Right:
                case ModulePageType.RightTop:
                case ModulePageType.RightCenter:
                    SetToolTipVerticalOffset(this, toolTipVerticalOffsetRight);
                    SetToolTipHorizontalOffset(this, toolTipHorizontalOffsetRight);
                    break;
            }
        }
        /// <summary>
        /// Swapping in the slower animation keeps the Rectangle flipping after the pointer leaves,
        /// just less often.
        /// </summary>
        public void Bk_OnMouseLeave(object sender, MouseEventArgs e)
        {
            level1Transform.BeginAnimation(ScaleTransform.ScaleXProperty, Level1AniCenter);
            _enterFlipRunning = false;
        }
        /// <summary>
        /// A new animation is built on each read. ScaleX goes 1 → -1 → 1 over 2 s, which mirrors
        /// the shape and restores it; AutoReverse plays that back, and Forever makes the flipping
        /// continuous.
        /// </summary>
        private DoubleAnimationUsingKeyFrames Level1Ani
        {
            get
            {
                var anmi = new DoubleAnimationUsingKeyFrames
                               {
                                   AutoReverse = true,
                                   BeginTime = new TimeSpan(0, 0, 0, 0),

                                   RepeatBehavior = RepeatBehavior.Forever,
                                   FillBehavior = FillBehavior.HoldEnd
                               };
                anmi.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(0)));
                anmi.KeyFrames.Add(new SplineDoubleKeyFrame(-1, TimeSpan.FromSeconds(1)));
                anmi.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(2)));

                return anmi;
            }
        }
        /// <summary>
        /// Same key frames but with a 5 s Duration, so after the flip ends at 2 s the value rests
        /// at 1 until 5 s. With AutoReverse this gives bursts of flipping separated by still
        /// periods of about 6 s.
        /// </summary>
        private DoubleAnimationUsingKeyFrames Level1AniCenter
        {
            get
            {
                var anmi = new DoubleAnimationUsingKeyFrames
                {
                    AutoReverse = true,
                    BeginTime = new TimeSpan(0, 0, 0, 0),
                    Duration = TimeSpan.FromSeconds(5),
                    RepeatBehavior = RepeatBehavior.Forever,
                    FillBehavior = FillBehavior.HoldEnd
                };
                anmi.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(0)));
                anmi.KeyFrames.Add(new SplineDoubleKeyFrame(-1, TimeSpan.FromSeconds(1)));
                anmi.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(2)));

                return anmi;
            }
        }

        /// <summary>
        /// Sizes the Border each time the tooltip opens, because ActualWidth and the star ratios
        /// may have changed since the last opening. Skins not listed keep the previous size.
        /// </summary>
        private void StarrySkyToolTipLeft_OnToolTipOpening(object sender, ToolTipEventArgs e)
        {
            switch (_skinType)
            {
                case SkinType.Lanxiang:
                case SkinType.Space:
                case SkinType.Zombie:
                case SkinType.Watch:
                case SkinType.Pink:
               
                    // E.g. ActualWidth 124 gives a border width of 120; with WidthStar 2 and
                    // HeightStar 1 the height becomes 60.
                    border.Width = ActualWidth* 3.0/3.1;
                    border.Height = border.Width*(double) GetValue(ToolTipHeightStarProperty)/
                                    (double) GetValue(ToolTipWidthStarProperty);
                    break;
                case SkinType.Exploral:
                    border.Width = ActualWidth;
                    border.Height = ActualHeight;
                    break;
            }

            border.Visibility = Visibility.Visible;
            border.Background = _toolTipBrush;
        }
        /// <summary>
        /// True only for the Zombie skin.
        /// </summary>
        private bool IsAnimation
        {
            get { return _skinType == SkinType.Zombie; }
        }
        /// <summary>
        /// Called from both brush callbacks so the Rectangle and the Border always show the latest
        /// cached pair, including a null brush if one was cleared.
        /// </summary>
        private void UpdateVisualWhenBrushChange()
        {
            innerEllipse.Fill = _ellipseBrush;
            border.Background = _toolTipBrush;
        }
    }
}
