/*
 * Shows a titled message in a dialog and closes it either by command or automatically after a
 * delay. InitParam stores the window, sets the bound title and content, logs the content and
 * starts a 30-second timer. The timer's first tick closes a still-visible window by setting
 * DialogResult to true and then stops itself, so it fires at most once per start. CloseCommand
 * does the same close for an active window and stops the timer, so a later tick cannot act on the
 * window again.
 */
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ViewModel;
using log4net;

namespace Evlelia.Maintenance.ViewModel
{
    public class DetailsViewModel : ResultViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DetailsViewModel));
        private RelayCommand _closeCommand;
        /// <summary>
        /// One-shot auto-close delay: InitParam starts it, and either its own first tick or
        /// CloseCommand stops it.
        /// </summary>
        private readonly DispatcherTimer _tmr = new DispatcherTimer(){Interval = System.TimeSpan.FromSeconds(30)};
        public Window Win { get; private set; }

        public DetailsViewModel()
        {
            _tmr.Tick += (sender, args) =>
            {
                if (Win != null && Win.IsVisible)
                {
                    Win.DialogResult = true;
                }
                _tmr.Stop();
            };
        }

        public override void InitParam(Window win, string title = "标题", string content = "内容")
        {
            Win = win;
            Title = title;
            Content = content;
            Lgr.DebugFormat("show info: {0}", content);
            _tmr.Start();
        }

        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            internal set { Set(() => Title, ref _title, value); }
        }

        private string _content = string.Empty;
        public string Content
        {
            get { return _content; }
            internal set { Set(() => Content, ref _content, value); }
        }

        /// <summary>
        /// 获取关闭插件窗口的命令。
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                // The close needs the window to be active, which means focused, while the timer
                // checks only visibility; the timer is stopped in both cases.
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    if (Win != null && Win.IsActive)
                    {
                        Win.DialogResult = true;
                    }
                    if (_tmr.IsEnabled)
                    {
                        _tmr.Stop();
                    }
                }));
            }
        }
    }
}
