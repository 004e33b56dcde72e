// Stand-in web service plumbing (not a real server): SOAP 1.1 request/response handling shared by the handlers.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Stubs.WebServices
{
    /// <summary>A refusal or a bad request, answered as a SOAP fault.</summary>
    public class SoapFaultException : Exception
    {
        public SoapFaultException(string message, string code = "soap:Server") : base(message) { Code = code; }

        public string Code { get; }
    }

    public abstract class SoapServiceHandler : IServiceHandler
    {
        public static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Enc = "http://schemas.xmlsoap.org/soap/encoding/";
        public static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        public static readonly XNamespace Xsd = "http://www.w3.org/2001/XMLSchema";

        public abstract string Path { get; }

        /// <summary>Answers one call: the operation element of the request body in, the response body content out.</summary>
        protected abstract XElement Invoke(string soapAction, XElement operation, XElement header);

        /// <summary>Sets soap:encodingStyle on the response body (RPC/encoded services).</summary>
        protected virtual bool Encoded => false;

        public void Handle(HttpListenerContext context)
        {
            XElement result;
            int status = 200;
            try
            {
                // Any request other than POST gets a SOAP fault here, so a GET for the service's
                // WSDL (the "?wsdl" query) is refused, whereas Axis and ASP.NET web services
                // answer that GET with the WSDL document.
                if (context.Request.HttpMethod != "POST") throw new SoapFaultException("POST a SOAP envelope", "soap:Client");
                XDocument request;
                using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                    request = XDocument.Load(reader);
                XElement body = request.Root?.Element(Env + "Body");
                XElement operation = body?.Elements().FirstOrDefault();
                if (operation == null) throw new SoapFaultException("no operation in the SOAP body", "soap:Client");
                string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
                Console.WriteLine(Path + " " + operation.Name.LocalName);
                result = Invoke(action, operation, request.Root.Element(Env + "Header"));
            }
            catch (SoapFaultException ex)
            {
                status = 500;
                result = new XElement(Env + "Fault", new XElement("faultcode", ex.Code), new XElement("faultstring", ex.Message));
            }
            var bodyOut = new XElement(Env + "Body", result);
            if (Encoded && status == 200) bodyOut.Add(new XAttribute(Env + "encodingStyle", Enc.NamespaceName));
            var envelope = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement(Env + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "soap", Env.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "soapenc", Enc.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "xsd", Xsd.NamespaceName),
                    bodyOut));
            WebServiceHost.Write(context.Response, status, "text/xml; charset=utf-8", envelope.Declaration + envelope.ToString(SaveOptions.DisableFormatting));
        }
    }
}
