/*
 * Carries a FileStream together with its file path and a number. This class neither creates nor
 * disposes the stream.
 */
using System.IO;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 获取文件流和文件路径
    /// </summary>
    public class StreamAndPath
    {
        public FileStream FileStream { get; set; }
        public string FilePath { get; set; }
        public int Num { get; set; }
    }
}
