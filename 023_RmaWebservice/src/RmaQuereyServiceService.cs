namespace RmaWebservice {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("TestRMAData", "1.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RmaQuerySoapBinding", Namespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
    public class RmaQuereyServiceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback queryCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getUserNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback loginOperationCompleted;
        
        private System.Threading.SendOrPostCallback queryRmaListWithTransportInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback queryRmaListWithOutTransportInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback queryRmaDetailByLineIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback queryRmaDetailByReqCodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback queryRmaDetailByReqCodeWithTransportInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback queryRmaDetailByLineIdWithTransportInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getTransportInfoOperationCompleted;
        
        private System.Threading.SendOrPostCallback getWarehouseByUserNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback getInventorypreOperationCompleted;
        
        private System.Threading.SendOrPostCallback getInventorypreCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLocalAgreementOperationCompleted;
        
        private System.Threading.SendOrPostCallback getLocalAgreementCountOperationCompleted;
        
        /// <remarks/>
        public RmaQuereyServiceService() {
            this.Url = "http://rma.vendor.example/spms_outter/services/RmaQuery";
        }
        
        /// <remarks/>
        public event queryCountCompletedEventHandler queryCountCompleted;
        
        /// <remarks/>
        public event getUserNameCompletedEventHandler getUserNameCompleted;
        
        /// <remarks/>
        public event loginCompletedEventHandler loginCompleted;
        
        /// <remarks/>
        public event queryRmaListWithTransportInfoCompletedEventHandler queryRmaListWithTransportInfoCompleted;
        
        /// <remarks/>
        public event queryRmaListWithOutTransportInfoCompletedEventHandler queryRmaListWithOutTransportInfoCompleted;
        
        /// <remarks/>
        public event queryRmaDetailByLineIdCompletedEventHandler queryRmaDetailByLineIdCompleted;
        
        /// <remarks/>
        public event queryRmaDetailByReqCodeCompletedEventHandler queryRmaDetailByReqCodeCompleted;
        
        /// <remarks/>
        public event queryRmaDetailByReqCodeWithTransportInfoCompletedEventHandler queryRmaDetailByReqCodeWithTransportInfoCompleted;
        
        /// <remarks/>
        public event queryRmaDetailByLineIdWithTransportInfoCompletedEventHandler queryRmaDetailByLineIdWithTransportInfoCompleted;
        
        /// <remarks/>
        public event getTransportInfoCompletedEventHandler getTransportInfoCompleted;
        
        /// <remarks/>
        public event getWarehouseByUserNameCompletedEventHandler getWarehouseByUserNameCompleted;
        
        /// <remarks/>
        public event getInventorypreCompletedEventHandler getInventorypreCompleted;
        
        /// <remarks/>
        public event getInventorypreCountCompletedEventHandler getInventorypreCountCompleted;
        
        /// <remarks/>
        public event getLocalAgreementCompletedEventHandler getLocalAgreementCompleted;
        
        /// <remarks/>
        public event getLocalAgreementCountCompletedEventHandler getLocalAgreementCountCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("queryCountReturn")]
        public int queryCount(string param) {
            object[] results = this.Invoke("queryCount", new object[] {
                        param});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void queryCountAsync(string param) {
            this.queryCountAsync(param, null);
        }
        
        /// <remarks/>
        public void queryCountAsync(string param, object userState) {
            if ((this.queryCountOperationCompleted == null)) {
                this.queryCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryCountOperationCompleted);
            }
            this.InvokeAsync("queryCount", new object[] {
                        param}, this.queryCountOperationCompleted, userState);
        }
        
        private void OnqueryCountOperationCompleted(object arg) {
            if ((this.queryCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryCountCompleted(this, new queryCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("getUserNameReturn")]
        public string getUserName(string loginName) {
            object[] results = this.Invoke("getUserName", new object[] {
                        loginName});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getUserNameAsync(string loginName) {
            this.getUserNameAsync(loginName, null);
        }
        
        /// <remarks/>
        public void getUserNameAsync(string loginName, object userState) {
            if ((this.getUserNameOperationCompleted == null)) {
                this.getUserNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetUserNameOperationCompleted);
            }
            this.InvokeAsync("getUserName", new object[] {
                        loginName}, this.getUserNameOperationCompleted, userState);
        }
        
        private void OngetUserNameOperationCompleted(object arg) {
            if ((this.getUserNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getUserNameCompleted(this, new getUserNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("loginReturn")]
        public string login(string param) {
            object[] results = this.Invoke("login", new object[] {
                        param});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void loginAsync(string param) {
            this.loginAsync(param, null);
        }
        
        /// <remarks/>
        public void loginAsync(string param, object userState) {
            if ((this.loginOperationCompleted == null)) {
                this.loginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnloginOperationCompleted);
            }
            this.InvokeAsync("login", new object[] {
                        param}, this.loginOperationCompleted, userState);
        }
        
        private void OnloginOperationCompleted(object arg) {
            if ((this.loginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.loginCompleted(this, new loginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("queryRmaListWithTransportInfoReturn")]
        public string queryRmaListWithTransportInfo(string param) {
            object[] results = this.Invoke("queryRmaListWithTransportInfo", new object[] {
                        param});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void queryRmaListWithTransportInfoAsync(string param) {
            this.queryRmaListWithTransportInfoAsync(param, null);
        }
        
        /// <remarks/>
        public void queryRmaListWithTransportInfoAsync(string param, object userState) {
            if ((this.queryRmaListWithTransportInfoOperationCompleted == null)) {
                this.queryRmaListWithTransportInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryRmaListWithTransportInfoOperationCompleted);
            }
            this.InvokeAsync("queryRmaListWithTransportInfo", new object[] {
                        param}, this.queryRmaListWithTransportInfoOperationCompleted, userState);
        }
        
        private void OnqueryRmaListWithTransportInfoOperationCompleted(object arg) {
            if ((this.queryRmaListWithTransportInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryRmaListWithTransportInfoCompleted(this, new queryRmaListWithTransportInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("queryRmaListWithOutTransportInfoReturn")]
        public string queryRmaListWithOutTransportInfo(string param) {
            object[] results = this.Invoke("queryRmaListWithOutTransportInfo", new object[] {
                        param});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void queryRmaListWithOutTransportInfoAsync(string param) {
            this.queryRmaListWithOutTransportInfoAsync(param, null);
        }
        
        /// <remarks/>
        public void queryRmaListWithOutTransportInfoAsync(string param, object userState) {
            if ((this.queryRmaListWithOutTransportInfoOperationCompleted == null)) {
                this.queryRmaListWithOutTransportInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryRmaListWithOutTransportInfoOperationCompleted);
            }
            this.InvokeAsync("queryRmaListWithOutTransportInfo", new object[] {
                        param}, this.queryRmaListWithOutTransportInfoOperationCompleted, userState);
        }
        
        private void OnqueryRmaListWithOutTransportInfoOperationCompleted(object arg) {
            if ((this.queryRmaListWithOutTransportInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryRmaListWithOutTransportInfoCompleted(this, new queryRmaListWithOutTransportInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("queryRmaDetailByLineIdReturn")]
        public string queryRmaDetailByLineId(string line_id) {
            object[] results = this.Invoke("queryRmaDetailByLineId", new object[] {
                        line_id});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void queryRmaDetailByLineIdAsync(string line_id) {
            this.queryRmaDetailByLineIdAsync(line_id, null);
        }
        
        /// <remarks/>
        public void queryRmaDetailByLineIdAsync(string line_id, object userState) {
            if ((this.queryRmaDetailByLineIdOperationCompleted == null)) {
                this.queryRmaDetailByLineIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryRmaDetailByLineIdOperationCompleted);
            }
            this.InvokeAsync("queryRmaDetailByLineId", new object[] {
                        line_id}, this.queryRmaDetailByLineIdOperationCompleted, userState);
        }
        
        private void OnqueryRmaDetailByLineIdOperationCompleted(object arg) {
            if ((this.queryRmaDetailByLineIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryRmaDetailByLineIdCompleted(this, new queryRmaDetailByLineIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("queryRmaDetailByReqCodeReturn")]
        public string queryRmaDetailByReqCode(string req_code) {
            object[] results = this.Invoke("queryRmaDetailByReqCode", new object[] {
                        req_code});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void queryRmaDetailByReqCodeAsync(string req_code) {
            this.queryRmaDetailByReqCodeAsync(req_code, null);
        }
        
        /// <remarks/>
        public void queryRmaDetailByReqCodeAsync(string req_code, object userState) {
            if ((this.queryRmaDetailByReqCodeOperationCompleted == null)) {
                this.queryRmaDetailByReqCodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryRmaDetailByReqCodeOperationCompleted);
            }
            this.InvokeAsync("queryRmaDetailByReqCode", new object[] {
                        req_code}, this.queryRmaDetailByReqCodeOperationCompleted, userState);
        }
        
        private void OnqueryRmaDetailByReqCodeOperationCompleted(object arg) {
            if ((this.queryRmaDetailByReqCodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryRmaDetailByReqCodeCompleted(this, new queryRmaDetailByReqCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("queryRmaDetailByReqCodeWithTransportInfoReturn")]
        public string queryRmaDetailByReqCodeWithTransportInfo(string req_code) {
            object[] results = this.Invoke("queryRmaDetailByReqCodeWithTransportInfo", new object[] {
                        req_code});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void queryRmaDetailByReqCodeWithTransportInfoAsync(string req_code) {
            this.queryRmaDetailByReqCodeWithTransportInfoAsync(req_code, null);
        }
        
        /// <remarks/>
        public void queryRmaDetailByReqCodeWithTransportInfoAsync(string req_code, object userState) {
            if ((this.queryRmaDetailByReqCodeWithTransportInfoOperationCompleted == null)) {
                this.queryRmaDetailByReqCodeWithTransportInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryRmaDetailByReqCodeWithTransportInfoOperationCompleted);
            }
            this.InvokeAsync("queryRmaDetailByReqCodeWithTransportInfo", new object[] {
                        req_code}, this.queryRmaDetailByReqCodeWithTransportInfoOperationCompleted, userState);
        }
        
        private void OnqueryRmaDetailByReqCodeWithTransportInfoOperationCompleted(object arg) {
            if ((this.queryRmaDetailByReqCodeWithTransportInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryRmaDetailByReqCodeWithTransportInfoCompleted(this, new queryRmaDetailByReqCodeWithTransportInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("queryRmaDetailByLineIdWithTransportInfoReturn")]
        public string queryRmaDetailByLineIdWithTransportInfo(string line_id) {
            object[] results = this.Invoke("queryRmaDetailByLineIdWithTransportInfo", new object[] {
                        line_id});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void queryRmaDetailByLineIdWithTransportInfoAsync(string line_id) {
            this.queryRmaDetailByLineIdWithTransportInfoAsync(line_id, null);
        }
        
        /// <remarks/>
        public void queryRmaDetailByLineIdWithTransportInfoAsync(string line_id, object userState) {
            if ((this.queryRmaDetailByLineIdWithTransportInfoOperationCompleted == null)) {
                this.queryRmaDetailByLineIdWithTransportInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryRmaDetailByLineIdWithTransportInfoOperationCompleted);
            }
            this.InvokeAsync("queryRmaDetailByLineIdWithTransportInfo", new object[] {
                        line_id}, this.queryRmaDetailByLineIdWithTransportInfoOperationCompleted, userState);
        }
        
        private void OnqueryRmaDetailByLineIdWithTransportInfoOperationCompleted(object arg) {
            if ((this.queryRmaDetailByLineIdWithTransportInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryRmaDetailByLineIdWithTransportInfoCompleted(this, new queryRmaDetailByLineIdWithTransportInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("getTransportInfoReturn")]
        public string getTransportInfo(string param) {
            object[] results = this.Invoke("getTransportInfo", new object[] {
                        param});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getTransportInfoAsync(string param) {
            this.getTransportInfoAsync(param, null);
        }
        
        /// <remarks/>
        public void getTransportInfoAsync(string param, object userState) {
            if ((this.getTransportInfoOperationCompleted == null)) {
                this.getTransportInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTransportInfoOperationCompleted);
            }
            this.InvokeAsync("getTransportInfo", new object[] {
                        param}, this.getTransportInfoOperationCompleted, userState);
        }
        
        private void OngetTransportInfoOperationCompleted(object arg) {
            if ((this.getTransportInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getTransportInfoCompleted(this, new getTransportInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("getWarehouseByUserNameReturn")]
        public string getWarehouseByUserName(string loginName) {
            object[] results = this.Invoke("getWarehouseByUserName", new object[] {
                        loginName});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getWarehouseByUserNameAsync(string loginName) {
            this.getWarehouseByUserNameAsync(loginName, null);
        }
        
        /// <remarks/>
        public void getWarehouseByUserNameAsync(string loginName, object userState) {
            if ((this.getWarehouseByUserNameOperationCompleted == null)) {
                this.getWarehouseByUserNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetWarehouseByUserNameOperationCompleted);
            }
            this.InvokeAsync("getWarehouseByUserName", new object[] {
                        loginName}, this.getWarehouseByUserNameOperationCompleted, userState);
        }
        
        private void OngetWarehouseByUserNameOperationCompleted(object arg) {
            if ((this.getWarehouseByUserNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getWarehouseByUserNameCompleted(this, new getWarehouseByUserNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("getInventorypreReturn")]
        public string getInventorypre(string param) {
            object[] results = this.Invoke("getInventorypre", new object[] {
                        param});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getInventorypreAsync(string param) {
            this.getInventorypreAsync(param, null);
        }
        
        /// <remarks/>
        public void getInventorypreAsync(string param, object userState) {
            if ((this.getInventorypreOperationCompleted == null)) {
                this.getInventorypreOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetInventorypreOperationCompleted);
            }
            this.InvokeAsync("getInventorypre", new object[] {
                        param}, this.getInventorypreOperationCompleted, userState);
        }
        
        private void OngetInventorypreOperationCompleted(object arg) {
            if ((this.getInventorypreCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getInventorypreCompleted(this, new getInventorypreCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("getInventorypreCountReturn")]
        public int getInventorypreCount(string param) {
            object[] results = this.Invoke("getInventorypreCount", new object[] {
                        param});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void getInventorypreCountAsync(string param) {
            this.getInventorypreCountAsync(param, null);
        }
        
        /// <remarks/>
        public void getInventorypreCountAsync(string param, object userState) {
            if ((this.getInventorypreCountOperationCompleted == null)) {
                this.getInventorypreCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetInventorypreCountOperationCompleted);
            }
            this.InvokeAsync("getInventorypreCount", new object[] {
                        param}, this.getInventorypreCountOperationCompleted, userState);
        }
        
        private void OngetInventorypreCountOperationCompleted(object arg) {
            if ((this.getInventorypreCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getInventorypreCountCompleted(this, new getInventorypreCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("getLocalAgreementReturn")]
        public string getLocalAgreement(string param) {
            object[] results = this.Invoke("getLocalAgreement", new object[] {
                        param});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getLocalAgreementAsync(string param) {
            this.getLocalAgreementAsync(param, null);
        }
        
        /// <remarks/>
        public void getLocalAgreementAsync(string param, object userState) {
            if ((this.getLocalAgreementOperationCompleted == null)) {
                this.getLocalAgreementOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLocalAgreementOperationCompleted);
            }
            this.InvokeAsync("getLocalAgreement", new object[] {
                        param}, this.getLocalAgreementOperationCompleted, userState);
        }
        
        private void OngetLocalAgreementOperationCompleted(object arg) {
            if ((this.getLocalAgreementCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLocalAgreementCompleted(this, new getLocalAgreementCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://webservice.spms.vendor.example", ResponseNamespace="http://rma.vendor.example/spms_outter/services/RmaQuery")]
        [return: System.Xml.Serialization.SoapElementAttribute("getLocalAgreementCountReturn")]
        public int getLocalAgreementCount(string param) {
            object[] results = this.Invoke("getLocalAgreementCount", new object[] {
                        param});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void getLocalAgreementCountAsync(string param) {
            this.getLocalAgreementCountAsync(param, null);
        }
        
        /// <remarks/>
        public void getLocalAgreementCountAsync(string param, object userState) {
            if ((this.getLocalAgreementCountOperationCompleted == null)) {
                this.getLocalAgreementCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetLocalAgreementCountOperationCompleted);
            }
            this.InvokeAsync("getLocalAgreementCount", new object[] {
                        param}, this.getLocalAgreementCountOperationCompleted, userState);
        }
        
        private void OngetLocalAgreementCountOperationCompleted(object arg) {
            if ((this.getLocalAgreementCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getLocalAgreementCountCompleted(this, new getLocalAgreementCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
