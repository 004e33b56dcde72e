// Stand-in for the certificate web API (not the real server): HTTP GET under /CertificateWebAPI/api/,
// JSON answers from CertificateStore. One handler per operation path; the operations 003 and 014 call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Stubs.WebServices.Certificate
{
    /// <summary>
    /// Each instance answers one GET path under /CertificateWebAPI/api/ (other methods get 405) by
    /// handing the URL's query, parsed into a case-insensitive dictionary where a missing parameter
    /// reads as an empty string, to a lambda over the CertificateStore that All loads when
    /// enumerated.
    /// </summary>
    public class CertificateApiHandler : IServiceHandler
    {
        private readonly string operation;
        private readonly Func<Dictionary<string, string>, string> answer;

        private CertificateApiHandler(string operation, Func<Dictionary<string, string>, string> answer)
        {
            this.operation = operation;
            this.answer = answer;
        }

        public string Path => "/CertificateWebAPI/api/" + operation;

        /// <summary>The API's operations over the data in file.</summary>
        public static IEnumerable<IServiceHandler> All(string file)
        {
            var store = CertificateStore.Load(file);
            yield return new CertificateApiHandler("GetAllProducts", q => store.Products());
            yield return new CertificateApiHandler("GetAllCertificateByDept", q => store.CertificatesByDept(Arg(q, "team"), Arg(q, "line"), Arg(q, "series")));
            yield return new CertificateApiHandler("GetCertInfoByLoginid", q => store.PersonalInfo(Arg(q, "loginId")));
            yield return new CertificateApiHandler("GetCertInfoByNameLikely", q => store.CertificatesByName(Arg(q, "name")));
            yield return new CertificateApiHandler("certificate/getAllCourse", q => store.Courses());
        }

        public void Handle(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "GET")
            {
                WebServiceHost.Write(context.Response, 405, "text/plain", "GET only");
                return;
            }
            Console.WriteLine(Path);
            WebServiceHost.Write(context.Response, 200, "application/json; charset=utf-8", answer(Query(context.Request.RawUrl)));
        }

        /// <summary>Query parameters of the raw URL, percent-decoded as UTF-8.</summary>
        private static Dictionary<string, string> Query(string rawUrl)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int q = rawUrl.IndexOf('?');
            if (q < 0) return result;
            foreach (string pair in rawUrl.Substring(q + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                result[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return result;
        }

        private static string Arg(Dictionary<string, string> query, string name)
        {
            string value;
            return query.TryGetValue(name, out value) ? value : "";
        }
    }
}
