// Stand-in for the older RMA query service (Axis style, SOAP RPC/encoded) that 023's RmaQuereyServiceService
// calls (not the real server): its fifteen operations (login, counts, queries, user, warehouse, transport,
// inventory and agreement reads), answered from RmaStore.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Stubs.WebServices.Rma
{
    public class RmaQueryHandler : SoapServiceHandler
    {
        private static readonly XNamespace ResponseNs = "http://rma.vendor.example/spms_outter/services/RmaQuery";
        private readonly RmaStore store;

        public RmaQueryHandler(RmaStore store) { this.store = store; }

        public override string Path => "/spms_outter/services/RmaQuery";

        protected override bool Encoded => true;

        protected override XElement Invoke(string soapAction, XElement operation, XElement header)
        {
            string op = operation.Name.LocalName;
            Func<string, string> arg = name => (string)operation.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            object result;
            switch (op)
            {
                case "login": result = store.Login(arg("param")); break;
                case "queryCount": result = store.Count(arg("param")); break;
                case "queryRmaListWithTransportInfo": result = store.List(arg("param"), true); break;
                case "queryRmaListWithOutTransportInfo": result = store.List(arg("param"), false); break;
                case "queryRmaDetailByLineId": result = store.Detail("line_id", arg("line_id"), false); break;
                case "queryRmaDetailByLineIdWithTransportInfo": result = store.Detail("line_id", arg("line_id"), true); break;
                case "queryRmaDetailByReqCode": result = store.Detail("req_code", arg("req_code"), false); break;
                case "queryRmaDetailByReqCodeWithTransportInfo": result = store.Detail("req_code", arg("req_code"), true); break;
                case "getUserName": result = store.UserName(arg("loginName")); break;
                case "getWarehouseByUserName": result = store.Warehouse(arg("loginName")); break;
                case "getTransportInfo": result = store.Transport(arg("param")); break;
                case "getInventorypre": result = store.Inventory(arg("param")); break;
                case "getInventorypreCount": result = store.InventoryCount(arg("param")); break;
                case "getLocalAgreement": result = store.Agreements(arg("param")); break;
                case "getLocalAgreementCount": result = store.AgreementCount(arg("param")); break;
                default: throw new SoapFaultException("operation not served by the stand-in: " + op);
            }
            string type = result is int ? "xsd:int" : "xsd:string";
            return new XElement(ResponseNs + (op + "Response"),
                new XAttribute(XNamespace.Xmlns + "ns1", ResponseNs.NamespaceName),
                new XElement(op + "Return", new XAttribute(Xsi + "type", type), result));
        }
    }
}
