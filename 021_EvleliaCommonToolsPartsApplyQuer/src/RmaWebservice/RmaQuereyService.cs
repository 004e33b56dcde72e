// The RMA query service's WCF contract and the message bodies Reference.cs wraps (doc/literal, unwrapped:
// the body element is in the service namespace, its arg0/return children unqualified, as the service sends them).
namespace Evlelia.CommonTools.PartsApplyQuery.RmaWebservice {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://10.153.58.116:8881/RmaQuereyService", ConfigurationName="RmaWebservice.RmaQuereyService")]
    public interface RmaQuereyService {

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoResponse queryRmaListWithTransportInfo(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoResponse queryRmaDetailByLineIdWithTransportInfo(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginResponse login(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginRequest request);
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class queryRmaListWithTransportInfoRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string arg0;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class queryRmaListWithTransportInfoResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class queryRmaDetailByLineIdWithTransportInfoRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string arg0;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class queryRmaDetailByLineIdWithTransportInfoResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class loginRequestBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string arg0;
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class loginResponseBody {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string @return;
    }
}
