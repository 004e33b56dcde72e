// Stand-in for the RMA (spare-part return) query service's data (not the real server): users, RMA
// records, warehouse inventory and local service agreements from data/rma.json. Parameters and answers
// are JSON strings, as the RMA clients (021, 023) use them; a login name is passed and answered plain.
// Inventory and agreement lists are paged by the param's "pageNo" (from 1) and "pageSize" when given.
using System;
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
        private readonly JArray inventory;
        private readonly JArray agreements;

        private RmaStore(JObject data)
        {
            users = (JArray)data["users"] ?? new JArray();
            records = (JArray)data["records"] ?? new JArray();
            inventory = (JArray)data["inventory"] ?? new JArray();
            agreements = (JArray)data["agreements"] ?? new JArray();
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

        /// <summary>The user's display name ("" for an unknown login name).</summary>
        public string UserName(string loginName) => User(loginName, "name");

        /// <summary>The user's warehouse ("" for an unknown login name).</summary>
        public string Warehouse(string loginName) => User(loginName, "warehouse");

        /// <summary>Number of records matching the param's fields.</summary>
        public int Count(string param) => Match(records, param).Count();

        /// <summary>JSON array of the transport (express name and id) of each record matching the param's fields, with the record's keys.</summary>
        public string Transport(string param) => Json(new JArray(Match(records, param).Select(r =>
        {
            var transport = (JObject)(r["transport"] ?? new JObject()).DeepClone();
            transport.AddFirst(new JProperty("rma_no", r["rma_no"]));
            transport.AddFirst(new JProperty("req_code", r["req_code"]));
            transport.AddFirst(new JProperty("line_id", r["line_id"]));
            return transport;
        })));

        /// <summary>One page of the inventory rows matching the param's fields.</summary>
        public string Inventory(string param) => Json(new JArray(Page(Match(inventory, param), param)));

        public int InventoryCount(string param) => Match(inventory, param).Count();

        /// <summary>One page of the local agreements matching the param's fields.</summary>
        public string Agreements(string param) => Json(new JArray(Page(Match(agreements, param), param)));

        public int AgreementCount(string param) => Match(agreements, param).Count();

        /// <summary>JSON array of the records matching the param's fields.</summary>
        public string List(string param, bool withTransport) => Json(new JArray(Match(records, param).Select(r => Shape(r, withTransport))));

        /// <summary>The record whose field key has the value, as a JSON object ({} when there is none).</summary>
        public string Detail(string key, string value, bool withTransport)
        {
            var record = records.OfType<JObject>().FirstOrDefault(r => (string)r[key] == value);
            return record == null ? "{}" : Json(Shape(record, withTransport));
        }

        private string User(string loginName, string field)
        {
            var user = users.OfType<JObject>().FirstOrDefault(u => (string)u["username"] == loginName);
            return user == null ? "" : (string)user[field] ?? "";
        }

        /// <summary>Rows whose fields equal each field of the param that a row has.</summary>
        private static IEnumerable<JObject> Match(JArray rows, string param)
        {
            JObject p = Parse(param);
            return rows.OfType<JObject>().Where(r => p.Properties().All(f => r[f.Name] == null || (string)r[f.Name] == (string)f.Value));
        }

        private static IEnumerable<JObject> Page(IEnumerable<JObject> rows, string param)
        {
            JObject p = Parse(param);
            int size = (int?)p["pageSize"] ?? 0;
            int page = Math.Max((int?)p["pageNo"] ?? 1, 1);
            return size > 0 ? rows.Skip((page - 1) * size).Take(size) : rows;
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
