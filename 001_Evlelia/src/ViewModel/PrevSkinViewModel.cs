/*
 * Drives a skin preview dialog. InitParam stores the dialog window, sets exactly one of six
 * boolean flags to mark the skin shown, and starts a three-second DispatcherTimer. Whichever comes
 * first, the timer tick or CloseCommand, sets DialogResult to true while the window is active,
 * which closes a window opened with ShowDialog. InitParam must run before either path can close
 * anything, since Win is only assigned there.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model;
using Evlelia.Common.Model.Message;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Evlelia.ViewModel
{
    public class PrevSkinViewModel : ViewModelBase
    {
        static readonly ILog Lgr = LogManager.GetLogger(typeof(PrevSkinViewModel));
        /// <summary>
        /// A DispatcherTimer ticks on the thread that created it, so the handler can touch the
        /// window directly; the three seconds count from Start in InitParam, not from construction.
        /// </summary>
        DispatcherTimer _tmr = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(3) };
        public PrevSkinViewModel(INotifyService notifyService)
        {
            _tmr.Tick += (sender, args) =>
            {
                // A window that is not active at the tick stays open, yet the timer is stopped
                // below either way, so the automatic close is tried only once.
                if (Win != null && Win.IsActive)
                {
                    // WPF only accepts DialogResult on a window shown with ShowDialog and throws
                    // otherwise.
                    Win.DialogResult = true;
                }
                _tmr.Stop();
            };
        }

        public void InitParam(Window win, SkinType skinType)
        {
            Win = win;
            // For SkinType.Watch only IsWatch becomes true and the other five become false; a
            // value outside these six leaves all flags false. Set raises PropertyChanged only for
            // flags whose value actually changes.
            IsMetal = skinType == SkinType.Metal;
            IsStarrySky = skinType == SkinType.StarrySky;
            IsLanXiang = skinType == SkinType.LanXiang;
            IsDigital = skinType == SkinType.Digital;
            IsWatch = skinType == SkinType.Watch;
            IsPurple = skinType == SkinType.Purple;

            _tmr.Start();
        }

        public Window Win { get; private set; }
        bool _isMetal;
        public bool IsMetal
        {
            get { return _isMetal; }
            // The internal setter lets views bind to the flag while only code in this assembly can
            // change it.
            internal set { Set(() => IsMetal, ref _isMetal, value); }
        }

        bool _isStarrySky;
        public bool IsStarrySky
        {
            get { return _isStarrySky; }
            internal set { Set(() => IsStarrySky, ref _isStarrySky, value); }
        }

        bool _isLanXiang;
        public bool IsLanXiang
        {
            get { return _isLanXiang; }
            internal set { Set(() => IsLanXiang, ref _isLanXiang, value); }
        }

        bool _isWatch;
        public bool IsWatch
        {
            get { return _isWatch; }
            internal set { Set(() => IsWatch, ref _isWatch, value); }
        }

        bool _isDigital;
        public bool IsDigital
        {
            get { return _isDigital; }
            internal set { Set(() => IsDigital, ref _isDigital, value); }
        }

        bool _isPurple;
        public bool IsPurple
        {
            get { return _isPurple; }
            internal set { Set(() => IsPurple, ref _isPurple, value); }
        }


        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand
                    ?? (_closeCommand = new RelayCommand(
                                          () =>
                                          {
                                              if (Win != null && Win.IsActive)
                                              {
                                                  Win.DialogResult = true;
                                              }

                                              // The timer is stopped and kept: the shell's one
                                              // instance starts it again for the next preview.
                                              if (_tmr.IsEnabled)
                                              {
                                                  _tmr.Stop();
                                              }
                                          }));
            }
        }
    }
}
