namespace Evlelia.CommonTools.PartsApplyQuery.RmaWebservice {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RmaQuereyServiceClient : System.ServiceModel.ClientBase<Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService>, Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService {
        
        public RmaQuereyServiceClient() {
        }
        
        public RmaQuereyServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RmaQuereyServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RmaQuereyServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RmaQuereyServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoResponse Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService.queryRmaListWithTransportInfo(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoRequest request) {
            return base.Channel.queryRmaListWithTransportInfo(request);
        }
        
        public string queryRmaListWithTransportInfo(string arg0) {
            Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoRequest inValue = new Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoRequest();
            inValue.Body = new Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoRequestBody();
            inValue.Body.arg0 = arg0;
            Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaListWithTransportInfoResponse retVal = ((Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService)(this)).queryRmaListWithTransportInfo(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoResponse Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService.queryRmaDetailByLineIdWithTransportInfo(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoRequest request) {
            return base.Channel.queryRmaDetailByLineIdWithTransportInfo(request);
        }
        
        public string queryRmaDetailByLineIdWithTransportInfo(string arg0) {
            Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoRequest inValue = new Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoRequest();
            inValue.Body = new Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoRequestBody();
            inValue.Body.arg0 = arg0;
            Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.queryRmaDetailByLineIdWithTransportInfoResponse retVal = ((Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService)(this)).queryRmaDetailByLineIdWithTransportInfo(inValue);
            return retVal.Body.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginResponse Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService.login(Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginRequest request) {
            return base.Channel.login(request);
        }
        
        public string login(string arg0) {
            Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginRequest inValue = new Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginRequest();
            inValue.Body = new Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginRequestBody();
            inValue.Body.arg0 = arg0;
            Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.loginResponse retVal = ((Evlelia.CommonTools.PartsApplyQuery.RmaWebservice.RmaQuereyService)(this)).login(inValue);
            return retVal.Body.@return;
        }
    }
}
