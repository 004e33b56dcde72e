// Stand-in for the usage-statistics tables behind the "EvleliaWS" service's GetSqlData (not the real
// database): the tables and their columns come from "usageTables" in data/register.json; an
// "insert into <table> values('..',..)" statement with one value per column appends the row, as a JSON
// object, to <data>/evleliaws/<table>.json (one row per line) and answers 0. Any other statement, an
// unknown table or a wrong number of values is not executed and answers -1.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.WebServices.Register
{
    public class UsageTables
    {
        private static readonly Regex Insert = new Regex(@"^\s*insert\s+into\s+(\w+)\s+values\s*\((.*)\)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Value = new Regex(@"\G\s*(?:'((?:[^']|'')*)'|([^,'\s]+))\s*(,|$)", RegexOptions.Singleline);
        private static readonly object FileLock = new object();
        private readonly JObject tables;
        private readonly string tableDir;

        public UsageTables(string dataDir)
        {
            string file = Path.Combine(dataDir, "register.json");
            tables = (File.Exists(file) ? JObject.Parse(File.ReadAllText(file))["usageTables"] as JObject : null) ?? new JObject();
            tableDir = Path.Combine(dataDir, "evleliaws");
        }

        /// <summary>Runs one statement: 0 when the row is stored, -1 otherwise.</summary>
        public int Execute(string sql)
        {
            Match insert = Insert.Match(sql ?? "");
            JArray columns = insert.Success ? tables[insert.Groups[1].Value] as JArray : null;
            List<string> values = columns == null ? null : Values(insert.Groups[2].Value);
            if (values == null || values.Count != columns.Count) return -1;
            var row = new JObject();
            for (int i = 0; i < values.Count; i++) row[(string)columns[i]] = values[i];
            lock (FileLock)
            {
                Directory.CreateDirectory(tableDir);
                File.AppendAllText(Path.Combine(tableDir, insert.Groups[1].Value + ".json"), row.ToString(Formatting.None) + "\n");
            }
            return 0;
        }

        /// <summary>The values of a values list: quoted literals ('' is a quote) or bare words; null when it does not parse.</summary>
        private static List<string> Values(string list)
        {
            var values = new List<string>();
            int at = 0;
            while (at < list.Length)
            {
                Match m = Value.Match(list, at);
                if (!m.Success) return null;
                values.Add(m.Groups[1].Success ? m.Groups[1].Value.Replace("''", "'") : m.Groups[2].Value);
                at = m.Index + m.Length;
            }
            return values;
        }
    }
}
