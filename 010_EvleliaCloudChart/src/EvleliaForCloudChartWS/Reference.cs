#pragma warning disable 1591

namespace Evlelia.CloudChart.EvleliaForCloudChartWS {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="TestWSIsRunNormal", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class TestWSIsRunNormalRequest {
        
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader;
        
        public TestWSIsRunNormalRequest() {
        }
        
        public TestWSIsRunNormalRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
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
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 2)]
        public UserInfo userInfo;
        
        public SendEmailRequest() {
        }
        
        public SendEmailRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string receiveEmailAddress, string activateCode, UserInfo userInfo) {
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
        
        public SendEmailWithAttachmentRequest() {
        }
        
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
        
        public SendEmailsWithAttachmentRequest() {
        }
        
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
        
        public SendEmailsWithAttachmentResponse() {
        }
        
        public SendEmailsWithAttachmentResponse(bool SendEmailsWithAttachmentResult) {
            this.SendEmailsWithAttachmentResult = SendEmailsWithAttachmentResult;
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
        
        public GetServerFileFullNameRequest() {
        }
        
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
        
        public GetServerFileFullNameResponse() {
        }
        
        public GetServerFileFullNameResponse(string GetServerFileFullNameResult) {
            this.GetServerFileFullNameResult = GetServerFileFullNameResult;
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
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public byte[] buffer;
        
        public AppendStreamForAttachmentRequest() {
        }
        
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
        
        public AppendStreamForAttachmentResponse() {
        }
        
        public AppendStreamForAttachmentResponse(bool AppendStreamForAttachmentResult) {
            this.AppendStreamForAttachmentResult = AppendStreamForAttachmentResult;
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
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public byte[] buffer;
        
        public WriteStreamForAttachmentRequest() {
        }
        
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
        public bool WriteStreamForAttachmentResult;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string serverFileFullName;
        
        public WriteStreamForAttachmentResponse() {
        }
        
        public WriteStreamForAttachmentResponse(bool WriteStreamForAttachmentResult, string serverFileFullName) {
            this.WriteStreamForAttachmentResult = WriteStreamForAttachmentResult;
            this.serverFileFullName = serverFileFullName;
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
        
        public DeleteAttachmentFromWsServerRequest() {
        }
        
        public DeleteAttachmentFromWsServerRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.serverFileFullName = serverFileFullName;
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
        
        public VerifyAttachmentRequest() {
        }
        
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
        
        public VerifyAttachmentResponse() {
        }
        
        public VerifyAttachmentResponse(bool VerifyAttachmentResult) {
            this.VerifyAttachmentResult = VerifyAttachmentResult;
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
        
        public CheckUserNameIsExistedRequest() {
        }
        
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
        
        public CheckUserNameIsExistedResponse() {
        }
        
        public CheckUserNameIsExistedResponse(bool CheckUserNameIsExistedResult) {
            this.CheckUserNameIsExistedResult = CheckUserNameIsExistedResult;
        }
    }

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
        
        public CheckEmailIsExistedRequest() {
        }
        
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

        public CheckEmailIsExistedResponse() {
        }

        public CheckEmailIsExistedResponse(bool CheckEmailIsExistedResult) {
            this.CheckEmailIsExistedResult = CheckEmailIsExistedResult;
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
        public UserInfo userInfo;
        
        public AddUserRegisterInfoRequest() {
        }
        
        public AddUserRegisterInfoRequest(Evlelia.CloudChart.EvleliaForCloudChartWS.EvleliaSoapHeader EvleliaSoapHeader, UserInfo userInfo) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.userInfo = userInfo;
        }
    }
}

#pragma warning restore 1591
