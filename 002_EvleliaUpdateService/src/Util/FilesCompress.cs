/*
 * Extracts a zip archive into a target folder, overwriting files that are already there. It
 * refuses any entry whose resolved path does not start with that folder. Success or failure is
 * reported as a boolean after any exception has been logged through log4net.
 */
using System;
using System.IO;
using System.IO.Compression;
using log4net;

namespace Evlelia.Update.Util
{
    /// <summary>
    /// 升级包解压
    /// </summary>
    public static class FilesCompress
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(FilesCompress));

        /// <summary>
        /// 将 zip 文件解压到目标文件夹（覆盖同名文件），成功返回 true
        /// </summary>
        public static bool UnZip(string zipFilePath, string targetDirectory)
        {
            try
            {
                string basePath = Path.GetFullPath(targetDirectory);
                using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Backslashes become '/' before GetFullPath, so '..' segments written in
                        // either style are collapsed when the path is resolved.
                        string destination = Path.GetFullPath(Path.Combine(basePath, entry.FullName.Replace('\\', '/')));
                        // For example, entry '../x.dll' with target C:\App\Temp resolves to
                        // C:\App\x.dll; that fails this check and aborts the whole archive.
                        if (!destination.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Entry is outside the target folder: " + entry.FullName);
                        }
                        // An entry with an empty Name has a full name ending in a separator,
                        // meaning it is a folder, so only the folder is created.
                        if (entry.Name.Length == 0)
                        {
                            Directory.CreateDirectory(destination);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(destination));
                        // The parent folder is created first because archives need not list folder
                        // entries; true overwrites an existing file.
                        entry.ExtractToFile(destination, true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // Every failure, including an entry outside the target, ends here as false; files
                // extracted before the failure are left on disk.
                return false;
            }
        }
    }
}
