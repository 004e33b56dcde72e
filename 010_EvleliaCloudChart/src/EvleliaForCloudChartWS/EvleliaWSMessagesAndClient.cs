namespace Evlelia.CloudChart.EvleliaForCloudChartWS {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckEmailIsExisted", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckEmailIsExistedRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string emailAddress;
        
        /// <remarks/>
        public CheckEmailIsExistedRequest() {
        }
        
        /// <remarks/>
        public CheckEmailIsExistedRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string emailAddress) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.emailAddress = emailAddress;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckEmailIsExistedResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckEmailIsExistedResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool CheckEmailIsExistedResult;
        
        /// <remarks/>
        public CheckEmailIsExistedResponse() {
        }
        
        /// <remarks/>
        public CheckEmailIsExistedResponse(bool CheckEmailIsExistedResult) {
            this.CheckEmailIsExistedResult = CheckEmailIsExistedResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckUserNameIsExisted", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckUserNameIsExistedRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string userName;
        
        /// <remarks/>
        public CheckUserNameIsExistedRequest() {
        }
        
        /// <remarks/>
        public CheckUserNameIsExistedRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string userName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.userName = userName;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckUserNameIsExistedResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckUserNameIsExistedResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool CheckUserNameIsExistedResult;
        
        /// <remarks/>
        public CheckUserNameIsExistedResponse() {
        }
        
        /// <remarks/>
        public CheckUserNameIsExistedResponse(bool CheckUserNameIsExistedResult) {
            this.CheckUserNameIsExistedResult = CheckUserNameIsExistedResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VerifyAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class VerifyAttachmentRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string serverFileFullName;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string md5;
        
        /// <remarks/>
        public VerifyAttachmentRequest() {
        }
        
        /// <remarks/>
        public VerifyAttachmentRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, string md5) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.serverFileFullName = serverFileFullName;
            this.md5 = md5;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VerifyAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class VerifyAttachmentResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool VerifyAttachmentResult;
        
        /// <remarks/>
        public VerifyAttachmentResponse() {
        }
        
        /// <remarks/>
        public VerifyAttachmentResponse(bool VerifyAttachmentResult) {
            this.VerifyAttachmentResult = VerifyAttachmentResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteAttachmentFromWsServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DeleteAttachmentFromWsServerRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string serverFileFullName;
        
        /// <remarks/>
        public DeleteAttachmentFromWsServerRequest() {
        }
        
        /// <remarks/>
        public DeleteAttachmentFromWsServerRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.serverFileFullName = serverFileFullName;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteAttachmentFromWsServerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DeleteAttachmentFromWsServerResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool DeleteAttachmentFromWsServerResult;
        
        /// <remarks/>
        public DeleteAttachmentFromWsServerResponse() {
        }
        
        /// <remarks/>
        public DeleteAttachmentFromWsServerResponse(bool DeleteAttachmentFromWsServerResult) {
            this.DeleteAttachmentFromWsServerResult = DeleteAttachmentFromWsServerResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WriteStreamForAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class WriteStreamForAttachmentRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string fileNameWithGuid;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] buffer;
        
        /// <remarks/>
        public WriteStreamForAttachmentRequest() {
        }
        
        /// <remarks/>
        public WriteStreamForAttachmentRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string fileNameWithGuid, byte[] buffer) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.fileNameWithGuid = fileNameWithGuid;
            this.buffer = buffer;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WriteStreamForAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class WriteStreamForAttachmentResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string serverFileFullName;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public bool WriteStreamForAttachmentResult;
        
        /// <remarks/>
        public WriteStreamForAttachmentResponse() {
        }
        
        /// <remarks/>
        public WriteStreamForAttachmentResponse(string serverFileFullName, bool WriteStreamForAttachmentResult) {
            this.serverFileFullName = serverFileFullName;
            this.WriteStreamForAttachmentResult = WriteStreamForAttachmentResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AppendStreamForAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AppendStreamForAttachmentRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string serverFileFullName;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] buffer;
        
        /// <remarks/>
        public AppendStreamForAttachmentRequest() {
        }
        
        /// <remarks/>
        public AppendStreamForAttachmentRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, byte[] buffer) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.serverFileFullName = serverFileFullName;
            this.buffer = buffer;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AppendStreamForAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AppendStreamForAttachmentResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool AppendStreamForAttachmentResult;
        
        /// <remarks/>
        public AppendStreamForAttachmentResponse() {
        }
        
        /// <remarks/>
        public AppendStreamForAttachmentResponse(bool AppendStreamForAttachmentResult) {
            this.AppendStreamForAttachmentResult = AppendStreamForAttachmentResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetServerFileFullName", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetServerFileFullNameRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string attachmentFullName;
        
        /// <remarks/>
        public GetServerFileFullNameRequest() {
        }
        
        /// <remarks/>
        public GetServerFileFullNameRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string attachmentFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.attachmentFullName = attachmentFullName;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetServerFileFullNameResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetServerFileFullNameResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetServerFileFullNameResult;
        
        /// <remarks/>
        public GetServerFileFullNameResponse() {
        }
        
        /// <remarks/>
        public GetServerFileFullNameResponse(string GetServerFileFullNameResult) {
            this.GetServerFileFullNameResult = GetServerFileFullNameResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailsWithAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SendEmailsWithAttachmentRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string senderEmailAddress;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string receiveEmailAddress;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string emailTitle;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string emailBody;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string serverFileFullName;
        
        /// <remarks/>
        public SendEmailsWithAttachmentRequest() {
        }
        
        /// <remarks/>
        public SendEmailsWithAttachmentRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string receiveEmailAddress, string emailTitle, string emailBody, string serverFileFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.senderEmailAddress = senderEmailAddress;
            this.receiveEmailAddress = receiveEmailAddress;
            this.emailTitle = emailTitle;
            this.emailBody = emailBody;
            this.serverFileFullName = serverFileFullName;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailsWithAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SendEmailsWithAttachmentResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool SendEmailsWithAttachmentResult;
        
        /// <remarks/>
        public SendEmailsWithAttachmentResponse() {
        }
        
        /// <remarks/>
        public SendEmailsWithAttachmentResponse(bool SendEmailsWithAttachmentResult) {
            this.SendEmailsWithAttachmentResult = SendEmailsWithAttachmentResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailWithAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SendEmailWithAttachmentRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string senderEmailAddress;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailTitle;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string emailBody;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string serverFileFullName;
        
        /// <remarks/>
        public SendEmailWithAttachmentRequest() {
        }
        
        /// <remarks/>
        public SendEmailWithAttachmentRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string emailTitle, string emailBody, string serverFileFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.senderEmailAddress = senderEmailAddress;
            this.emailTitle = emailTitle;
            this.emailBody = emailBody;
            this.serverFileFullName = serverFileFullName;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailWithAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SendEmailWithAttachmentResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool SendEmailWithAttachmentResult;
        
        /// <remarks/>
        public SendEmailWithAttachmentResponse() {
        }
        
        /// <remarks/>
        public SendEmailWithAttachmentResponse(bool SendEmailWithAttachmentResult) {
            this.SendEmailWithAttachmentResult = SendEmailWithAttachmentResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmail", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SendEmailRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string receiveEmailAddress;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string activateCode;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.UserInfo userInfo;
        
        /// <remarks/>
        public SendEmailRequest() {
        }
        
        /// <remarks/>
        public SendEmailRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string receiveEmailAddress, string activateCode, Evlelia.CloudChart.EvleliaForCloudChartWS.UserInfo userInfo) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.receiveEmailAddress = receiveEmailAddress;
            this.activateCode = activateCode;
            this.userInfo = userInfo;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SendEmailResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool SendEmailResult;
        
        /// <remarks/>
        public SendEmailResponse() {
        }
        
        /// <remarks/>
        public SendEmailResponse(bool SendEmailResult) {
            this.SendEmailResult = SendEmailResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TestWSIsRunNormal", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TestWSIsRunNormalRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        public TestWSIsRunNormalRequest() {
        }
        
        /// <remarks/>
        public TestWSIsRunNormalRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TestWSIsRunNormalResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TestWSIsRunNormalResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool TestWSIsRunNormalResult;
        
        /// <remarks/>
        public TestWSIsRunNormalResponse() {
        }
        
        /// <remarks/>
        public TestWSIsRunNormalResponse(bool TestWSIsRunNormalResult) {
            this.TestWSIsRunNormalResult = TestWSIsRunNormalResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddUserRegisterInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AddUserRegisterInfoRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.UserInfo userInfo;
        
        /// <remarks/>
        public AddUserRegisterInfoRequest() {
        }
        
        /// <remarks/>
        public AddUserRegisterInfoRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.CloudChart.EvleliaForCloudChartWS.UserInfo userInfo) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.userInfo = userInfo;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddUserRegisterInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AddUserRegisterInfoResponse {
        
        /// <remarks/>
        public AddUserRegisterInfoResponse() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddActivateInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AddActivateInfoRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.ActivateInfo activateInfo;
        
        /// <remarks/>
        public AddActivateInfoRequest() {
        }
        
        /// <remarks/>
        public AddActivateInfoRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.CloudChart.EvleliaForCloudChartWS.ActivateInfo activateInfo) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.activateInfo = activateInfo;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddActivateInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AddActivateInfoResponse {
        
        /// <remarks/>
        public AddActivateInfoResponse() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AgentEngineerLogin", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AgentEngineerLoginRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string EngineerID;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string EngineerPassWord;
        
        /// <remarks/>
        public AgentEngineerLoginRequest() {
        }
        
        /// <remarks/>
        public AgentEngineerLoginRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string EngineerID, string EngineerPassWord) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.EngineerID = EngineerID;
            this.EngineerPassWord = EngineerPassWord;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AgentEngineerLoginResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AgentEngineerLoginResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool AgentEngineerLoginResult;
        
        /// <remarks/>
        public AgentEngineerLoginResponse() {
        }
        
        /// <remarks/>
        public AgentEngineerLoginResponse(bool AgentEngineerLoginResult) {
            this.AgentEngineerLoginResult = AgentEngineerLoginResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateUserData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateUserDataRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string xmlData;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string tableName;
        
        /// <remarks/>
        public UpdateUserDataRequest() {
        }
        
        /// <remarks/>
        public UpdateUserDataRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string xmlData, string tableName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.xmlData = xmlData;
            this.tableName = tableName;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateUserDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateUserDataResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool UpdateUserDataResult;
        
        /// <remarks/>
        public UpdateUserDataResponse() {
        }
        
        /// <remarks/>
        public UpdateUserDataResponse(bool UpdateUserDataResult) {
            this.UpdateUserDataResult = UpdateUserDataResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUserDataRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string accountType;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string tbName;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string startTime;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string endTime;
        
        /// <remarks/>
        public GetUserDataRequest() {
        }
        
        /// <remarks/>
        public GetUserDataRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string accountType, string tbName, string startTime, string endTime) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.accountType = accountType;
            this.tbName = tbName;
            this.startTime = startTime;
            this.endTime = endTime;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetUserDataResponse {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetUserDataResult;
        
        /// <remarks/>
        public GetUserDataResponse() {
        }
        
        /// <remarks/>
        public GetUserDataResponse(string GetUserDataResult) {
            this.GetUserDataResult = GetUserDataResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface EvleliaWSSoapChannel : Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap, System.ServiceModel.IClientChannel {
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EvleliaWSSoapClient : System.ServiceModel.ClientBase<Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap>, Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap {
        
        /// <remarks/>
        public EvleliaWSSoapClient() {
        }
        
        /// <remarks/>
        public EvleliaWSSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <remarks/>
        public EvleliaWSSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public EvleliaWSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <remarks/>
        public EvleliaWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.TestWSIsRunNormalResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.TestWSIsRunNormal(Evlelia.CloudChart.EvleliaForCloudChartWS.TestWSIsRunNormalRequest request) {
            return base.Channel.TestWSIsRunNormal(request);
        }
        
        /// <remarks/>
        public bool TestWSIsRunNormal(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.TestWSIsRunNormalRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.TestWSIsRunNormalRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            Evlelia.CloudChart.EvleliaForCloudChartWS.TestWSIsRunNormalResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).TestWSIsRunNormal(inValue);
            return retVal.TestWSIsRunNormalResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.SendEmail(Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailRequest request) {
            return base.Channel.SendEmail(request);
        }
        
        /// <remarks/>
        public bool SendEmail(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string receiveEmailAddress, string activateCode, Evlelia.CloudChart.EvleliaForCloudChartWS.UserInfo userInfo) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.receiveEmailAddress = receiveEmailAddress;
            inValue.activateCode = activateCode;
            inValue.userInfo = userInfo;
            Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).SendEmail(inValue);
            return retVal.SendEmailResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailWithAttachmentResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.SendEmailWithAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailWithAttachmentRequest request) {
            return base.Channel.SendEmailWithAttachment(request);
        }
        
        /// <remarks/>
        public bool SendEmailWithAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string emailTitle, string emailBody, string serverFileFullName) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailWithAttachmentRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailWithAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.senderEmailAddress = senderEmailAddress;
            inValue.emailTitle = emailTitle;
            inValue.emailBody = emailBody;
            inValue.serverFileFullName = serverFileFullName;
            Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailWithAttachmentResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).SendEmailWithAttachment(inValue);
            return retVal.SendEmailWithAttachmentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailsWithAttachmentResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.SendEmailsWithAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailsWithAttachmentRequest request) {
            return base.Channel.SendEmailsWithAttachment(request);
        }
        
        /// <remarks/>
        public bool SendEmailsWithAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string receiveEmailAddress, string emailTitle, string emailBody, string serverFileFullName) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailsWithAttachmentRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailsWithAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.senderEmailAddress = senderEmailAddress;
            inValue.receiveEmailAddress = receiveEmailAddress;
            inValue.emailTitle = emailTitle;
            inValue.emailBody = emailBody;
            inValue.serverFileFullName = serverFileFullName;
            Evlelia.CloudChart.EvleliaForCloudChartWS.SendEmailsWithAttachmentResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).SendEmailsWithAttachment(inValue);
            return retVal.SendEmailsWithAttachmentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.GetServerFileFullNameResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.GetServerFileFullName(Evlelia.CloudChart.EvleliaForCloudChartWS.GetServerFileFullNameRequest request) {
            return base.Channel.GetServerFileFullName(request);
        }
        
        /// <remarks/>
        public string GetServerFileFullName(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string attachmentFullName) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.GetServerFileFullNameRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.GetServerFileFullNameRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.attachmentFullName = attachmentFullName;
            Evlelia.CloudChart.EvleliaForCloudChartWS.GetServerFileFullNameResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).GetServerFileFullName(inValue);
            return retVal.GetServerFileFullNameResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.AppendStreamForAttachmentResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.AppendStreamForAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.AppendStreamForAttachmentRequest request) {
            return base.Channel.AppendStreamForAttachment(request);
        }
        
        /// <remarks/>
        public bool AppendStreamForAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, byte[] buffer) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.AppendStreamForAttachmentRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.AppendStreamForAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.serverFileFullName = serverFileFullName;
            inValue.buffer = buffer;
            Evlelia.CloudChart.EvleliaForCloudChartWS.AppendStreamForAttachmentResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).AppendStreamForAttachment(inValue);
            return retVal.AppendStreamForAttachmentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.WriteStreamForAttachmentResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.WriteStreamForAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.WriteStreamForAttachmentRequest request) {
            return base.Channel.WriteStreamForAttachment(request);
        }
        
        /// <remarks/>
        public bool WriteStreamForAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string fileNameWithGuid, byte[] buffer, out string serverFileFullName) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.WriteStreamForAttachmentRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.WriteStreamForAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.fileNameWithGuid = fileNameWithGuid;
            inValue.buffer = buffer;
            Evlelia.CloudChart.EvleliaForCloudChartWS.WriteStreamForAttachmentResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).WriteStreamForAttachment(inValue);
            serverFileFullName = retVal.serverFileFullName;
            return retVal.WriteStreamForAttachmentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.DeleteAttachmentFromWsServerResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.DeleteAttachmentFromWsServer(Evlelia.CloudChart.EvleliaForCloudChartWS.DeleteAttachmentFromWsServerRequest request) {
            return base.Channel.DeleteAttachmentFromWsServer(request);
        }
        
        /// <remarks/>
        public bool DeleteAttachmentFromWsServer(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.DeleteAttachmentFromWsServerRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.DeleteAttachmentFromWsServerRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.serverFileFullName = serverFileFullName;
            Evlelia.CloudChart.EvleliaForCloudChartWS.DeleteAttachmentFromWsServerResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).DeleteAttachmentFromWsServer(inValue);
            return retVal.DeleteAttachmentFromWsServerResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.VerifyAttachmentResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.VerifyAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.VerifyAttachmentRequest request) {
            return base.Channel.VerifyAttachment(request);
        }
        
        /// <remarks/>
        public bool VerifyAttachment(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, string md5) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.VerifyAttachmentRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.VerifyAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.serverFileFullName = serverFileFullName;
            inValue.md5 = md5;
            Evlelia.CloudChart.EvleliaForCloudChartWS.VerifyAttachmentResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).VerifyAttachment(inValue);
            return retVal.VerifyAttachmentResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.CheckUserNameIsExistedResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.CheckUserNameIsExisted(Evlelia.CloudChart.EvleliaForCloudChartWS.CheckUserNameIsExistedRequest request) {
            return base.Channel.CheckUserNameIsExisted(request);
        }
        
        /// <remarks/>
        public bool CheckUserNameIsExisted(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string userName) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.CheckUserNameIsExistedRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.CheckUserNameIsExistedRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.userName = userName;
            Evlelia.CloudChart.EvleliaForCloudChartWS.CheckUserNameIsExistedResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).CheckUserNameIsExisted(inValue);
            return retVal.CheckUserNameIsExistedResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.CheckEmailIsExistedResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.CheckEmailIsExisted(Evlelia.CloudChart.EvleliaForCloudChartWS.CheckEmailIsExistedRequest request) {
            return base.Channel.CheckEmailIsExisted(request);
        }
        
        /// <remarks/>
        public bool CheckEmailIsExisted(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string emailAddress) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.CheckEmailIsExistedRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.CheckEmailIsExistedRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.emailAddress = emailAddress;
            Evlelia.CloudChart.EvleliaForCloudChartWS.CheckEmailIsExistedResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).CheckEmailIsExisted(inValue);
            return retVal.CheckEmailIsExistedResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.AddUserRegisterInfoResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.AddUserRegisterInfo(Evlelia.CloudChart.EvleliaForCloudChartWS.AddUserRegisterInfoRequest request) {
            return base.Channel.AddUserRegisterInfo(request);
        }
        
        /// <remarks/>
        public void AddUserRegisterInfo(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.CloudChart.EvleliaForCloudChartWS.UserInfo userInfo) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.AddUserRegisterInfoRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.AddUserRegisterInfoRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.userInfo = userInfo;
            ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).AddUserRegisterInfo(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.AddActivateInfoResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.AddActivateInfo(Evlelia.CloudChart.EvleliaForCloudChartWS.AddActivateInfoRequest request) {
            return base.Channel.AddActivateInfo(request);
        }
        
        /// <remarks/>
        public void AddActivateInfo(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.CloudChart.EvleliaForCloudChartWS.ActivateInfo activateInfo) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.AddActivateInfoRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.AddActivateInfoRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.activateInfo = activateInfo;
            ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).AddActivateInfo(inValue);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.AgentEngineerLoginResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.AgentEngineerLogin(Evlelia.CloudChart.EvleliaForCloudChartWS.AgentEngineerLoginRequest request) {
            return base.Channel.AgentEngineerLogin(request);
        }
        
        /// <remarks/>
        public bool AgentEngineerLogin(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string EngineerID, string EngineerPassWord) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.AgentEngineerLoginRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.AgentEngineerLoginRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.EngineerID = EngineerID;
            inValue.EngineerPassWord = EngineerPassWord;
            Evlelia.CloudChart.EvleliaForCloudChartWS.AgentEngineerLoginResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).AgentEngineerLogin(inValue);
            return retVal.AgentEngineerLoginResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.UpdateUserDataResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.UpdateUserData(Evlelia.CloudChart.EvleliaForCloudChartWS.UpdateUserDataRequest request) {
            return base.Channel.UpdateUserData(request);
        }
        
        /// <remarks/>
        public bool UpdateUserData(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string xmlData, string tableName) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.UpdateUserDataRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.UpdateUserDataRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.xmlData = xmlData;
            inValue.tableName = tableName;
            Evlelia.CloudChart.EvleliaForCloudChartWS.UpdateUserDataResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).UpdateUserData(inValue);
            return retVal.UpdateUserDataResult;
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.CloudChart.EvleliaForCloudChartWS.GetUserDataResponse Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap.GetUserData(Evlelia.CloudChart.EvleliaForCloudChartWS.GetUserDataRequest request) {
            return base.Channel.GetUserData(request);
        }
        
        /// <remarks/>
        public string GetUserData(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string accountType, string tbName, string startTime, string endTime) {
            Evlelia.CloudChart.EvleliaForCloudChartWS.GetUserDataRequest inValue = new Evlelia.CloudChart.EvleliaForCloudChartWS.GetUserDataRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.accountType = accountType;
            inValue.tbName = tbName;
            inValue.startTime = startTime;
            inValue.endTime = endTime;
            Evlelia.CloudChart.EvleliaForCloudChartWS.GetUserDataResponse retVal = ((Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaWSSoap)(this)).GetUserData(inValue);
            return retVal.GetUserDataResult;
        }
    }
}
