/*
 * Zips one file into a new zip archive (SharpZipLib), as the share job packs the exported PDF before
 * uploading it.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Evlelia.CloudChart.Util
{
    public static class ZipHelper
    {
        /// <summary>
        /// Writes fileToZip as the only entry (under its file name) of zipedFile, with the given
        /// compression level (0-9), copying blockSize bytes at a time.
        /// </summary>
        public static void ZipFile(string fileToZip, string zipedFile, int compressionLevel, int blockSize)
        {
            if (!File.Exists(fileToZip))
            {
                throw new FileNotFoundException("The file to zip was not found", fileToZip);
            }

            using (FileStream source = File.OpenRead(fileToZip))
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(zipedFile)))
            {
                zipStream.SetLevel(compressionLevel);
                ZipEntry entry = new ZipEntry(Path.GetFileName(fileToZip));
                entry.DateTime = File.GetLastWriteTime(fileToZip);
                entry.Size = source.Length;
                zipStream.PutNextEntry(entry);

                byte[] buffer = new byte[blockSize];
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    zipStream.Write(buffer, 0, read);
                }
                zipStream.CloseEntry();
                zipStream.Finish();
            }
        }
    }
}
