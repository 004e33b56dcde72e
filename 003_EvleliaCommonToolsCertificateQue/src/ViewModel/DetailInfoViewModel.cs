/*
 * Backs the certificate detail view. InitParam must be called after construction to set the
 * trainee name, the certificate and the notification service, and to relabel the scores of
 * finished lessons that have no exam. Two lazily built commands then open a lesson link or a fixed
 * plugin download page in Internet Explorer. Failures are reported through the notification
 * service and the log.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using Evlelia.CommonTools.CertificateQuery.Model;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using System.ComponentModel.Composition;

namespace Evlelia.CommonTools.CertificateQuery.ViewModel
{
  public class DetailInfoViewModel : ViewModelBase
  {
    private LoginCfg lgCfg;
    private static readonly ILog Lgr = LogManager.GetLogger(typeof (DetailInfoViewModel));
    private CertificateInfo _certInfo;
    private string _trainee = string.Empty;
    private RelayCommand<LessonInfo> _learnCommand;
    private RelayCommand _downloadPlugin;
    private static DataTable dt = null;

    /// <summary>
    /// MEF may fill this property, but InitParam overwrites it with the instance it is given.
    /// </summary>
    [Import(typeof (INotifyService))]
    public INotifyService _notifyService { get; set; }

    /// <summary>Initializes a new instance of the DetailInfoViewModel class.</summary>
    public DetailInfoViewModel()
    {
    }

    /// <summary>
    /// ctInfo and its LessonList must be non-null, since the loop reads them without a check.
    /// </summary>
    public void InitParam(Window win, CertificateInfo ctInfo, INotifyService notifyService, LoginCfg cfg)
    {
      lgCfg = cfg;
      if (lgCfg != null)
      {
        // A null, empty or whitespace-only user name, or a null cfg, shows as --.
        Trainee = string.IsNullOrWhiteSpace(lgCfg.UserName) ? "--" : lgCfg.UserName;
      }
      else
      {
        Trainee = "--";
      }
      CertInfo = ctInfo;
      foreach (LessonInfo lesson in CertInfo.LessonList)
      {
        // Only a lesson with the placeholder score -- and a completed status gets the no-exam
        // label. All other lessons keep their score.
        if ((lesson.LessonScore == "--") && (lesson.Status == "完成"))
        {
          lesson.LessonScore = "无考试";
        }
      }
      // Assigned last, so the commands can only report messages after InitParam has run.
      _notifyService = notifyService;
    }

    #region Field

    public CertificateInfo CertInfo
    {
      get { return _certInfo; }
      // MVVM Light's Set raises PropertyChanged only when the new value differs from the stored
      // one.
      set { Set(() => CertInfo, ref _certInfo, value); }
    }

    public string Trainee
    {
      get { return _trainee; }
      set { Set("Trainee", ref _trainee, value); }
    }

    #endregion Field

    #region ICommand

    /// <summary>Gets the LearnCommand.</summary>
    public RelayCommand<LessonInfo> LearnCommand
    {
      get
      {
        // The command is built on first access and then reused.
        return _learnCommand
               ?? (_learnCommand = new RelayCommand<LessonInfo>(
                 p =>
                 {
                   try
                   {
                     // An empty link means an offline lesson. A notice is shown and no browser
                     // starts. A null p throws here and is caught, logged and reported as an
                     // error.
                     if (string.IsNullOrEmpty(p.LessonLink))
                     {
                       // Invoke is synchronous, so the notice is shown on the UI thread before the
                       // method returns.
                       Application.Current.Dispatcher.Invoke(new Action(() =>
                       {
                         this._notifyService.ShowInfo("线下课程，请留意部门培训通知或联系各产品线技术支援代表！", "通知");
                       }));
                       return;
                     }
                     // The link is passed as the command-line argument. A failure to start the
                     // process goes to the catch block.
                     Process.Start("IExplore.exe", p.LessonLink);
                   }
                   catch (Exception ex)
                   {
                     Lgr.Error(ex);
                     this._notifyService.ShowError("打开学习窗口失败，请检查是否已安装相关插件！", "错误");
                   }
                 }));
      }
    }

    /// <summary>Gets the DownloadPlugin.</summary>
    public RelayCommand DownloadPlugin
    {
      get
      {
        return _downloadPlugin
               ?? (_downloadPlugin = new RelayCommand(
                 () =>
                 {
                   try
                   {
                     // Opens a fixed download page. A failure is logged and reported as an error.
                     Process.Start("IExplore.exe", "https://www.microsoft.com/zh-cn/download/details.aspx?id=40784");
                   }
                   catch (Exception ex)
                   {
                     Lgr.Error(ex);
                     this._notifyService.ShowError("浏览器打开链接失败，请确认浏览器工作正常！", "错误");
                   }
                 }));
      }
    }

    #endregion
  }
}
