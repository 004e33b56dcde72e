/*
 * Backs a dialog that shows one file's source lines and converted lines side by side. InitParam
 * stores the incoming collections in TempSourceLines and TempTargetLines and replaces SourceLines
 * and TargetLines with empty collections. ActivatedCommand runs once the view has loaded. It
 * copies the temporary items into the displayed collections on a worker thread while a busy
 * indicator is shown. SaveCommand hands the displayed TargetLines to SaveTargetContentEvent
 * subscribers, and CloseCommand ends the dialog. InitParam must run before activation, because
 * loading and closing use the window and collections it sets.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.CommonTools.ConfigTranslationTool.Model;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using Evlelia.Common.Utils;
using log4net;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.ServicesExport.Interface;


namespace Evlelia.CommonTools.ConfigTranslationTool.ViewModel
{
    public class DetailEditViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DetailEditViewModel));

        /// <summary>
        /// Set by InitParam and used as the owner of the busy indicator and as the dialog to close;
        /// CloseCommand nulls it so a second close does nothing.
        /// </summary>
        public Window Win { get; private set; }

        public delegate void SaveTargetContentEventHandler(ObservableCollection<LineData> targetLines);
        /// <summary>
        /// Raised by SaveCommand with the collection bound to the view, not with TempTargetLines.
        /// </summary>
        public event SaveTargetContentEventHandler SaveTargetContentEvent;
  
        /// <summary>
        /// 视图加载之后对构造函数参数进行赋值，否则进入界面是白屏
        /// </summary>
        private bool fistActivated = true;

        private ObservableCollection<LineData> _sourceLines;
        private ObservableCollection<LineData> _targetLines;
        private string _sourceFile = string.Empty;
        public string SourceFile
        {
            get { return _sourceFile; }
            set { Set("SourceFile", ref _sourceFile, value); }
        }
        private string _targetFile = string.Empty;
        public string TargetFile
        {
            get { return _targetFile; }
            set { Set("TargetFile", ref _targetFile, value); }
        }

        /// <summary>
        /// Static, so every instance shares one service, created directly rather than imported.
        /// </summary>
        private static INotifyService _notifyService = new NotifyService();
        public DetailEditViewModel()
        {
           
        }
        public void InitParam(ObservableCollection<LineData> sourceLines, ObservableCollection<LineData> targetLines, string sourceFile, string targetFile, Window win)
        {
            this.Win = win;
            this.TempSourceLines = sourceLines;
            this.TempTargetLines = targetLines;
            this.SourceFile = sourceFile;
            this.TargetFile = targetFile;
            // Fresh empty collections ensure lines from an earlier InitParam call are not shown
            // again before the load adds the new ones.
            this.SourceLines = new ObservableCollection<LineData>();
            this.TargetLines = new ObservableCollection<LineData>();
            // Re-arms the one-time load so a reused view model reloads on its next activation.
            fistActivated = true;
        }

        private ObservableCollection<LineData> _tempSourceLines = new ObservableCollection<LineData>();
        public ObservableCollection<LineData> TempSourceLines
        {
            get { return _tempSourceLines; }
            set { Set("TempSourceLines", ref _tempSourceLines, value); }
        }
        private ObservableCollection<LineData> _tempTargetLines = new ObservableCollection<LineData>();
        public ObservableCollection<LineData> TempTargetLines
        {
            get { return _tempTargetLines; }
            set { Set("TempTargetLines", ref _tempTargetLines, value); }
        }

        public ObservableCollection<LineData> SourceLines
        {
            get { return _sourceLines; }
            set { Set("SourceLines", ref _sourceLines, value); }
        }
        public ObservableCollection<LineData> TargetLines
        {
            get { return _targetLines; }
            set { Set("TargetLines", ref _targetLines, value); }
        }

        /// <summary>
        /// 视图加载完成命令转义
        /// </summary>
        private RelayCommand _activatedCommand;
        public RelayCommand ActivatedCommand
        {
            get
            {
                return _activatedCommand ?? (_activatedCommand = new RelayCommand(() =>
                {
                    // The flag limits loading to once per InitParam; later activation events find
                    // it false and do nothing.
                    if (fistActivated)
                    {
                        fistActivated = false;
                        _notifyService.ShowBusy(Win, true, "数据加载中...");
                        // The worker keeps the dialog responsive. Each Add is marshalled to the UI
                        // thread because the bound collections must change there.
                        // Dispatcher.Invoke waits for each Add, so all source lines arrive in
                        // order before any target line.
                        Thread loadThread = new Thread(() =>
                        {
                            foreach (LineData ld in TempSourceLines)
                            {
                                // Under C# 4 rules the foreach variable is shared across
                                // iterations, so each closure gets its own local copy.
                                LineData sourceLine = ld;
                                Application.Current.Dispatcher.Invoke(
                               new Action(() =>
                               {
                                   SourceLines.Add(sourceLine);
                               }));
                            }
                            foreach (LineData ld in TempTargetLines)
                            {
                                LineData targetLine = ld;
                                Application.Current.Dispatcher.Invoke(
                               new Action(() =>
                               {
                                   TargetLines.Add(targetLine);
                               }));
                            }
                            // Hidden from the worker thread only after both loops finish, so the
                            // indicator covers the whole load.
                            _notifyService.ShowBusy(Win, false, "请稍等...");
                        });
                        loadThread.Start();
                    }
                }));
            }
        }

        private RelayCommand _saveCommand;
        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand(() =>
                {
                    SaveTargetContentEvent(TargetLines);
                }));
            }
        }

        /// <summary>
        /// 视图关闭按钮命令转义
        /// </summary>
        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    // The null check makes close a one-time action even if the command fires
                    // twice.
                    if (Win != null)
                    {
                        CloseWindow(false);
                        Win = null;
                    }
                }));
            }
        }


        private void CloseWindow(bool value)
        {
            // In WPF, setting DialogResult closes a window shown with ShowDialog, and ShowDialog
            // then returns this value; this is only allowed for windows shown that way.
            Win.DialogResult = value;
        }
      
    }
}
