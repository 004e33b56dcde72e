/*
 * Runs the animated home screen and its background music. A static constructor builds the shared
 * rotation and keyframe timelines once and freezes them. Each constructed view then sizes the
 * emblem layers from the main window's width and registers for messenger notifications. The first
 * activation of the main window starts the music at once and, three seconds later, attaches the
 * timelines to the named transforms. All music decisions go through ResetBackgroundMusic, which
 * reads static flags set by the sound and home-view messages, so that state is shared by every
 * instance rather than owned by one view.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services;
using Evlelia.Common.Services.Inerfaces;
using Evlelia.Controls;
using Evlelia.Model;
using log4net;
using Microsoft.Practices.ServiceLocation;

#endregion

namespace Evlelia.View
{
    /// <summary>
    ///     HomeView.xaml 的交互逻辑
    /// </summary>
    public partial class HomeView : UserControl
    {
        /// <summary>
        /// Serves two roles: it is the desired frame rate (10 fps) of the rotation timelines, and
        /// it is the smallest random pixel offset a blinking star can get.
        /// </summary>
        private const int Level1Interval = 10;
        private const int Level5Interval = 18;
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(HomeView));
        /// <summary>
        /// One static player serves every view, and its MediaEnded handler restarts the track. A
        /// track therefore loops for as long as ResetBackgroundMusic still finds both flags true.
        /// </summary>
        private static readonly MediaPlayer Player = new MediaPlayer();

        /// <summary>
        /// Each constructor overwrites this with Application.Current.MainWindow. ResetLevelSize
        /// takes every layer size from its ActualWidth.
        /// </summary>
        private static Window _main;
        private System.Timers.Timer animationCenter = new System.Timers.Timer();
        /// <summary>
        /// These timelines are built and frozen in the static constructor, so all instances and
        /// transforms share the same objects and cannot change them afterwards.
        /// </summary>
        private static DoubleAnimation _level4ClockwiseAni;
        private static DoubleAnimation _level2AntiClockwiseAni;
        private static DoubleAnimationUsingKeyFrames _level1Ani;
        private static DoubleAnimationUsingKeyFrames _level5LeftAni;
        private static DoubleAnimationUsingKeyFrames _level5RightAni;
        /// <summary>
        /// Built by CreateStarAni as a half-second fade in and out. It is played on the bigStar
        /// rectangles' opacity.
        /// </summary>
        private static DoubleAnimationUsingKeyFrames _starAni;
        /// <summary>
        /// Built by CreateStarTimers with intervals of 2, 3, 4 and 5 seconds, so each star blinks
        /// at its own rate.
        /// </summary>
        private static DispatcherTimer _starTimer1;
        private static DispatcherTimer _starTimer2;
        private static DispatcherTimer _starTimer3;
        private static DispatcherTimer _starTimer4;
        private static readonly Random Ran = new Random();
        /// <summary>
        /// Its From and To depend on the view's current size, so they are assigned in
        /// StartShootingTimers rather than when it is created.
        /// </summary>
        private static ThicknessAnimation _shootingAin;
        private static DispatcherTimer _shootingTimer;
        private Brush _ellipseBrush;
        /// <summary>
        /// The first IsShowHomeViewMessage only records the visibility flag; music changes begin
        /// with the second one.
        /// </summary>
        private bool _isFirstShowHomeView = true;
        /// <summary>
        /// Reset to true in the constructor. The first SwitchSkinMessage after construction is
        /// swallowed without reloading music.
        /// </summary>
        private bool _isFirstSwitchSkin = true;
        private Brush _toolTipBrush;
        /// <summary>
        /// Chosen on every music reset: true plays the skin's track, false plays the user's audio
        /// file. A change takes effect only at the next ResetBackgroundMusic.
        /// </summary>
        public static bool IsDefaultMusic = true;

        private ObservableCollection<BusinessItem> _businessList =
            new ObservableCollection<BusinessItem>();

        /// <summary>
        /// Each Tick starts the rotations and stops the timer, so one Start gives a single delayed
        /// start five seconds later.
        /// </summary>
        private static DispatcherTimer _startAniTimer =
            new DispatcherTimer {Interval = TimeSpan.FromSeconds(5)};

        /// <summary>
        /// ResetBackgroundMusic reads the config through this field, so a view must have been
        /// constructed before any music reset.
        /// </summary>
        private static IConfigService _config = null;
        /// <summary>
        /// Music plays only while this and _isSoundEnabled are both true.
        /// </summary>
        private static bool _isShowingHomeView = false;
        private static bool _isSoundEnabled = false;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why its handler
        /// marshals StartRotateAni onto the dispatcher.
        /// </summary>
        private static readonly System.Timers.Timer AniStartTimer = new Timer(3000);
        private static IConfigService _configService;

        /// <summary>
        /// Runs once per process before the first view exists. The rotations are capped at 10
        /// frames per second and level1 at 30. Each timeline is then frozen. Frozen timelines can
        /// be shared across threads and elements, but any later property change on them throws
        /// InvalidOperationException. All edits must therefore happen in the Create methods, before
        /// these Freeze calls.
        /// </summary>
        static HomeView()
        {
            CreateLevel4Animation();
            CreateLevel2Animation();
            CreateLevel1Animation();
            CreateLevel5LeftAnimation();
            CreateLevel5RightAnimation();

            Timeline.SetDesiredFrameRate(_level4ClockwiseAni, Level1Interval);
            Timeline.SetDesiredFrameRate(_level2AntiClockwiseAni, Level1Interval);
            Timeline.SetDesiredFrameRate(_level1Ani, 30);
            Timeline.SetDesiredFrameRate(_level5LeftAni, Level1Interval);
            Timeline.SetDesiredFrameRate(_level5RightAni, Level1Interval);

            _level1Ani.Freeze();
            _level2AntiClockwiseAni.Freeze();
            _level4ClockwiseAni.Freeze();
            _level5LeftAni.Freeze();
            _level5RightAni.Freeze();

            // When a track ends, the reset stops the player, reopens the source and plays it from
            // the start. If sound has since been disabled or the home view hidden, it only stops.
            Player.MediaEnded += (sender, args) =>
            {
                ResetBackgroundMusic();
            };
            Player.MediaOpened += (sender, args) =>
            {
                Lgr.Debug("background music opened.");
            };

            Player.MediaFailed += (sender, args) =>
            {
                Lgr.Debug("background music failed.");
            };

            // MediaPlayer volume ranges from 0 to 1, so this is full volume.
            Player.Volume = 1;
        }

        public HomeView()
        {
            InitializeComponent();
            _configService = ServiceLocator.Current.GetInstance<IConfigService>();
            _configService.SetIsAudioDefault(true);

            _main = Application.Current.MainWindow;
            // The layers are resized here on every main-window size change. Nothing else in the
            // view calls ResetLevelSize.
            _main.SizeChanged += MainWindowOnSizeChanged;
            _config = ServiceLocator.Current.GetInstance<IConfigService>();

            // Sets the starting sound flag. Later IsSoundEnabledMessage notifications override it.
            _isSoundEnabled = _config.GetIsAudioEnabled();

            // The false argument limits this registration to exactly IsAnimationEnabledMessage,
            // not derived message types. Stopping first makes a disabled message leave the layers
            // at their base angle. An enabled message restarts every rotation from its first
            // keyframe instead of continuing.
            Messenger.Default.Register<IsAnimationEnabledMessage>(this, false, m =>
            {
                StopRotateAni();
                if (m.IsEnabled)
                {
                    StartRotateAni();
                }
            });

            // Resetting right away makes a toggle audible at once: turning sound on while the home
            // view is shown plays the track, and turning it off only stops it.
            Messenger.Default.Register<IsSoundEnabledMessage>(this, false, m =>
            {
                _isSoundEnabled = m.IsEnable;
                ResetBackgroundMusic();
            });

            _isFirstSwitchSkin = true;
            // After the first skin message, each switch reloads the music. With IsDefaultMusic
            // set, this picks the new skin's track through ToBackgroundMusic.
            Messenger.Default.Register<SwitchSkinMessage>(this, false, m =>
            {
                if (_isFirstSwitchSkin)
                {
                    _isFirstSwitchSkin = false;
                    return;
                }

                ResetBackgroundMusic();
            });

            // The visibility flag is recorded even on the first message. That way the
            // activation-time reset, and later resets, already see the right value.
            Messenger.Default.Register<IsShowHomeViewMessage>(this, false, m =>
            {
                _isShowingHomeView = m.IsShowHomeView;
                if (_isFirstShowHomeView)
                {
                    _isFirstShowHomeView = false;
                    return;
                }

                ResetBackgroundMusic();
            });

            _startAniTimer.Tick += (sender, args) =>
            {
                StartRotateAni();
                _startAniTimer.Stop();
            };

            // Rotations and music wait for the first activation of the main window, not for
            // construction.
            Application.Current.MainWindow.Activated += MainWindowOnActivated;

            //启动一个线程 让鼠标的坐标定位在tooltip可见区域内
            var thread = new System.Threading.Thread(() =>
            {
                // The worker thread only hands this call back to the UI thread. Since the
                // constructor is running on that thread, the call cannot run until the dispatcher
                // loop regains control, which is after the constructor returns.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    level1.Bk_OnMouseMove(null, null);
                }));
            });

            thread.Start();
        }

        private void animationCenter_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The timer is disabled while the handler runs and re-enabled in finally on the UI
                // thread. Elapsed events therefore do not overlap, even when the body throws.
                animationCenter.Enabled = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                }));
            }
            catch
            {
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    animationCenter.Enabled = true;
                }));
            }
        }

       
        private void MainWindowOnActivated(object sender, EventArgs eventArgs)
        {
            // Unsubscribing first means only the first activation schedules the rotation start and
            // the music. Later activations from switching windows do nothing.
            Application.Current.MainWindow.Activated -= MainWindowOnActivated;
            
            AniStartTimer.Elapsed += (o, args) =>
            {
                AniStartTimer.Stop();
                Application.Current.Dispatcher.Invoke(new Action(StartRotateAni));
            };
            // Rotations start three seconds after the first activation, while the music reset runs
            // immediately.
            AniStartTimer.Start();
            ResetBackgroundMusic();
            Lgr.Debug("background music start");
        }


        /// <summary>
        /// Always stops the player first, so any message that ends up here silences the current
        /// track. It opens and plays something only when the home view is shown and sound is
        /// enabled. If the user's file is missing, nothing new is opened, and Play runs the
        /// player's previously opened source from its start, if there is one.
        /// </summary>
        private static void ResetBackgroundMusic()
        {
            try
            {
                //停止音乐
                Player.Stop();

                if (_isShowingHomeView && _isSoundEnabled)
                {
                    if (IsDefaultMusic)
                    {
                        Player.Open(_config.GetSkinType().ToBackgroundMusic());
                    }
                    else
                    {
                        if (File.Exists(_config.GetUserAudioPath()))
                        {
                            Player.Open(new Uri(_config.GetUserAudioPath(), UriKind.Relative));
                        }
                    }

                    Player.Play();
                }
            }
            catch (Exception e)
            {
                Lgr.Error(e);
            }
        }


        private void MainWindowOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            ResetLevelSize();
        }

        /// <summary>
        /// Waits 1 s. It then reaches 1 at 1 s, -1 at 2 s and 1 again at 3 s, and holds 1 until the
        /// 10 s duration ends. AutoReverse plays those 10 s backwards before the forever repeat, so
        /// one full cycle lasts 20 s after the first second.
        /// </summary>
        private static void CreateLevel1Animation()
        {
            _level1Ani = new DoubleAnimationUsingKeyFrames
            {
                AutoReverse = true,
                BeginTime = TimeSpan.FromSeconds(1),
                Duration = TimeSpan.FromSeconds(10),
                RepeatBehavior = RepeatBehavior.Forever,
                FillBehavior = FillBehavior.HoldEnd
            };
            _level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(1)));
            _level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(-1, TimeSpan.FromSeconds(2)));
            _level1Ani.KeyFrames.Add(new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(3)));
        }

        /// <summary>
        /// The angle rises from 0 to 359 every 5 s, which in WPF turns the element clockwise.
        /// Ending at 359 rather than 360 keeps the last frame from repeating the first frame's pose
        /// when the cycle wraps.
        /// </summary>
        private static void CreateLevel2Animation()
        {
            _level2AntiClockwiseAni = new DoubleAnimation
            {
                AutoReverse = false,
                Duration = TimeSpan.FromSeconds(5),
                From = 0,
                To = 359,
                RepeatBehavior = RepeatBehavior.Forever,
                FillBehavior = FillBehavior.HoldEnd
            };
        }

        /// <summary>
        /// Mirrors level2 with the same 5 s period but with a falling angle, from 359 to 0. The two
        /// layers therefore spin in opposite directions.
        /// </summary>
        private static void CreateLevel4Animation()
        {
            _level4ClockwiseAni = new DoubleAnimation
            {
                AutoReverse = false,
                Duration =
                    TimeSpan.FromSeconds(5),
                RepeatBehavior = RepeatBehavior.Forever,
                FillBehavior = FillBehavior.HoldEnd,
                From = 359,
                To = 0
            };
        }

        /// <summary>
        /// Swings from 0 to 111 degrees in 2 s, returns to 0 at 4 s and holds 0 until 8 s. Since
        /// Duration is 18 s, the angle stays at 0 from 8 s to 18 s. Out of each 18 s cycle, only 4
        /// s move.
        /// </summary>
        private static void CreateLevel5LeftAnimation()
        {
            _level5LeftAni = new DoubleAnimationUsingKeyFrames
            {
                AutoReverse = false,
                Duration = TimeSpan.FromSeconds(18),
                RepeatBehavior = RepeatBehavior.Forever,
                FillBehavior = FillBehavior.Stop
            };
            _level5LeftAni.KeyFrames.Add(new LinearDoubleKeyFrame(0,
                                                                          TimeSpan.FromSeconds(0)));
            _level5LeftAni.KeyFrames.Add(new LinearDoubleKeyFrame(111,
                                                                          TimeSpan.FromSeconds(2)));
            _level5LeftAni.KeyFrames.Add(new LinearDoubleKeyFrame(0,
                                                                          TimeSpan.FromSeconds(4)));
            _level5LeftAni.KeyFrames.Add(new LinearDoubleKeyFrame(0, TimeSpan.FromSeconds(8)));
        }

        /// <summary>
        /// Same shape, but it swings to -111 degrees and BeginTime delays it 4 s. The right half
        /// starts moving just as the left half returns to 0 (left at 0–4 s, right at 4–8 s), and
        /// both keep that offset because both cycles are 18 s.
        /// </summary>
        private static void CreateLevel5RightAnimation()
        {
            _level5RightAni = new DoubleAnimationUsingKeyFrames
            {
                AutoReverse = false,
                BeginTime = TimeSpan.FromSeconds(4),
                Duration =
                    TimeSpan.FromSeconds(18),
                RepeatBehavior = RepeatBehavior.Forever,
                FillBehavior = FillBehavior.Stop
            };
            _level5RightAni.KeyFrames.Add(new LinearDoubleKeyFrame(0,
                                                                           TimeSpan.FromSeconds(0)));
            _level5RightAni.KeyFrames.Add(new LinearDoubleKeyFrame(-111,
                                                                           TimeSpan.FromSeconds(2)));
            _level5RightAni.KeyFrames.Add(new LinearDoubleKeyFrame(0,
                                                                           TimeSpan.FromSeconds(4)));
            _level5RightAni.KeyFrames.Add(new LinearDoubleKeyFrame(0, TimeSpan.FromSeconds(8)));
        }

        /// <summary>
        /// Opacity goes from 0 to 1 at 250 ms and back to 0 at 500 ms, and plays once.
        /// FillBehavior.Stop then drops the animated value, so opacity returns to the element's
        /// base value.
        /// </summary>
        private static void CreateStarAni()
        {
            _starAni = new DoubleAnimationUsingKeyFrames
            {
                AutoReverse = false,
                Duration = TimeSpan.FromSeconds(0.5),
                RepeatBehavior = new RepeatBehavior(1),
                FillBehavior = FillBehavior.Stop
            };
            _starAni.KeyFrames.Add(new LinearDoubleKeyFrame(0, TimeSpan.FromMilliseconds(0)));
            _starAni.KeyFrames.Add(new LinearDoubleKeyFrame(1, TimeSpan.FromMilliseconds(250)));
            _starAni.KeyFrames.Add(new LinearDoubleKeyFrame(0, TimeSpan.FromMilliseconds(500)));
        }

        /// <summary>
        /// Different intervals keep the four stars from blinking together. For example, stars 1 and
        /// 2 coincide only every 6 s.
        /// </summary>
        private static void CreateStarTimers()
        {
            _starTimer1 = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(2)
            };
            _starTimer2 = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(3)
            };
            _starTimer3 = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(4)
            };
            _starTimer4 = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(5)
            };
        }

        /// <summary>
        /// Each one-second sweep accelerates for its first 40% and decelerates for its last 20%,
        /// moving at constant speed in between, and repeats forever.
        /// </summary>
        private static void CreateShootingAni()
        {
            _shootingAin = new ThicknessAnimation
            {
                AccelerationRatio = 0.4,
                DecelerationRatio = 0.2,
                RepeatBehavior = RepeatBehavior.Forever,
                Duration = TimeSpan.FromSeconds(1),
                AutoReverse = false
            };
        }

        private static void CreateShootingTimers()
        {
            _shootingTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(10)
            };
        }

        /// <summary>
        ///     根据窗口尺寸 动态调整图标的尺寸
        /// </summary>
        private void ResetLevelSize()
        {
            //等级3 等级4 等级2 等级五 等级1
            //level1 所占区域为主窗口的 1/6 上下各减去15
            //level1 长宽比2.3/2.6  
            level1.Height = _main.ActualWidth / 6 - 30;
            // Worked example for a 1100-wide main window: level1 height = 1100/6 − 30 ≈ 153.3, and
            // width = 153.3 × 230/260 ≈ 135.6.
            level1.Width = level1.Height * 230 / 260;

            //先以level3 level4 level2 level5 level1 逐渐增大的方式设置长宽
            //分割线都位于直径线之内 以片状物多少区分层次 直径由小到大 level3最小
            //level5宽:高比 为1.4672897196261683

            double levelBase = _main.ActualWidth/5.5;

            // With a 1100-wide window, levelBase = 1100/5.5 = 200, so level2 is 250 square and
            // level3 is 260 square.
            level2.Width = level2.Height = levelBase + 50;
            level3.Width = level3.Height = levelBase + 60;

            // Continuing the example: the border is 350 square, and the rotating rectangle inside
            // it is 350 high and 350 × 0.9631… ≈ 337.1 wide.
            level4Border.Width = level4Border.Height = levelBase + 150;

            level4Rect.Height = level4Border.Height;
            level4Rect.Width = level4Border.Height * 0.9631336405529954;
            // Continuing the example: level5 is 350 high and ≈ 513.5 wide. Its bottom margin
            // becomes 350 × 0.2336… × 2 ≈ 163.6, which moves the layer up within the grid.
            level5.Height = levelBase + 150;
            level5.Width = level5.Height*1.4672897196261683;

            //重设level的margin
            level5.Margin = new Thickness(0, 0, 0, level5.Height * 0.2336448598130841 * 2d);
        }

        /// <summary>
        /// Must run on the UI thread, because the transforms belong to it. Each BeginAnimation
        /// replaces any clock already on that property, so calling this twice restarts rather than
        /// stacks the rotations.
        /// </summary>
        private void StartRotateAni()
        {
            level2Transform.BeginAnimation(RotateTransform.AngleProperty,
                                           _level2AntiClockwiseAni);
            level4Transform.BeginAnimation(RotateTransform.AngleProperty,
                                           _level4ClockwiseAni);
            level5LeftTransform.BeginAnimation(RotateTransform.AngleProperty,
                                               _level5LeftAni);
            level5RightTransform.BeginAnimation(RotateTransform.AngleProperty,
                                                _level5RightAni);
        }

        /// <summary>
        /// Passing null removes the animation clock. Each angle falls back to its base value, so
        /// the layers snap to rest instead of freezing mid-turn.
        /// </summary>
        private void StopRotateAni()
        {
            level4Transform.BeginAnimation(RotateTransform.AngleProperty, null);
            level2Transform.BeginAnimation(RotateTransform.AngleProperty, null);
            level5LeftTransform.BeginAnimation(RotateTransform.AngleProperty, null);
            level5RightTransform.BeginAnimation(RotateTransform.AngleProperty, null);
        }

        /// <summary>
        /// Each call adds another Tick handler to the shared static timers, so a second call would
        /// move each star twice per tick. The four handlers split the view into quadrants. For an
        /// 800×600 view, width = 400 and height = 300, and star1 gets x in [10, 400) and y in [10,
        /// 300) because Random.Next excludes its upper bound.
        /// </summary>
        private void StartStarTimers()
        {
            _starTimer1.Tick += (sender, args) =>
            {
                var width = Convert.ToInt32(ActualWidth/2);
                var height = Convert.ToInt32(ActualHeight/2);
                if (width > 0 && height > 0)
                {
                    var x = Ran.Next(Level1Interval, width);
                    var y = Ran.Next(Level1Interval, height);

                    bigStar1.Margin = new Thickness(x, y, 0, 0);
                    // Clearing the opacity animation first means each tick starts a fresh fade
                    // from 0, even if the previous one has not finished.
                    bigStar1.BeginAnimation(OpacityProperty, null);
                    bigStar1.BeginAnimation(OpacityProperty, _starAni);
                }
            };
            _starTimer2.Tick += (sender, args) =>
            {
                var width = Convert.ToInt32(ActualWidth/2);
                var height = Convert.ToInt32(ActualHeight/2);
                if (width > 0 &&
                    height > 0)
                {
                    var x = Ran.Next(Level1Interval, width);
                    // The y range runs from height up to twice height, which puts star2 in the
                    // lower-left quadrant.
                    var y = Ran.Next(height, height*2);

                    bigStar2.Margin = new Thickness(x, y, 0, 0);
                    bigStar2.BeginAnimation(OpacityProperty, null);
                    bigStar2.BeginAnimation(OpacityProperty, _starAni);
                }
            };
            _starTimer3.Tick += (sender, args) =>
            {
                var width = Convert.ToInt32(ActualWidth/2);
                var height = Convert.ToInt32(ActualHeight/2);
                if (width > 0 && height > 0)
                {
                    // The x range runs from width up to twice width, which puts star3 in the
                    // upper-right quadrant. Star4 below combines both upper halves to use the
                    // lower-right quadrant.
                    var x = Ran.Next(width, width*2);
                    var y = Ran.Next(Level1Interval, height);
                    bigStar3.Margin = new Thickness(x, y, 0, 0);
                    bigStar3.BeginAnimation(OpacityProperty, null);
                    bigStar3.BeginAnimation(OpacityProperty, _starAni);
                }
            };
            _starTimer4.Tick += (sender, args) =>
            {
                var width = Convert.ToInt32(ActualWidth/2);
                var height = Convert.ToInt32(ActualHeight/2);
                if (width > 0 &&
                    height > 0)
                {
                    var x = Ran.Next(width, width*2);
                    var y = Ran.Next(height, height*2);
                    bigStar4.Margin = new Thickness(x, y, 0, 0);
                    bigStar4.BeginAnimation(OpacityProperty, null);
                    bigStar4.BeginAnimation(OpacityProperty, _starAni);
                }
            };

            _starTimer1.Start();
            _starTimer2.Start();
            _starTimer3.Start();
            _starTimer4.Start();
        }

        /// <summary>
        /// Only sets the sweep's end points, from the top-left origin to 300 px past the view's
        /// bottom-right corner. For an 800×600 view, To = (1100, 900, 0, 0). It reads ActualWidth
        /// and ActualHeight, so it must run after layout, or both are 0 and the sweep only reaches
        /// (300, 300).
        /// </summary>
        private void StartShootingTimers()
        {
            _shootingAin.From = new Thickness(0, 0, 0, 0);
            _shootingAin.To = new Thickness(ActualWidth + 300, ActualHeight + 300, 0, 0);
        }


        private void level1_ToolTipOpening(object sender, ToolTipEventArgs e)
        {

        }


        #region 附加属性

        /// <summary>
        /// An attached property registered on HomeView, so any element can carry it and XAML can
        /// set it. Elements that never set it read 1.0.
        /// </summary>
        public static readonly DependencyProperty ToolTipHeightStarProperty =
            DependencyProperty.RegisterAttached("ToolTipHeightStar", typeof (double), typeof (HomeView),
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
        /// Width counterpart of ToolTipHeightStar, also defaulting to 1.0.
        /// </summary>
        public static readonly DependencyProperty ToolTipWidthStarProperty =
   DependencyProperty.RegisterAttached("ToolTipWidthStar", typeof(double), typeof(HomeView),
                                        new PropertyMetadata(1.0));

        public static double GetToolTipWidthStar(DependencyObject obj)
        {
            return (double)obj.GetValue(ToolTipWidthStarProperty);
        }

        public static void SetToolTipWidthStar(DependencyObject obj, double value)
        {
            obj.SetValue(ToolTipWidthStarProperty, value);
        }

        #endregion

        #region 附加属性

        /// <summary>
        /// Unlike the two above, this is an ordinary dependency property of the view. Its change
        /// callback runs whenever the brush value changes.
        /// </summary>
        public static readonly DependencyProperty ToolTipBackgroundProperty =
            DependencyProperty.Register("ToolTipBackground", typeof (Brush), typeof (HomeView),
                                        new PropertyMetadata(OnToolTipBackgroundChanged));

        public Brush ToolTipBackground
        {
            set { SetValue(ToolTipBackgroundProperty, value); }
            get { return (Brush) GetValue(ToolTipBackgroundProperty); }
        }

        /// <summary>
        /// WPF calls property-changed callbacks statically, so this forwards to the instance that
        /// owns the changed value.
        /// </summary>
        private static void OnToolTipBackgroundChanged(DependencyObject d,
                                                       DependencyPropertyChangedEventArgs e)
        {
            ((HomeView) d).OnToolTipBackgroundChanged(e);
        }

        private void OnToolTipBackgroundChanged(DependencyPropertyChangedEventArgs e)
        {
            // NewValue is null when the property is cleared, and that null is stored as is.
            _toolTipBrush = (Brush) e.NewValue;
            UpdateVisualWhenBrushChange();
        }

        private void UpdateVisualWhenBrushChange()
        {
        }


        #endregion
    }
}
