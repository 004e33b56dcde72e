/*
 * Backs the cloud-sync page: Check asks the cloud-sync service (App.config endpoint) which installed modules
 * it holds in a newer version and lists them; Update downloads those, writes the update list and starts
 * Evlelia.Update.exe, which closes the shell, applies the update and starts it again. The work is done by
 * CloudSyncUpdate on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Xml;
using Evlelia.CloudSyncWebService;
using Evlelia.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;

namespace Evlelia.ViewModel
{
    /// <summary>
    /// Both commands share one guard, IsBusy, and one result: the node list from the last
    /// successful check, which Update passes on unchanged. Each command runs its service work
    /// inside WithClient on a thread-pool task. After the await, it updates the collection and
    /// Message back on the calling context.
    /// </summary>
    public class CloudSyncViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CloudSyncViewModel));
        /// <summary>
        /// Only a Check that succeeds replaces this list; a failed check leaves the earlier list in
        /// place for Update.
        /// </summary>
        private List<XmlNode> _newerModules = new List<XmlNode>();

        public ObservableCollection<string> NewerModules { get; } = new ObservableCollection<string>();

        private string _message = string.Empty;
        public string Message
        {
            get { return _message; }
            set { Set(() => Message, ref _message, value); }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { Set(() => IsBusy, ref _isBusy, value); }
        }

        private RelayCommand _checkCommand;
        public RelayCommand CheckCommand
        {
            get { return _checkCommand ?? (_checkCommand = new RelayCommand(Check)); }
        }

        private RelayCommand _updateCommand;
        public RelayCommand UpdateCommand
        {
            get { return _updateCommand ?? (_updateCommand = new RelayCommand(Update)); }
        }

        private async void Check()
        {
            // The command is not disabled while busy, so this guard stops a second click from
            // starting an overlapping check.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            Message = "正在检查更新...";
            try
            {
                // LoadCloudSyncs must run first, because GetLocalModules iterates CloudSyncs,
                // which only that composition fills.
                _newerModules = await Task.Run(() => WithClient(sync =>
                {
                    sync.LoadCloudSyncs();
                    return sync.GetNewerModules(sync.GetLocalModules());
                }));
                NewerModules.Clear();
                foreach (XmlNode module in _newerModules)
                {
                    // A missing ver attribute yields null, which concatenates as empty, so the row
                    // shows just the id.
                    NewerModules.Add(module.Attributes["id"].Value + "  " + module.Attributes["ver"]?.Value);
                }
                Message = _newerModules.Count == 0 ? "已是最新版本" : "发现 " + _newerModules.Count + " 个模块有新版本";
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                Message = "检查更新失败：" + ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void Update()
        {
            // There is nothing to do until a check has found newer modules.
            if (IsBusy || _newerModules.Count == 0)
            {
                return;
            }
            IsBusy = true;
            Message = "正在下载更新...";
            try
            {
                await Task.Run(() => WithClient(sync =>
                {
                    // PrepareUpdate finishes every download and writes Update.xml before the
                    // updater is started on that file.
                    sync.StartUpdater(sync.PrepareUpdate(_newerModules));
                    return true;
                }));
                // Process.Start returns once the updater is launched, so this line is reached
                // without waiting for the update itself.
                Message = "正在启动升级程序...";
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                Message = "更新失败：" + ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Gives each job a fresh service client and a CloudSyncUpdate rooted at the program
        /// folder; the job's result or exception passes straight through.
        /// </summary>
        private static T WithClient<T>(Func<CloudSyncUpdate, T> job)
        {
            var client = new CloudSyncWebServiceSoapClient();
            try
            {
                return job(new CloudSyncUpdate(client, AppDomain.CurrentDomain.BaseDirectory));
            }
            finally
            {
                // Abort runs on success and failure alike, dropping the channel without a graceful
                // close.
                client.Abort();
            }
        }
    }
}
