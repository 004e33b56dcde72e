/*
 * Holds one log entry: a key, its log text and a row count.
 */
namespace Evlelia.Console.Model
{
    /// <summary>
    /// 日志项
    /// </summary>
    public class LogItem
    {
        public string Key { get; set; }

        public string Log { get; set; }

        public int Rows { get; set; }
    }
}
