/*
 * Drives one update run. Start reads the update list, adds one progress item per module to the
 * bound collection and moves the work to a background task. That task stops the main program and
 * sends each module through the service's steps in list order. An EvleliaUpdateException inside a
 * module triggers recovery for that module only and becomes its result code. After all modules,
 * the results go back into the list file, the main program is restarted and the application shuts
 * down. An EvleliaUpdateException outside a module leaves the window open showing its message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Evlelia.Update.Model;
using Evlelia.Update.Service.Interface;
using GalaSoft.MvvmLight;
using log4net;

namespace Evlelia.Update.ViewModel
{
    /// <summary>
    /// 按升级列表文件逐个模块升级，然后重新启动主程序 Evlelia.exe。升级列表文件：
    /// &lt;Program dbScripts="Conf\UpdateSql.xml"&gt;&lt;Modules&gt;&lt;Module id="模块ID"&gt;
    ///   &lt;NewFilePath&gt;下载的zip全路径&lt;/NewFilePath&gt;
    ///   &lt;File&gt;&lt;Path&gt;要替换的旧文件或文件夹（相对程序目录）&lt;/Path&gt;...&lt;/File&gt;
    ///   &lt;UserData&gt;&lt;Path&gt;升级后保留的用户文件（xml合并，其他复制）&lt;/Path&gt;...&lt;/UserData&gt;
    /// &lt;/Module&gt;&lt;/Modules&gt;&lt;/Program&gt;
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private const string MainProgramName = "Evlelia";
        /// <summary>
        /// Result code stored for a module that finished every step; a failed module stores its
        /// exception's ErrorCode instead.
        /// </summary>
        private const int Successful = 130016000;
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainViewModel));
        private readonly IAutoUpdateService autoUpdateService;
        /// <summary>
        /// Program folder; Backup and Temp folders are created beneath it and it is passed to every
        /// service step as the root.
        /// </summary>
        private readonly string rootPath = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string updateFile;
        private string message;

        public MainViewModel(IAutoUpdateService autoUpdateService, string updateFile)
        {
            this.autoUpdateService = autoUpdateService;
            // Null means the default Update.xml beside the program.
            this.updateFile = updateFile ?? Path.Combine(rootPath, "Update.xml");
        }

        public ObservableCollection<DisplayItem> Items { get; } = new ObservableCollection<DisplayItem>();

        public string Message
        {
            get { return message; }
            set { Set(ref message, value); }
        }

        public void Start()
        {
            var doc = new XmlDocument();
            doc.Load(updateFile);
            // Turned into a list so each module can be paired by index with its display item in
            // Update.
            var modules = doc.SelectNodes("Program/Modules/Module").Cast<XmlNode>().ToList();
            // Without a dbScripts attribute on the root element, Conf\UpdateSql.xml is used; the
            // same path goes to UserDataLoad for every module.
            string dbScripts = doc.DocumentElement.Attributes["dbScripts"]?.Value ?? @"Conf\UpdateSql.xml";
            // Each row starts out showing its module id; a Module without an id attribute throws
            // here, before any work starts.
            var displayItems = modules.Select(m => new DisplayItem { JobContent = m.Attributes["id"].Value }).ToList();
            // Items are added on the calling thread, before the task starts; the background code
            // never adds to the collection.
            displayItems.ForEach(Items.Add);
            // The task is not awaited, so an exception other than EvleliaUpdateException ends it
            // unobserved and the window stays open.
            Task.Run(() => Update(modules, displayItems, dbScripts));
        }

        private void Update(List<XmlNode> modules, List<DisplayItem> displayItems, string dbScripts)
        {
            var results = new List<UpdateResult>();
            try
            {
                // Stopped once, before any module's files are touched.
                autoUpdateService.KillMainProgram(MainProgramName);
                for (int i = 0; i < modules.Count; i++)
                {
                    // A failed module does not stop the ones after it; each still adds its own
                    // result, so results keep list order.
                    results.Add(UpdateModule(modules[i], displayItems[i], dbScripts));
                }
                // Written once, after all modules, with one result per module, successful or not.
                autoUpdateService.ChangeUpdateXmlFile(updateFile, results);
                autoUpdateService.StartMainProgram(rootPath, MainProgramName);
                // Shutdown must run on the UI thread, hence the dispatcher; it is reached only
                // when nothing above threw.
                Application.Current.Dispatcher.Invoke(new Action(() => Application.Current.Shutdown()));
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                // Message is bound to the view, so it is set on the UI thread; on this path the
                // main program is not restarted.
                Application.Current.Dispatcher.Invoke(new Action(() => Message = ex.Message));
            }
        }

        private UpdateResult UpdateModule(XmlNode module, DisplayItem displayItem, string dbScripts)
        {
            string moduleID = module.Attributes["id"].Value;
            // Per-module folders; module id M1 gives root\Backup\M1 and root\Temp\M1.
            string backupPath = Path.Combine(rootPath, "Backup", moduleID);
            string tempUnZipPath = Path.Combine(rootPath, "Temp", moduleID);
            XmlNodeList fileNodeList = module.SelectNodes("File/Path");
            // Only the path texts are kept; a module with no UserData element gives an empty
            // array.
            string[] userDataFiles = module.SelectNodes("UserData/Path").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
            // Set only by FileDecompress through ref; FileRecovery receives it as is, null if
            // decompression never set it.
            string[] newFilePath = null;
            try
            {
                // Backup comes first so the old files are copied before cleanup deletes them;
                // recovery and UserDataLoad both read from backupPath.
                autoUpdateService.FileBackUp(rootPath, backupPath, fileNodeList, displayItem);
                // A module without a NewFilePath element throws a NullReferenceException here,
                // which this catch does not handle; the finally block still runs.
                autoUpdateService.FileDecompress(moduleID, tempUnZipPath, ref newFilePath, module.SelectSingleNode("NewFilePath").InnerText, displayItem);
                autoUpdateService.FileCleanUp(rootPath, fileNodeList, displayItem);
                autoUpdateService.FileUpdate(rootPath, tempUnZipPath, displayItem);
                // Runs last, after the new files are in place, reading user files from the backup
                // made in the first step.
                autoUpdateService.UserDataLoad(rootPath, backupPath, userDataFiles, dbScripts);
                return new UpdateResult { ModuleID = moduleID, IsSuccessful = Successful };
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(moduleID, ex);
                try
                {
                    // A failure during recovery is only logged, so the reported message and result
                    // stay those of the step that failed.
                    autoUpdateService.FileRecovery(rootPath, backupPath, newFilePath, fileNodeList, displayItem, ex.ErrorCode);
                }
                catch (EvleliaUpdateException recoveryEx)
                {
                    Lgr.Error(moduleID, recoveryEx);
                }
                // Replaces the row's text, for example with "M1: " followed by the message, on the
                // UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() => displayItem.JobContent = moduleID + ": " + ex.Message));
                return new UpdateResult { ModuleID = moduleID, IsSuccessful = ex.ErrorCode };
            }
            finally
            {
                // Runs on success and failure alike, so the temp folder does not carry over to a
                // later run; the second argument is true.
                autoUpdateService.FileOrDirectDelete(tempUnZipPath, true);
            }
        }
    }
}
