// Stand-in for the RMA (spare-part return) query service's data (not the real server): users and RMA
// records from data/rma.json. Parameters and answers are JSON strings, as the RMA clients (021, 023) use them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.WebServices.Rma
{
    public class RmaStore
    {
        private readonly JArray users;
        private readonly JArray records;

        private RmaStore(JObject data)
        {
            users = (JArray)data["users"] ?? new JArray();
            records = (JArray)data["records"] ?? new JArray();
        }

        public static RmaStore Load(string file) => new RmaStore(JObject.Parse(File.ReadAllText(file)));

        /// <summary>param {'username':..,'password':..}: {"status":"true","type":..} or {"status":"false","message":..}.</summary>
        public string Login(string param)
        {
            JObject p = Parse(param);
            var user = users.OfType<JObject>().FirstOrDefault(u => (string)u["username"] == (string)p["username"]);
            if (user == null || (string)user["password"] != (string)p["password"])
                return Json(new JObject { ["status"] = "false", ["message"] = "用户名或密码错误" });
            return Json(new JObject { ["status"] = "true", ["type"] = user["type"], ["message"] = "" });
        }

        /// <summary>Number of records matching the param's fields.</summary>
        public int Count(string param) => Match(param).Count();

        /// <summary>JSON array of the records matching the param's fields.</summary>
        public string List(string param, bool withTransport) => Json(new JArray(Match(param).Select(r => Shape(r, withTransport))));

        /// <summary>The record whose field key has the value, as a JSON object ({} when there is none).</summary>
        public string Detail(string key, string value, bool withTransport)
        {
            var record = records.OfType<JObject>().FirstOrDefault(r => (string)r[key] == value);
            return record == null ? "{}" : Json(Shape(record, withTransport));
        }

        /// <summary>Records whose fields equal each field of the param that a record has.</summary>
        private IEnumerable<JObject> Match(string param)
        {
            JObject p = Parse(param);
            return records.OfType<JObject>().Where(r => p.Properties().All(f => r[f.Name] == null || (string)r[f.Name] == (string)f.Value));
        }

        private static JObject Shape(JObject record, bool withTransport)
        {
            var copy = (JObject)record.DeepClone();
            if (!withTransport) copy.Remove("transport");
            return copy;
        }

        private static JObject Parse(string param)
        {
            if (string.IsNullOrWhiteSpace(param)) return new JObject();
            try { return JObject.Parse(param); }
            catch (JsonException ex) { throw new SoapFaultException("param is not a JSON object: " + ex.Message, "soap:Client"); }
        }

        private static string Json(JToken token) => token.ToString(Formatting.None);
    }
}
