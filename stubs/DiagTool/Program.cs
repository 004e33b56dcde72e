/*
 * Stand-in for the maker's diagnostic analysis programs (DiagTool\<tool>\main.exe) that the maintenance module's
 * diagnostic analysis runs on a device's diagnostic-information file (DiagAnalysisService):
 *   main.exe "<diag file>" auto "<target dir>" "<name>" xml   -> writes <target dir>\<name>.xml (root/device_info,
 *                                                               diag_path, diag_time, item/describ, result, detail/node)
 *   main.exe "<diag file>" auto "<target dir>" "<name>"       -> writes <target dir>\<name>.html, the report
 * The file is the device's "display diagnostic-information" output, plain (.diag/.txt) or as a .tar.gz of one file; the
 * checks judge the outputs of display version, cpu-usage, memory and logbuffer found in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DiagTool
{
    internal static class Program
    {
        private class Item
        {
            public string Describ, Result, Class, Content, Solution;
        }

        private static int Main(string[] args)
        {
            if (args.Length < 4 || !File.Exists(args[0]))
            {
                Console.WriteLine("Usage: main.exe <diagnostic-info file> auto <target dir> <name> [xml]");
                return 1;
            }
            Dictionary<string, string> sections = Sections(ReadDiag(args[0]));
            if (!sections.ContainsKey("version"))
            {
                Console.WriteLine("It's not a valid diagnostic-info file. Check the file please.");
                return 1;
            }
            string version = sections["version"];
            if (!version.Contains("Comware Software"))
            {
                Console.WriteLine("Unknown Comware version device.");
                return 1;
            }
            string deviceInfo = version.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Contains(" uptime is ")) ?? "";
            deviceInfo = (deviceInfo.Contains(" uptime is ") ? deviceInfo.Substring(0, deviceInfo.IndexOf(" uptime is ")) + ", " : "")
                         + version.Split('\n')[0].Trim();
            List<Item> items = Check(sections);
            string time = File.GetLastWriteTime(args[0]).ToString("yyyy-MM-dd HH:mm:ss");
            Directory.CreateDirectory(args[2]);
            if (args.Length > 4 && args[4] == "xml")
            {
                var root = new XElement("root",
                    new XElement("device_info", deviceInfo),
                    new XElement("diag_path", args[0]),
                    new XElement("diag_time", time),
                    items.Select(i => new XElement("item",
                        new XElement("describ", i.Describ),
                        new XElement("result", i.Result),
                        new XElement("detail", new XElement("node",
                            new XElement("class", i.Class),
                            new XElement("content", i.Content),
                            new XElement("solution", i.Solution))))));
                root.Save(Path.Combine(args[2], args[3] + ".xml"));
            }
            else
            {
                var html = new StringBuilder();
                html.Append("<html><head><meta charset=\"utf-8\"><title>").Append(WebUtility.HtmlEncode(args[3])).Append("</title></head><body>");
                html.Append("<h2>").Append(WebUtility.HtmlEncode(deviceInfo)).Append("</h2><p>").Append(WebUtility.HtmlEncode(args[0] + "  " + time)).Append("</p>");
                html.Append("<table border=\"1\"><tr><th>检查项</th><th>结果</th><th>详情</th><th>建议</th></tr>");
                foreach (Item i in items)
                {
                    html.Append("<tr><td>").Append(WebUtility.HtmlEncode(i.Describ)).Append("</td><td>").Append(WebUtility.HtmlEncode(i.Result))
                        .Append("</td><td>").Append(WebUtility.HtmlEncode(i.Content)).Append("</td><td>").Append(WebUtility.HtmlEncode(i.Solution)).Append("</td></tr>");
                }
                html.Append("</table></body></html>");
                File.WriteAllText(Path.Combine(args[2], args[3] + ".html"), html.ToString(), Encoding.UTF8);
            }
            Console.WriteLine("Analysis finished.");
            return 0;
        }

        /// <summary>The file's text: a .gz (tar of one file or plain) is unpacked, the tar header and padding dropped.</summary>
        private static string ReadDiag(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            if (data.Length > 2 && data[0] == 0x1f && data[1] == 0x8b)
            {
                using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                using (var mem = new MemoryStream())
                {
                    gz.CopyTo(mem);
                    data = mem.ToArray();
                }
                if (data.Length > 512 && Encoding.ASCII.GetString(data, 257, 5) == "ustar")
                {
                    int size = Convert.ToInt32(Encoding.ASCII.GetString(data, 124, 11).Trim('\0', ' '), 8);
                    data = data.Skip(512).Take(size).ToArray();
                }
            }
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>Output of each "display X" section, keyed by X.</summary>
        private static Dictionary<string, string> Sections(string text)
        {
            var result = new Dictionary<string, string>();
            string key = null;
            var body = new StringBuilder();
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                Match m = Regex.Match(raw, @"^\s*=+display (.+?)=+\s*$");
                if (m.Success)
                {
                    if (key != null) result[key] = body.ToString();
                    key = m.Groups[1].Value.Trim();
                    body.Clear();
                }
                else if (key != null && !Regex.IsMatch(raw, @"^=+\s*$"))
                {
                    body.Append(raw).Append('\n');
                }
            }
            if (key != null) result[key] = body.ToString();
            return result;
        }

        private static List<Item> Check(Dictionary<string, string> s)
        {
            var items = new List<Item>();
            string cpu;
            if (s.TryGetValue("cpu-usage", out cpu))
            {
                int max = Regex.Matches(cpu, @"(\d+)%\s+in last").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).DefaultIfEmpty(0).Max();
                items.Add(max <= 80
                    ? new Item { Describ = "CPU利用率", Result = "通过", Class = "pass", Content = "CPU利用率最高为" + max + "%" }
                    : new Item { Describ = "CPU利用率", Result = "不通过", Class = "warn", Content = "CPU利用率最高为" + max + "%，超过80%", Solution = "检查设备上占用CPU的进程与业务流量" });
            }
            string mem;
            if (s.TryGetValue("memory", out mem))
            {
                Match m = Regex.Match(mem, @"Mem:\s+(\d+)\s+(\d+)");
                if (m.Success)
                {
                    double used = double.Parse(m.Groups[2].Value) * 100 / Math.Max(1, double.Parse(m.Groups[1].Value));
                    items.Add(used <= 80
                        ? new Item { Describ = "内存利用率", Result = "通过", Class = "pass", Content = string.Format("内存利用率为{0:0.0}%", used) }
                        : new Item { Describ = "内存利用率", Result = "不通过", Class = "warn", Content = string.Format("内存利用率为{0:0.0}%，超过80%", used), Solution = "检查设备上占用内存的进程与表项规模" });
                }
            }
            string log;
            if (s.TryGetValue("logbuffer", out log))
            {
                List<string> bad = log.Split('\n').Where(l => Regex.IsMatch(l, @"/[0-3]/")).Select(l => l.Trim()).ToList();
                items.Add(bad.Count == 0
                    ? new Item { Describ = "日志告警", Result = "通过", Class = "pass", Content = "日志缓冲区中没有级别0-3的日志" }
                    : new Item { Describ = "日志告警", Result = "不通过", Class = "error", Content = string.Join("\n", bad), Solution = "根据日志内容排查对应模块的故障" });
            }
            return items;
        }
    }
}
