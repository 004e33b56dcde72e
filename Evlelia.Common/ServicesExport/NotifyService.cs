/*
 * INotifyService: the suite's WPF dialogs, built in code (no XAML): a modal message window with a
 * title, the text and one to three buttons; popups show the caller's window modally; the busy
 * state is an adorner over the window's content that dims it and shows the message.
 * Calls from a worker thread are passed to the application's dispatcher.
 * No instance fields of WPF types, so the class loads (for MEF/the locator) where WPF is absent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Evlelia.Common.Model;
using Evlelia.Common.ServicesExport.Interface;

namespace Evlelia.Common.ServicesExport
{
    /// <summary>
    /// MEF export for tools that import the interface; modules reach the same type through the
    /// locator after CommonServices.Register.
    /// </summary>
    [Export(typeof(INotifyService))]
    public class NotifyService : INotifyService
    {
        /// <summary>Busy adorner per window (keys and values are Window and BusyAdorner).</summary>
        private static readonly Dictionary<object, object> BusyAdorners = new Dictionary<object, object>();

        /// <summary>
        /// Info, error and success build the same one-button dialog and differ only in title. The
        /// true result of the single button is discarded.
        /// </summary>
        public void ShowInfo(string content, string title = "通知", Window owner = null)
        {
            ShowMessage(title, content, owner, new[] { "确定" }, new object[] { true }, 0);
        }

        public void ShowError(string content, string title = "错误", Window owner = null)
        {
            ShowMessage(title, content, owner, new[] { "确定" }, new object[] { true }, 0);
        }

        public void ShowSuccess(string content, Window owner = null, string title = "成功")
        {
            ShowMessage(title, content, owner, new[] { "确定" }, new object[] { true }, 0);
        }

        /// <summary>
        /// Cancel is the last button, so closing the window by its title bar or Esc yields false
        /// just as clicking cancel does.
        /// </summary>
        public bool ShowConfirm(string content, string title = "请确认", Window owner = null)
        {
            return (bool)ShowMessage(title, content, owner, new[] { "确定", "取消" }, new object[] { true, false }, 0);
        }

        /// <summary>The question closes by itself after timeout milliseconds, answered "not confirmed".</summary>
        public bool ShowConfirmWithCountDown(string content, string title, Window owner, int timeout)
        {
            // With a positive timeout the dialog counts down on its first button and closes by
            // itself, yielding the last result, false.
            return (bool)ShowMessage(title, content, owner, new[] { "确定", "取消" }, new object[] { true, false }, timeout);
        }

        public ResultViewResult ShowThreeState(string content, Window owner = null, string title = "", string yes = "", string no = "", string cancel = "")
        {
            // Blank yes/no texts fall back to the default labels.
            List<string> texts = new List<string> { string.IsNullOrEmpty(yes) ? "是" : yes, string.IsNullOrEmpty(no) ? "否" : no };
            List<object> results = new List<object> { ResultViewResult.Yes, ResultViewResult.No };
            // An empty cancel text (003 asks yes/no only) leaves the cancel button out.
            if (!string.IsNullOrEmpty(cancel))
            {
                texts.Add(cancel);
                results.Add(ResultViewResult.Cancle);
            }
            object result = ShowMessage(title, content, owner, texts.ToArray(), results.ToArray(), 0);
            // Closing without a click yields the last button's result: Cancle when a cancel text
            // was given, otherwise No.
            return result is ResultViewResult ? (ResultViewResult)result : ResultViewResult.Cancle;
        }

        public void ShowPopup(Window win)
        {
            ShowPopupExEx(win, null);
        }

        public bool ShowPopupEx(Window win)
        {
            return ShowPopupExEx(win, null);
        }

        public bool ShowPopupExEx(Window win, Window owner = null)
        {
            return (bool)OnUiThread(() =>
            {
                // An explicit owner wins; otherwise the active window is used. The parent != win
                // test keeps WPF from being asked to make the window its own owner.
                Window parent = owner ?? ActiveWindow(win);
                if (parent != null && parent != win)
                {
                    win.Owner = parent;
                    win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                // ShowDialog gives bool?, and null (closed without a DialogResult) counts as
                // false.
                return win.ShowDialog() == true;
            });
        }

        public void ShowBusy(Window win, bool isBusy, string message)
        {
            OnUiThread(() =>
            {
                // Overlay state per window has three cases: clear it, update the message of an
                // existing one, or add a new one.
                if (win == null)
                {
                    return null;
                }
                object existing;
                BusyAdorners.TryGetValue(win, out existing);
                BusyAdorner adorner = existing as BusyAdorner;
                if (!isBusy)
                {
                    if (adorner != null)
                    {
                        // The overlay is removed from the layer of the element it adorns, then
                        // forgotten, so a later busy call builds a fresh one.
                        AdornerLayer layer = AdornerLayer.GetAdornerLayer(adorner.AdornedElement);
                        if (layer != null)
                        {
                            layer.Remove(adorner);
                        }
                        BusyAdorners.Remove(win);
                    }
                    return null;
                }
                if (adorner != null)
                {
                    // A repeated busy call only replaces the text, so a window never gets two
                    // overlays.
                    adorner.Message = message;
                    return null;
                }
                UIElement root = win.Content as UIElement;
                AdornerLayer rootLayer = root == null ? null : AdornerLayer.GetAdornerLayer(root);
                // When the content is not a UIElement or has no adorner layer above it, nothing is
                // shown or recorded, and the next busy call tries again.
                if (rootLayer == null)
                {
                    return null;
                }
                adorner = new BusyAdorner(root) { Message = message };
                rootLayer.Add(adorner);
                // The dictionary is static and shared by all instances; it is only touched inside
                // OnUiThread, on the dispatcher thread.
                BusyAdorners[win] = adorner;
                return null;
            });
        }

        public void ChangeAdornerSize(Window win)
        {
            OnUiThread(() =>
            {
                object existing;
                // Acts only when the window currently has an overlay; invalidation makes OnRender
                // repaint at the content's new RenderSize.
                if (win != null && BusyAdorners.TryGetValue(win, out existing))
                {
                    ((BusyAdorner)existing).InvalidateMeasure();
                    ((BusyAdorner)existing).InvalidateVisual();
                }
                return null;
            });
        }

        /// <summary>Modal message window; returns the result of the clicked button, or the last result when closed otherwise.</summary>
        private static object ShowMessage(string title, string content, Window owner, string[] buttonTexts, object[] results, int timeout)
        {
            // The whole dialog is built and shown on the dispatcher thread, because WPF objects
            // belong to the thread that creates them.
            return OnUiThread(() =>
            {
                // The default answer is the last result, so a window closed any way other than a
                // button click returns it.
                object answer = results[results.Length - 1];
                Window dialog = new Window
                {
                    Title = title ?? string.Empty,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    MinWidth = 320,
                    MaxWidth = 600,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                // The dialog is excluded because it is not shown yet; without any visible parent
                // it is centered on the screen.
                Window parent = owner ?? ActiveWindow(dialog);
                if (parent != null)
                {
                    dialog.Owner = parent;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                StackPanel panel = new StackPanel { Margin = new Thickness(16) };
                panel.Children.Add(new TextBlock { Text = content ?? string.Empty, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 16) });
                StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
                Button first = null;
                for (int i = 0; i < buttonTexts.Length; i++)
                {
                    // Copied into a per-iteration local, because the for-loop variable i is shared
                    // by all iterations and each click lambda would otherwise see its final value.
                    object result = results[i];
                    // Enter presses the first button and Esc the last; a lone button is both.
                    Button button = new Button { Content = buttonTexts[i], MinWidth = 75, Margin = new Thickness(8, 0, 0, 0), IsDefault = i == 0, IsCancel = i == buttonTexts.Length - 1 };
                    button.Click += (s, e) => { answer = result; dialog.Close(); };
                    buttons.Children.Add(button);
                    // The first button is kept so the countdown can rewrite its label.
                    first = first ?? button;
                }
                panel.Children.Add(buttons);
                dialog.Content = panel;
                if (timeout > 0)
                {
                    // The deadline is tied to the clock, not to counted ticks, so late ticks do
                    // not stretch the timeout.
                    DateTime end = DateTime.Now.AddMilliseconds(timeout);
                    string firstText = buttonTexts[0];
                    DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
                    timer.Tick += (s, e) =>
                    {
                        TimeSpan left = end - DateTime.Now;
                        if (left <= TimeSpan.Zero)
                        {
                            timer.Stop();
                            answer = results[results.Length - 1];
                            dialog.Close();
                            return;
                        }
                        // Shows seconds left rounded up: with timeout 5000, at 4.8 s left the
                        // label reads "确定 (5)", and at 0.3 s it reads "确定 (1)".
                        first.Content = string.Format("{0} ({1})", firstText, (int)Math.Ceiling(left.TotalSeconds));
                    };
                    // Stops the timer when a button closes the dialog first, so no tick touches
                    // the closed window.
                    dialog.Closed += (s, e) => timer.Stop();
                    timer.Start();
                }
                dialog.ShowDialog();
                // ShowDialog blocks until the dialog closes, so answer already holds the click or
                // timeout result here.
                return answer;
            });
        }

        /// <summary>The application's active (else main) window, when it is shown and is not the given one.</summary>
        private static Window ActiveWindow(Window except)
        {
            // Without a WPF application there is no parent, and dialogs center on the screen.
            Application app = Application.Current;
            if (app == null)
            {
                return null;
            }
            // The first active, visible window other than the excluded one wins; the main window
            // is only a fallback.
            foreach (Window w in app.Windows)
            {
                if (w.IsActive && w != except && w.IsVisible)
                {
                    return w;
                }
            }
            Window main = app.MainWindow;
            return main != null && main != except && main.IsVisible ? main : null;
        }

        /// <summary>
        /// From a worker thread this blocks until the dispatcher has run the action and returns its
        /// result. On the UI thread, or with no application, the action runs directly.
        /// </summary>
        private static object OnUiThread(Func<object> action)
        {
            Application app = Application.Current;
            if (app != null && !app.Dispatcher.CheckAccess())
            {
                return app.Dispatcher.Invoke(action);
            }
            return action();
        }

        /// <summary>Dims the adorned element and shows the busy message in its middle.</summary>
        private class BusyAdorner : Adorner
        {
            private string _message;

            public BusyAdorner(UIElement adornedElement) : base(adornedElement)
            {
                // The filled overlay takes mouse hits, so clicks do not reach the dimmed content
                // beneath.
                IsHitTestVisible = true;
            }

            public string Message
            {
                get { return _message; }
                // Redraws immediately so a new message appears without waiting for a layout pass.
                set { _message = value; InvalidateVisual(); }
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                Rect area = new Rect(AdornedElement.RenderSize);
                // Covers the adorned element's full render size with dark gray at alpha 0x80,
                // about half opacity.
                drawingContext.DrawRectangle(new SolidColorBrush(Color.FromArgb(0x80, 0x40, 0x40, 0x40)), null, area);
                FormattedText text = new FormattedText(_message ?? string.Empty, System.Globalization.CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight, new Typeface("Microsoft YaHei"), 16, Brushes.White, 1.0);
                // Centers the text: on a 400×300 area with 100×20 text it is drawn at (150, 140).
                drawingContext.DrawText(text, new Point((area.Width - text.Width) / 2, (area.Height - text.Height) / 2));
            }
        }
    }
}
