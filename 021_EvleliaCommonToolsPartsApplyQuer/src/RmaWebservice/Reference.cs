namespace Evlelia.CommonTools.PartsApplyQuery.RmaWebservice {
  
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class queryRmaListWithTransportInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="queryRmaListWithTransportInfo", Namespace="http://10.153.58.116:8881/RmaQuereyService", Order=0)]
        public Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoRequestBody Body;

        public queryRmaListWithTransportInfoRequest() {
        }

        public queryRmaListWithTransportInfoRequest(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class queryRmaListWithTransportInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="queryRmaListWithTransportInfoResponse", Namespace="http://10.153.58.116:8881/RmaQuereyService", Order=0)]
        public Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoResponseBody Body;

        public queryRmaListWithTransportInfoResponse() {
        }

        public queryRmaListWithTransportInfoResponse(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class queryRmaDetailByLineIdWithTransportInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="queryRmaDetailByLineIdWithTransportInfo", Namespace="http://10.153.58.116:8881/RmaQuereyService", Order=0)]
        public Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoRequestBody Body;

        public queryRmaDetailByLineIdWithTransportInfoRequest() {
        }

        public queryRmaDetailByLineIdWithTransportInfoRequest(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class queryRmaDetailByLineIdWithTransportInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="queryRmaDetailByLineIdWithTransportInfoResponse", Namespace="http://10.153.58.116:8881/RmaQuereyService", Order=0)]
        public Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoResponseBody Body;

        public queryRmaDetailByLineIdWithTransportInfoResponse() {
        }

        public queryRmaDetailByLineIdWithTransportInfoResponse(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class loginRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="login", Namespace="http://10.153.58.116:8881/RmaQuereyService", Order=0)]
        public Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginRequestBody Body;

        public loginRequest() {
        }

        public loginRequest(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class loginResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="loginResponse", Namespace="http://10.153.58.116:8881/RmaQuereyService", Order=0)]
        public Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginResponseBody Body;

        public loginResponse() {
        }

        public loginResponse(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginResponseBody Body) {
            this.Body = Body;
        }
    }
}
