/*
 * Lists the update steps the view model calls on each module. The order is backup, decompress,
 * cleanup, file update and user-data load. On an EvleliaUpdateException it calls FileRecovery, and
 * afterwards it always deletes the module's temp folder. Killing the main program comes once
 * before all modules. Writing results back and restarting come once after them.
 */
using System.Collections.Generic;
using System.Xml;
using Evlelia.Update.Model;

namespace Evlelia.Update.Service.Interface
{
    /// <summary>
    /// 模块升级的各个步骤：备份、解压、删除旧文件、更新、加载用户数据、失败恢复、关闭/启动主程序
    /// </summary>
    public interface IAutoUpdateService
    {
        void KillMainProgram(string mainProgramName);

        void FileBackUp(string rootPath, string backupPath, XmlNodeList fileNodeList, DisplayItem displayItem);

        /// <summary>
        /// newFilePath is passed by ref, so whatever decompression stores is what the caller later
        /// hands to FileRecovery; it stays null if never set.
        /// </summary>
        void FileDecompress(string moduleID, string tempUnZipPath, ref string[] newFilePath, string zipFilePath, DisplayItem displayItem);

        void FileCleanUp(string rootPath, XmlNodeList fileNodeList, DisplayItem displayItem);

        void FileUpdate(string rootPath, string tempUnZipPath, DisplayItem displayItem);

        void UserDataLoad(string rootPath, string backupPath, string[] userDataFiles, string dbScriptsPath);

        void FileRecovery(string rootPath, string backupPath, string[] newFilePath, XmlNodeList fileNodeList, DisplayItem displayItem, int errorCode);

        void FileOrDirectDelete(string fileName, bool ignoreUsing);

        bool ChangeUpdateXmlFile(string updateFile, List<UpdateResult> updateResults);

        void StartMainProgram(string rootPath, string mainProgramName);
    }
}
