// Stand-in for the certificate web API's data (not the real server): products, the certificate
// catalogue and each user's studying/held certificates from data/certificate.json. A user's entries
// name a catalogue certificate and carry the user's own fields (status, pass time, lessons), which
// override the catalogue's.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.WebServices.Certificate
{
    public class CertificateStore
    {
        private readonly JArray products;
        private readonly JArray certificates;
        private readonly JArray people;

        private CertificateStore(JObject data)
        {
            products = (JArray)data["products"] ?? new JArray();
            certificates = (JArray)data["certificates"] ?? new JArray();
            people = (JArray)data["people"] ?? new JArray();
        }

        public static CertificateStore Load(string file) => new CertificateStore(JObject.Parse(File.ReadAllText(file)));

        /// <summary>Rows of group (name_team), line and series.</summary>
        public string Products() => products.ToString(Formatting.None);

        /// <summary>Catalogue certificates of the group/line/series; an empty level matches all.</summary>
        public string CertificatesByDept(string team, string line, string series)
        {
            var list = certificates.OfType<JObject>().Where(c =>
                Matches(c, "ProductGroup", team) && Matches(c, "ProductLine", line) && Matches(c, "ProductSeries", series));
            return new JArray(list).ToString(Formatting.None);
        }

        /// <summary>Catalogue certificates whose name contains the text (all for an empty text).</summary>
        public string CertificatesByName(string name)
            => new JArray(certificates.OfType<JObject>().Where(c => ((string)c["CertificateName"] ?? "").Contains(name.Trim()))).ToString(Formatting.None);

        /// <summary>The courses (lessons) of all catalogue certificates, each once by name.</summary>
        public string Courses()
        {
            var lessons = certificates.OfType<JObject>().SelectMany(c => (c["LessonList"] as JArray ?? new JArray()).OfType<JObject>());
            return new JArray(lessons.GroupBy(l => (string)l["LessonName"]).Select(g => g.First())).ToString(Formatting.None);
        }

        /// <summary>The user's profile and personal lists; an unknown user gets empty ones.</summary>
        public string PersonalInfo(string loginId)
        {
            var person = people.OfType<JObject>().FirstOrDefault(p => (string)p["loginId"] == loginId) ?? new JObject();
            var result = new JObject();
            foreach (var field in new[] { "AccountName", "WorkNum", "PrimaryDp", "SecondaryDp", "TertiaryDp" })
                result[field] = person[field] ?? "";
            result["LearningCert"] = Personal(person["learning"] as JArray);
            result["ObtainedCert"] = Personal(person["obtained"] as JArray);
            return result.ToString(Formatting.None);
        }

        private JArray Personal(JArray entries)
        {
            var list = new JArray();
            foreach (JObject entry in (entries ?? new JArray()).OfType<JObject>())
            {
                var cert = certificates.OfType<JObject>().FirstOrDefault(c => (string)c["CertificateName"] == (string)entry["CertificateName"]);
                if (cert == null) continue;
                var copy = (JObject)cert.DeepClone();
                copy.Merge(entry, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                list.Add(copy);
            }
            return list;
        }

        private static bool Matches(JObject cert, string level, string value)
            => string.IsNullOrEmpty(value) || string.Equals(((string)cert["ProdInfo"]?[level] ?? "").Trim(), value.Trim());
    }
}
