// Stand-in for the newer RMA query service (JAX-WS style, SOAP document/literal) that 021's WCF
// RmaQuereyServiceClient calls (not the real server): login and the two queries, answered from RmaStore.
// Bodies are unwrapped: <op xmlns="service ns"><arg0/></op> in, <opResponse xmlns="service ns"><return/></opResponse> out.
using System.Linq;
using System.Xml.Linq;

namespace Stubs.WebServices.Rma
{
    public class RmaQuereyServiceHandler : SoapServiceHandler
    {
        private static readonly XNamespace ServiceNs = "http://10.153.58.116:8881/RmaQuereyService";
        private readonly RmaStore store;

        public RmaQuereyServiceHandler(RmaStore store) { this.store = store; }

        public override string Path => "/RmaQuereyService";

        protected override XElement Invoke(string soapAction, XElement operation, XElement header)
        {
            string op = operation.Name.LocalName;
            string arg0 = (string)operation.Elements().FirstOrDefault(e => e.Name.LocalName == "arg0");
            string result;
            switch (op)
            {
                case "login": result = store.Login(arg0); break;
                case "queryRmaListWithTransportInfo": result = store.List(arg0, true); break;
                case "queryRmaDetailByLineIdWithTransportInfo": result = store.Detail("line_id", arg0, true); break;
                default: throw new SoapFaultException("operation not served by the stand-in: " + op);
            }
            return new XElement(ServiceNs + (op + "Response"), new XElement("return", result));
        }
    }
}
