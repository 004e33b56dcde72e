// Stand-in for ZALMETIX.Cloud.DataUtils.CloudInfos (the vendor's cloud chart data client, which can't be had):
// answers the four calls of 010's DataBase with JSON arrays read and filtered from a local catalogue file
// (catalogue.json: "types", "subtypes", "charts", "notes"). The folder is CloudInfos.DataDirectory,
// by default the CLOUDINFOS_DATA environment variable or <base directory>/CloudInfos.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALMETIX.Cloud.DataUtils
{
    public static class CloudInfos
    {
        public static string DataDirectory { get; set; } =
            Environment.GetEnvironmentVariable("CLOUDINFOS_DATA")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudInfos");

        /// <summary>Categories: [{type1_id, type1_name}].</summary>
        public static string getCloudChartTypeList()
        {
            return Select("types", row => true, "type1_id", "type1_name");
        }

        /// <summary>Subcategories of one category: [{type2_id, type2_name}].</summary>
        public static string getCloudChartSubTypeList(int type1Id)
        {
            return Select("subtypes", row => (int)row["type1_id"] == type1Id, "type2_id", "type2_name");
        }

        /// <summary>Diagrams of one subcategory: [{chart_id, type1_id, type2_id, chart_name, chart_desc, chart_file}].</summary>
        public static string getCloudChartList(int type1Id, int type2Id)
        {
            return Select("charts", row => (int)row["type1_id"] == type1Id && (int)row["type2_id"] == type2Id,
                "chart_id", "type1_id", "type2_id", "chart_name", "chart_desc", "chart_file");
        }

        /// <summary>Note areas of one diagram: [{note_id, note_left, note_top, note_width, note_height, note_desc_html}].</summary>
        public static string getCloudDetailInfoList(int chartId)
        {
            return Select("notes", row => (int)row["chart_id"] == chartId,
                "note_id", "note_left", "note_top", "note_width", "note_height", "note_desc_html");
        }

        private static string Select(string table, Func<JObject, bool> filter, params string[] keys)
        {
            JObject catalogue = JObject.Parse(File.ReadAllText(Path.Combine(DataDirectory, "catalogue.json")));
            var rows = ((JArray)catalogue[table] ?? new JArray()).OfType<JObject>().Where(filter)
                .Select(row => new JObject(keys.Where(k => row[k] != null).Select(k => new JProperty(k, row[k]))));
            return new JArray(rows).ToString(Formatting.None);
        }
    }
}
