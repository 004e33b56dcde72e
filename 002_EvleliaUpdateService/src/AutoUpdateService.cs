/*
 * Carries out the file steps of a module update and its rollback: backing up the listed install
 * entries, unzipping the package and reading its manifest of new paths, deleting old entries,
 * copying the unpacked tree over the install folder, then restoring user data and upgrading SQLite
 * databases. Every step reports through a shared DisplayItem on the WPF dispatcher and wraps
 * failures in EvleliaUpdateException with a numeric code. The progress values each step sets fit
 * one order: backup 5 to 30, decompress 25 to 50, cleanup plus 20, update 75 to 100. FileRecovery
 * chooses its rollback by the code that stopped the run. The code also kills and restarts the main
 * program and edits the update list.
 */
using Evlelia.Update.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;
using GalaSoft.MvvmLight.Ioc;
using Evlelia.Update.Model.LocalResource;
using Evlelia.Update.Service.Interface;
using Evlelia.Update.Util;
using log4net;

namespace Evlelia.Update.Service
{
    /// <summary>
    /// Holds no instance state; every method works only on its arguments, the file system and the
    /// DisplayItem it is given, so callers must pass the same paths and node lists to matching
    /// steps (backup and recovery, decompress and recovery).
    /// </summary>
    public class AutoUpdateService : IAutoUpdateService
    {
        /// <summary>
        /// Full value of the progress bar, used by FileRecovery for both the per-entry share and
        /// the final value.
        /// </summary>
        private const double BARSIZE = 100;
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(AutoUpdateService));
        /// <summary>
        /// Copies each listed entry, file or folder, from rootPath to the same relative place under
        /// backupPath. Progress starts at 5 and each entry adds 25 divided by the entry count,
        /// ending at 30; with 4 entries each adds 6.25. Any non-update exception becomes code
        /// 130016004.
        /// </summary>
        public void FileBackUp(string rootPath, string backupPath, XmlNodeList fileNodeList, DisplayItem displayItem)
        {
            try
            {
                Dispatcher dis= System.Windows.Application.Current.Dispatcher;
                // The dispatcher is captured once, and every DisplayItem change is sent through
                // Invoke so the bound UI properties are changed on the UI thread, not on the
                // worker that runs the update.
                dis.Invoke(new Action(() => { displayItem.JobProgress = 5; }));
                foreach (XmlNode filenode in fileNodeList)
                {
                    string fileName = filenode.InnerText;
                    if (fileName != string.Empty)
                    {
                        // 备份文件名称显示出来
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobContent = LocalResourceManager.instance.Get("platcloudsync_update_backuping") + Path.Combine(rootPath, fileName);}));
                        // Throws IOException for an entry that resolves outside rootPath, so the
                        // copy below never runs for it and the outer handler wraps the failure as
                        // 130016004.
                        string sourcePath = CombineWithinRoot(rootPath, fileName);
                        if (File.Exists(Path.Combine(rootPath, fileName)))
                        {
                            // FileCopy is called with ignoreUsing set to true, so a file that
                            // cannot be copied is skipped without an error and leaves no backup.
                            FileCopy(fileName, rootPath, backupPath, true);
                        }
                        else
                        {
                            if (Directory.Exists(Path.Combine(rootPath, fileName)))
                            {
                                // Folders are copied whole, subfolders included, with locked files
                                // skipped.
                                DirectoryCopy(Path.Combine(rootPath, fileName), Path.Combine(backupPath, fileName), true, true);
                            } else
                            {
                                // An entry that exists neither as a file nor as a folder is only
                                // logged; the backup carries on with the next entry.
                                Lgr.Error($"{Path.Combine(rootPath, fileName)}  {LocalResourceManager.instance.Get(130016010)}");
                            }
                        }
                    }
                    else
                    {
                        Lgr.Error(LocalResourceManager.instance.Get(130016020));
                        // An empty entry stops the backup with code 130016020; FileRecovery
                        // restores nothing when it is given this code.
                        throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016020), 130016020);
                    }
                    //获取总共文件的25%，第一步为备份先更新文件
                    
                    dis.Invoke(new Action(() => { displayItem.JobProgress += 25.0 / fileNodeList.Count; }));
                }
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016004), ex, 130016004);
            }
        }

        /// <summary>
        /// Unpacks zipFilePath into tempUnZipPath and reads the manifest named after the module ID
        /// from it, returning through newFilePath one string per File/Path node in document order.
        /// Progress is set to 25 and, once the manifest is read, raised by 25 to 50.
        /// </summary>
        public void FileDecompress(string moduleID,string tempUnZipPath, ref string[] newFilePath, string zipFilePath, DisplayItem displayItem)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        displayItem.JobContent = LocalResourceManager.instance.Get("platcloudsync_update_decompressing") + zipFilePath;
                        displayItem.JobProgress = 25;
                    }
                ));
                // A false result from UnZip is turned into code 130016012, the same code used for
                // unexpected errors in this method.
                if (FilesCompress.UnZip(zipFilePath, tempUnZipPath))
                {
                    try
                    {
                        XmlDocument xmlDocUnZipPath = new XmlDocument();
                        xmlDocUnZipPath.Load(Path.Combine(tempUnZipPath,moduleID+".xml"));
                        XmlNodeList newPathNodeList = xmlDocUnZipPath.SelectNodes("File/Path");
                        // The array is assigned before the loop, so if an empty entry stops the
                        // loop the caller still holds an array filled only up to that entry, with
                        // the rest null.
                        newFilePath = new string[newPathNodeList.Count];
                        int i = 0;
                        foreach (XmlNode newFileNode in newPathNodeList)
                        {
                            if (newFileNode.InnerText != string.Empty)
                            {
                                newFilePath[i] = newFileNode.InnerText;
                            }
                            else
                            {
                                Lgr.Error(LocalResourceManager.instance.Get(130016021));
                                // This exception is caught by the inner handler below and rethrown
                                // as code 130016013, so callers see 130016013 rather than
                                // 130016021 for an empty path.
                                throw new
                                    EvleliaUpdateException(
                                        LocalResourceManager.instance.Get(130016021),
                                        130016021);
                            }
                            i = i + 1;
                        }
                        // The manifest is removed from the unpacked folder, so a later FileUpdate
                        // given this tempUnZipPath does not copy it into the install folder.
                        FileOrDirectDelete(Path.Combine(tempUnZipPath,moduleID+".xml"), false);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016013), ex, 130016013); ;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobProgress += 25;}));
                }
                else
                {
                    Lgr.Error(LocalResourceManager.instance.Get(130016012));
                    throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016012), 130016012);
                }
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016012), ex, 130016012);
            }
        }

        /// <summary>
        /// Deletes each listed entry, file or folder, after checking that it resolves inside
        /// rootPath. Deletes run with ignoreUsing set to false, so a locked file stops the run with
        /// code 130016017. Each entry adds 20 divided by the count, 20 in all. Other failures
        /// become code 130016011 with the original message appended.
        /// </summary>
        public void FileCleanUp(string rootPath, XmlNodeList fileNodeList, DisplayItem displayItem)
        {
            try
            {
                foreach (XmlNode filenode in fileNodeList)
                {
                    string fileName = filenode.InnerText;
                    if (fileName != string.Empty)
                    {
                        // fileName is replaced by the checked absolute path, so both the message
                        // and the delete use the resolved location rather than the manifest text.
                        fileName = CombineWithinRoot(rootPath, fileName);
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobContent = LocalResourceManager.instance.Get("platcloudsync_update_deleting") + fileName;}));
                        FileOrDirectDelete(fileName, false);
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobProgress += 20.0/fileNodeList.Count;}));
                    }
                    else
                    {
                        Lgr.Error(LocalResourceManager.instance.Get(130016020));
                        throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016020), 130016020);
                    }
                }
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016011) + ex.Message, ex, 130016011);
            }
        }

        /// <summary>
        /// Copies the whole unpacked tree over rootPath with subfolders and with ignoreUsing set to
        /// true, so locked target files keep their old content with no error. Progress goes from 75
        /// to 100; any failure becomes code 130016005.
        /// </summary>
        public void FileUpdate(string rootPath, string tempUnZipPath, DisplayItem displayItem)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    displayItem.JobContent = LocalResourceManager.instance.Get("platcloudsync_update_updating");
                    displayItem.JobProgress = 75;
                }));
                DirectoryCopy(tempUnZipPath, rootPath, true, true);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {displayItem.JobProgress += 25;}));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016005), ex, 130016005);
            }
        }

        /// <summary>
        /// Restores user data from the backup over the freshly updated install, then upgrades
        /// databases. For each name: a backed-up XML file that also exists in the new install is
        /// merged so new settings survive; any other backed-up file overwrites the new one; a
        /// backed-up folder is copied over. The two phases report different codes, 130016032 for
        /// the first and 130016034 for the second, except that upgrade errors keep their own code.
        /// </summary>
        public void UserDataLoad(string rootPath, string backupPath, string[] userDataFiles,string dbScriptsPath)
        {
            try
            {
                foreach (string userFile in userDataFiles)
                {
                    if (File.Exists(Path.Combine(backupPath, userFile)))
                    {
                        // The suffix check is case-sensitive, so a name ending in ".XML" is copied
                        // over instead of merged.
                        if (userFile.EndsWith(".xml") && File.Exists(Path.Combine(rootPath, userFile)))
                        {
                            LoadConfigInfo(Path.Combine(backupPath, userFile), Path.Combine(rootPath, userFile));
                        }
                        else
                        {
                            FileCopy(userFile, backupPath, rootPath, true);
                        }
                    }
                    if (Directory.Exists(Path.Combine(backupPath, userFile)))
                    {
                        DirectoryCopy(Path.Combine(backupPath, userFile), Path.Combine(rootPath, userFile), true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // This single handler also catches EvleliaUpdateException from the merge, so every
                // first-phase failure is reported as 130016032.
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016032), ex, 130016032);
            }
            try
            {
                DirectoryInfo copyDirectoryInfo = new DirectoryInfo(backupPath);
                // GetFiles lists only the top level of backupPath, so only databases stored
                // directly there are upgraded. The upgrade runs on the copy under rootPath with
                // the same name; chart.db is left out.
                foreach (FileInfo tempFileInfo in copyDirectoryInfo.GetFiles())
                {
                    if (Path.GetExtension(tempFileInfo.Name) == ".db" && tempFileInfo.Name!="chart.db")
                    {
                        UpdateDataBase(backupPath, rootPath, tempFileInfo.Name, dbScriptsPath);
                    }
                }
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(130016034);
            }
        }

        /// <summary>
        /// 把原来的配置文件中的配置信息项和其配置的属性添加到升级后的配置文件中
        /// </summary>
        /// <param name="oldConfigFile"></param>
        /// <param name="newConfigFile"></param>
        private void LoadConfigInfo(string oldConfigFile, string newConfigFile)
        {
            try
            {
                XmlDocument oldConfigXml = new XmlDocument();
                XmlDocument newConfigXml = new XmlDocument();
                oldConfigXml.Load(oldConfigFile);
                newConfigXml.Load(newConfigFile);
                XmlNode oldConfigXmlRootNode = oldConfigXml.DocumentElement;
                XmlNode newConfigXmlRootNode = newConfigXml.DocumentElement;
                //先将根节点的属性添加到新的配置文件中
                foreach (XmlAttribute tempOldRootNodeAttr in oldConfigXmlRootNode.Attributes)
                {
                    bool hasExist = false;
                    foreach (XmlAttribute tempAttr in newConfigXmlRootNode.Attributes)
                    {
                        if (tempOldRootNodeAttr.Name == tempAttr.Name)
                        {
                            hasExist = true;
                            tempAttr.Value = tempOldRootNodeAttr.Value;
                        }
                    }
                    if (!hasExist)
                    {
                        newConfigXmlRootNode.Attributes.Append(newConfigXml.CreateAttribute(tempOldRootNodeAttr.Name));
                        newConfigXmlRootNode.Attributes[tempOldRootNodeAttr.Name].Value = tempOldRootNodeAttr.Value;
                    }
                }
                // When the old root has no children, only the attribute merge is saved.
                if (oldConfigXmlRootNode.HasChildNodes)
                {
                    XmlNodeList oldClildNodeList = oldConfigXmlRootNode.ChildNodes;
                    XmlNodeList newClildNodeList = newConfigXmlRootNode.ChildNodes;
                    CopyXmlNode(oldClildNodeList, newClildNodeList, newConfigXmlRootNode, newConfigXml);
                    Lgr.Debug("loadConfigInfo succeed");
                }
                //保存XML
                newConfigXml.Save(newConfigFile);
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(130016032);
            }
        }

        /// <summary>
        /// 将旧的配置文件的节点及其属性添加到升级后的配置文件中
        /// </summary>
        /// <param name="oldNodeList">旧的文件的节点列表</param>
        /// <param name="newNodeList">升级后的文件节点列表</param>
        /// <param name="newParentNode">升级后的parentNode节点</param>
        /// <param name="newXmlDocument">新的XmlDocument</param>
        private static void CopyXmlNode(XmlNodeList oldNodeList, XmlNodeList newNodeList, XmlNode newParentNode, XmlDocument newXmlDocument)
        {
            try
            {
                // Each new node takes at most one old node of its name, in order; an old sibling
                // left over is appended.
                List<XmlNode> usedNewNodes = new List<XmlNode>();
                foreach (XmlNode tempOldNode in oldNodeList)
                {
                    bool isExist = false;

                    foreach (XmlNode tempNewNode in newNodeList)
                    {
                        // Text nodes share the name "#text", so they pair like elements and reach
                        // the branch that copies InnerText.
                        if (tempOldNode.Name == tempNewNode.Name && !usedNewNodes.Contains(tempNewNode))
                        {
                            isExist = true;
                            usedNewNodes.Add(tempNewNode);
                            // Nodes without attributes, such as text or comments, skip attribute
                            // merging and just take the old InnerText.
                            if (tempOldNode.NodeType != XmlNodeType.Text && tempOldNode.Attributes != null && tempNewNode.Attributes != null)
                            {
                                //先复制旧的窗口的属性
                                foreach (XmlAttribute tempoldNodeAttr in tempOldNode.Attributes)
                                {
                                    bool hasExist = false;
                                    foreach (XmlAttribute tempAttr in tempNewNode.Attributes)
                                    {
                                        if (tempoldNodeAttr.Name == tempAttr.Name)
                                        {
                                            hasExist = true;
                                            tempAttr.Value = tempoldNodeAttr.Value;
                                        }
                                    }
                                    if (!hasExist)
                                    {
                                        tempNewNode.Attributes.Append(newXmlDocument.CreateAttribute(tempoldNodeAttr.Name));
                                        tempNewNode.Attributes[tempoldNodeAttr.Name].Value = tempoldNodeAttr.Value;
                                    }
                                }
                                //如果旧窗口的子窗口结点存在还有子窗口结点，则继续复制升级后的新文件的子窗口节点属性
                                if (tempOldNode.HasChildNodes)
                                {
                                    // The break ends the search for this old node once it has been
                                    // paired.
                                    CopyXmlNode(tempOldNode.ChildNodes, tempNewNode.ChildNodes, tempNewNode, newXmlDocument);
                                    break;
                                }
                                else
                                {
                                    //旧窗口不存在子窗口，则继续复制新窗口的节点中的值
                                    tempNewNode.InnerText = tempOldNode.InnerText;
                                    break;
                                }
                            }
                            else
                            {
                                tempNewNode.InnerText = tempOldNode.InnerText;
                                break;
                            }
                        }
                    }
                    if (!isExist)
                    {
                        // newNodeList is the live child list of newParentNode, so the appended
                        // copy shows up in it; adding it to usedNewNodes keeps later old siblings
                        // of the same name from pairing with it.
                        usedNewNodes.Add(newParentNode.AppendChild(newXmlDocument.ImportNode(tempOldNode, true)));
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(130016032);
            }
        }


        /// <summary>
        /// Rolls the install back after a failed update, choosing by errorCode. With 130016020
        /// nothing is touched and progress jumps to full. With 130016011 entries are only restored
        /// from backup. With any other code every path in newFilePath is deleted under rootPath,
        /// then the backed-up entries are restored. Each restored entry adds 100 divided by the
        /// count. Failures become 130016016 for the delete phase and 130016006 for the rest.
        /// </summary>
        public void FileRecovery(string rootPath, string backupPath, string[] newFilePath, XmlNodeList fileNodeList, DisplayItem displayItem, int errorCode)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobProgress = 0;}));
                if (errorCode != 130016020)
                {
                    if (errorCode == 130016011)
                    {
                        foreach (XmlNode filenode in fileNodeList)
                        {
                            string oldFileName = filenode.InnerText;
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobContent = LocalResourceManager.instance.Get("platcloudsync_update_recovery_recovering") + Path.Combine(rootPath, oldFileName);}));
                            if (oldFileName != string.Empty)
                            {
                                // The result is dropped; the call throws for an entry outside
                                // rootPath, which stops the rollback with code 130016006.
                                CombineWithinRoot(rootPath, oldFileName);
                                //升级前的文件存放备份中
                                if (File.Exists(Path.Combine(backupPath, oldFileName)))
                                {
                                    // Restored files overwrite the current ones, and locked
                                    // targets are skipped with no error.
                                    FileCopy(oldFileName, backupPath, rootPath, true);
                                }
                                else
                                {
                                    if (Directory.Exists(Path.Combine(backupPath, oldFileName)))
                                    {
                                        DirectoryCopy(Path.Combine(backupPath, oldFileName), Path.Combine(rootPath, oldFileName), true, true);
                                    }
                                    else
                                    {
                                        // An entry with no backup, as a file or as a folder, stops
                                        // the rollback here.
                                        throw new Exception(LocalResourceManager.instance.Get(130016022));
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception(LocalResourceManager.instance.Get(130016020));
                            }
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobProgress += BARSIZE/fileNodeList.Count;}));
                        }
                    }
                    else
                    {
                        try
                        {
                            //备份文件路径存在并且文件路径存在
                            if (newFilePath != null)
                            {
                                foreach (string fileName in newFilePath)
                                {
                                    if (fileName != string.Empty)
                                    {
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobContent = LocalResourceManager.instance.Get("platcloudsync_update_recovery_deleting") + Path.Combine(rootPath, fileName);}));
                                        // Each new path is checked against rootPath and deleted
                                        // with ignoreUsing set to true, so locked files are logged
                                        // and left in place while the rollback continues.
                                        FileOrDirectDelete(CombineWithinRoot(rootPath, fileName),true);
                                    }
                                    else
                                    {
                                        throw new Exception(LocalResourceManager.instance.Get(130016021));
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception(LocalResourceManager.instance.Get(130016021));
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016016), ex, 130016016);
                        }
                        //升级前的文件存放备份中
                        foreach (XmlNode filenode in fileNodeList)
                        {
                            string oldFileName = filenode.InnerText;
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobContent = LocalResourceManager.instance.Get("platcloudsync_update_recovery_recovering") + Path.Combine(rootPath, oldFileName);}));
                            if (oldFileName != string.Empty)
                            {                                //升级前的文件存放备份中
                                // Same root check as in the other branch, used for its exception
                                // only.
                                CombineWithinRoot(rootPath, oldFileName);
                                if (File.Exists(Path.Combine(backupPath, oldFileName)))
                                {
                                    FileCopy(oldFileName, backupPath, rootPath, true);
                                }
                                else
                                {
                                    if (Directory.Exists(Path.Combine(backupPath, oldFileName)))
                                    {
                                        DirectoryCopy(Path.Combine(backupPath, oldFileName), Path.Combine(rootPath, oldFileName), true, true);
                                    }
                                    else
                                    {
                                        throw new Exception(LocalResourceManager.instance.Get(130016022));
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception(LocalResourceManager.instance.Get(130016020));
                            }
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobProgress += BARSIZE/fileNodeList.Count;}));
                        }
                    }
                }
                // Progress is set to full on success whatever the branch, including the code
                // 130016020 case that touched no files.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>{displayItem.JobProgress = BARSIZE;}));
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016006), ex, 130016006);
            }
        }

        /// <summary>
        /// Kills every process whose name equals mainProgramName, ignoring case, waits three
        /// seconds, then looks again; if any such process remains, the failure becomes code
        /// 130016001. ProcessName has no ".exe", so mainProgramName must be given without it.
        /// </summary>
        public void KillMainProgram(string mainProgramName)
        {
            try
            {
                Process[] allProcess = Process.GetProcesses();
                foreach (Process tempProcess in allProcess)
                {
                    if (tempProcess.ProcessName.ToLower() == mainProgramName.ToLower())
                    {
                        tempProcess.Kill();
                    }
                }
                // The pause gives the killed processes time to exit before the second scan.
                System.Threading.Thread.Sleep(3000);
                //检查其他的进程
                Process[] allProcess2 = Process.GetProcesses();
                foreach (Process tempProcess in allProcess2)
                {
                    if (tempProcess.ProcessName.ToLower() == mainProgramName.ToLower())
                    {
                        throw new Exception(LocalResourceManager.instance.Get(130016001));
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016001), ex, 130016001);
            }
        }

        /// <summary>
        /// Launches rootPath\mainProgramName.exe; the suffix is added here, so the same bare name
        /// used by KillMainProgram works for both. Failures become code 130016008.
        /// </summary>
        public void StartMainProgram(string rootPath, string mainProgramName)
        {
            // Next start the main program
            try
            {
                string mainFullPath = Path.Combine(rootPath, mainProgramName + ".exe");
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = mainFullPath });
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016008), ex, 130016008);
            }
        }

        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="sourceDireName">源文件路径</param>
        /// <param name="destDirName">目标文件路径</param>
        /// <param name="copySubDirs">true-复制子文件夹，false-不复制子文件夹</param>
        /// <param name="ignoreUsing">true-忽略使用中的文件夹路径，false-不忽略</param>
        private void DirectoryCopy(string sourceDireName, string destDirName, bool copySubDirs, bool ignoreUsing)
        {
            try
            {
                DirectoryInfo sourceDireNameInfo = new DirectoryInfo(sourceDireName);
                DirectoryInfo[] dirs = sourceDireNameInfo.GetDirectories();

                // If the source directory does not exist, throw an exception.
                if (!sourceDireNameInfo.Exists)
                {
                    throw new Exception(sourceDireName + LocalResourceManager.instance.Get("platcloudsync_update_dir_not_exist"));
                }

                // If the destination directory does not exist, create it.
                if (!Directory.Exists(destDirName))
                {
                    // Missing target folders are created at each level, so subfolders are rebuilt
                    // on the first copy.
                    Directory.CreateDirectory(destDirName);
                }
                FileInfo[] files = sourceDireNameInfo.GetFiles();
                foreach (FileInfo file in files)
                {
                    //直接由oldpath路径覆盖newpath路径
                    try
                    {
                        file.CopyTo(Path.Combine(destDirName, file.Name), true);
                    }
                    catch (Exception ex)
                    {
                        if (!ignoreUsing)
                        {
                            Lgr.Error(file.Name,ex);
                            throw new EvleliaUpdateException(file.Name, ex, 130016017);
                        }
                    }
                }
                if (copySubDirs)
                {
                    foreach (DirectoryInfo subdir in dirs)
                    {
                        DirectoryCopy(subdir.FullName, Path.Combine(destDirName, subdir.Name), copySubDirs, ignoreUsing);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves relativePath against rootPath, with an empty rootPath meaning the current
        /// folder, and returns the absolute path only if it lies under the root. Example: root
        /// C:\App, "Conf\a.xml" gives C:\App\Conf\a.xml; "..\x" gives C:\x, which lacks the prefix
        /// C:\App\ and throws IOException. An empty relativePath resolves to C:\App with no
        /// trailing separator and also throws.
        /// </summary>
        private static string CombineWithinRoot(string rootPath, string relativePath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(rootPath) ? "." : rootPath);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            // The comparison ignores case, matching how Windows paths are compared; the added
            // separator keeps C:\App2 from passing as inside C:\App.
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Path is outside the installation folder: " + relativePath);
            }
            return fullPath;
        }

        /// <summary>
        /// Compares dotted numeric versions part by part, treating missing parts as 0. Example:
        /// "1.2" against "1.10" compares 2 with 10 and returns a negative value; "1.2" against
        /// "1.2.0" returns 0. A part that is not an integer makes int.Parse throw.
        /// </summary>
        private static int CompareVersion(string left, string right)
        {
            string[] l = left.Split('.');
            string[] r = right.Split('.');
            for (int i = 0; i < Math.Max(l.Length, r.Length); i++)
            {
                int a = i < l.Length ? int.Parse(l[i]) : 0;
                int b = i < r.Length ? int.Parse(r[i]) : 0;
                if (a != b)
                {
                    return a.CompareTo(b);
                }
            }
            return 0;
        }

        /// <summary>
        /// Copies one file given by a relative name from sourceDirName to the same relative place
        /// under destDirName, creating the target folder first. A missing source always throws; a
        /// failed copy throws code 130016017 only when ignoreUsing is false.
        /// </summary>
        private void FileCopy(string fileName, string sourceDirName, string destDirName, bool ignoreUsing)
        {
            try
            {
                string fileSourcePath = Path.Combine(sourceDirName, fileName);
                string fileSourceDest = Path.Combine(destDirName, fileName);
                // If the source file does not exist, throw an exception.
                if (!File.Exists(fileSourcePath))
                {
                    Lgr.Error(fileSourcePath + LocalResourceManager.instance.Get("platcloudsync_update_file_not_exist"));
                    throw new Exception(fileSourcePath + LocalResourceManager.instance.Get("platcloudsync_update_file_not_exist"));
                }
                //If the destination file path does not exist, create it.
                destDirName = fileSourceDest.Substring(0, fileSourceDest.LastIndexOf(Path.DirectorySeparatorChar));
                if (!Directory.Exists(destDirName))
                {
                    Directory.CreateDirectory(destDirName);
                }

                try
                {
                    FileInfo fileInfo = new FileInfo(fileSourcePath);
                    fileInfo.CopyTo(fileSourceDest, true);
                }
                catch (Exception ex)
                {
                    if (!ignoreUsing)
                    {
                        Lgr.Error(fileSourcePath + " OR "+fileSourceDest, ex);
                        throw new EvleliaUpdateException(fileSourceDest, ex, 130016017);
                    }
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// 删除文件或文件夹
        /// </summary>
        /// <param name="fileName">目标文件路径</param>
        /// <param name="ignoreUsing">true-忽略使用中的文件夹路径，false-不忽略</param>
        public void FileOrDirectDelete(string fileName, bool ignoreUsing)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    try
                    {
                        File.Delete(fileName);
                        System.Threading.Thread.Sleep(1);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(fileName, ex);
                        if (!ignoreUsing)
                        {
                            throw new EvleliaUpdateException(fileName,ex, 130016017);
                        }
                    }
                }
                else
                {
                    if (Directory.Exists(fileName))
                    {
                        string[] strLstFilesAndDirectories = Directory.GetFileSystemEntries(fileName);

                        foreach (string tempFileOrDic in strLstFilesAndDirectories)
                        {
                            // 遍历所有文件， 如果是文件，直接删除
                            if (File.Exists(tempFileOrDic))
                            {
                                try
                                {
                                    File.Delete(tempFileOrDic);
                                }
                                catch (Exception ex)
                                {
                                    Lgr.Error(tempFileOrDic, ex);
                                    if (!ignoreUsing)
                                    {
                                        throw new EvleliaUpdateException(tempFileOrDic, ex, 130016017);
                                    }
                                }
                            }
                            // 如果是目录
                            else if (Directory.Exists(tempFileOrDic))
                            {
                                // Subfolders are emptied by the same method so their file errors
                                // follow the same ignoreUsing rule.
                                FileOrDirectDelete(tempFileOrDic, ignoreUsing); // 回调
                            }
                        }
                        System.Threading.Thread.Sleep(1);
                        try
                        {
                            // The recursive flag also removes anything the loop above left behind,
                            // such as files that were skipped.
                            Directory.Delete(fileName, true);
                            System.Threading.Thread.Sleep(1);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(fileName, ex);
                            if (!ignoreUsing)
                            {
                                throw new EvleliaUpdateException(fileName, ex, 130016017);
                            }
                        }
                    }
                    else
                    {
                        Lgr.Info(fileName + LocalResourceManager.instance.Get("platcloudsync_update_file_or_dir_not_exist_not_delete"));
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Upgrades one database under rootPath using the script file at rootPath\scriptsPath and
        /// the old version read from the backup's Conf\EvleliaVersionConfig.xml. It collects the
        /// UpdateSql text of every Version node whose ver attribute is above the old version, in
        /// document order, and runs them on one connection. Missing files or zero Version nodes
        /// become code 130016033; SQL failures become 130016014.
        /// </summary>
        private void UpdateDataBase(string backPath, string rootPath, string dbName,string scriptsPath)
        {
            try
            {
                Lgr.Info("获取新UpdateSql.xml、旧Version.xml");
                if (!File.Exists(Path.Combine(rootPath,scriptsPath)))
                {
                    throw new Exception("数据库更新脚本不存在，更新数据库失败！");
                }
                if (!File.Exists(Path.Combine(backPath, "Conf\\EvleliaVersionConfig.xml")))
                {
                    throw new Exception("原版本文件不存在，无法更新数据库！");
                }
                //获取新的sql，更新语句
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(Path.Combine(rootPath, scriptsPath));
                //获取旧的UpdateVer，版本号
                XmlDocument xmlDocVersion = new XmlDocument();
                xmlDocVersion.Load(Path.Combine(backPath, "Conf\\EvleliaVersionConfig.xml"));
                string tempVersion = xmlDocVersion.SelectSingleNode("VersionConfigDetail/VersionInfo").InnerText;
                //旧UpdateVer
                string oldver = tempVersion;
                //获取数据库中更新版本的SQL语句
                List<String> versionUpdateList = new List<string>();
                
                
                // The section is named after the database file without its extension: "user.db"
                // selects Versions/user/Version.
                String executeversion_pattern = "Versions/" + dbName.Remove(dbName.LastIndexOf(".")) + "/Version";
                XmlNodeList tempNodeList = xmlDoc.SelectNodes(executeversion_pattern);
                Lgr.Info("获取Versions/" + dbName.Remove(dbName.LastIndexOf(".")) + "/Version个数：" + tempNodeList.Count);
                if (tempNodeList.Count == 0)
                {
                    throw new Exception("没有更新数据库脚本语句，无法更新数据库！");
                }
                foreach (XmlNode tempNode in tempNodeList)
                {
                    //当前SQL的全局变量UpdateVer
                    string currentgbver = tempNode.Attributes["ver"].Value.ToString();
                    // Only newer script versions run: with old version 2.1, nodes 2.1 and 2.0 are
                    // skipped and 2.3 runs.
                    if (CompareVersion(currentgbver, oldver) > 0)
                    {
                        versionUpdateList.Add(tempNode.SelectSingleNode("UpdateSql").InnerText);
                    }
                }
                Lgr.Info("开始连接数据库" + Path.Combine(rootPath, dbName));
                //连接数据库，执行sql更新语句
                string connectionString = "Data Source=" + Path.Combine(rootPath, dbName);
                using (SQLiteConnection currentConnection = new SQLiteConnection(connectionString))
                {
                    currentConnection.Open();
                    Lgr.Info("打开数据库连接");
                    try
                    {
                        using (SQLiteCommand currentCommand = currentConnection.CreateCommand())
                        {
                            foreach (string tempUpdateSql in versionUpdateList)
                            {
                                //判断后缀名是否表示为列，此处是为了平台后期对数据库结构进行升级而特意标识的
                                //升级语句：Alter Table 数据表名  Add Column 字段名 类型比如，Alter Table systemlog Add Column userName varchar2(32)
                                Regex regex = new Regex(@"table\s+([a-zA-Z0-9]+)\s+add column\s+([a-zA-Z0-9]+)\s+",RegexOptions.IgnoreCase);
                                string tableName = string.Empty;
                                string columnName = string.Empty;
                                if (regex.IsMatch(tempUpdateSql))
                                {
                                    tableName = regex.Match(tempUpdateSql).Groups[1].ToString();
                                    columnName = regex.Match(tempUpdateSql).Groups[2].ToString();
                                    // The table is read into a DataTable only to learn its column
                                    // set; when the column already exists the statement is
                                    // skipped, so running the same scripts again does not fail on
                                    // an existing column.
                                    currentCommand.CommandText = $@"select * from {tableName}";
                                    SQLiteDataAdapter sda = new SQLiteDataAdapter(currentCommand);
                                    DataTable dt = new DataTable();
                                    sda.Fill(dt);
                                    if (dt != null)
                                    {
                                        DataColumnCollection columns = dt.Columns;
                                        if (columns.Contains(columnName))
                                        {
                                            continue;
                                        }
                                    }
                                }
                                // Statements run one by one in script order with no transaction,
                                // so an error leaves the earlier statements applied.
                                currentCommand.CommandText = tempUpdateSql;
                                Lgr.Info("执行的数据库升级命令：" + tempUpdateSql);
                                currentCommand.ExecuteNonQuery();
                            }
                            currentCommand.Dispose();
                            currentConnection.Dispose();
                            
                        }
                    }
                    catch (Exception ex)
                    {
                        currentConnection.Dispose();
                        Lgr.Error(ex);
                        throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016014), ex, 130016014);
                    }
                }
            }
            catch (EvleliaUpdateException ex)
            {
                Lgr.Error(ex);
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                throw new EvleliaUpdateException(LocalResourceManager.instance.Get(130016033), ex, 130016033);
            }
        }

        /// <summary>
        /// 根据更新的结果修改升级文件
        /// </summary>
        /// <param name="updateFile">升级配置文件</param>
        /// <param name="updateResults">升级结果</param>
        /// <returns>修改成功返回true,否则返回false</returns>
        public bool ChangeUpdateXmlFile(string updateFile, List<UpdateResult> updateResults)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(updateFile);
                XmlNodeList xmlModuleNodes= xmlDoc.SelectNodes("Program/Modules/Module");
                foreach (var item in updateResults)
                {
                    if (item.IsSuccessful == 130016000)
                    {
                        foreach (XmlNode xmlModuleNode in xmlModuleNodes)
                        {
                            // Only the first module with a matching id is removed; the break stops
                            // the scan so the removed node is not visited again.
                            if (xmlModuleNode.Attributes["id"].Value == item.ModuleID)
                            {
                                FileOrDirectDelete(xmlModuleNode.SelectSingleNode("NewFilePath").InnerText,false);
                                xmlDoc.SelectSingleNode("Program/Modules").RemoveChild(xmlModuleNode);
                                break;
                            }
                        }
                    }
                }
                xmlDoc.Save(updateFile);
                return true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
           
        }
    }
}
