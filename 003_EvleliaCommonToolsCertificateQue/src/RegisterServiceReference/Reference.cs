namespace Evlelia.CommonTools.CertificateQuery.RegisterServiceReference {

    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailToSbWithAtt", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SendEmailToSbWithAttRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string senderEmailAddress;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string[] receiverList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string emailTitle;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string emailBody;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string[] list;
        
        public SendEmailToSbWithAttRequest() {
        }
        
        public SendEmailToSbWithAttRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string[] receiverList, string emailTitle, string emailBody, string[] list) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.senderEmailAddress = senderEmailAddress;
            this.receiverList = receiverList;
            this.emailTitle = emailTitle;
            this.emailBody = emailBody;
            this.list = list;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailToSbWithAttResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SendEmailToSbWithAttResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool SendEmailToSbWithAttResult;
        
        public SendEmailToSbWithAttResponse() {
        }
        
        public SendEmailToSbWithAttResponse(bool SendEmailToSbWithAttResult) {
            this.SendEmailToSbWithAttResult = SendEmailToSbWithAttResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailsWithAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SendEmailsWithAttachmentRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string senderEmailAddress;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string receiveEmailAddress;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string emailTitle;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string emailBody;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string serverFileFullName;
        
        public SendEmailsWithAttachmentRequest() {
        }
        
        public SendEmailsWithAttachmentRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string receiveEmailAddress, string emailTitle, string emailBody, string serverFileFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.senderEmailAddress = senderEmailAddress;
            this.receiveEmailAddress = receiveEmailAddress;
            this.emailTitle = emailTitle;
            this.emailBody = emailBody;
            this.serverFileFullName = serverFileFullName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SendEmailsWithAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class SendEmailsWithAttachmentResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool SendEmailsWithAttachmentResult;
        
        public SendEmailsWithAttachmentResponse() {
        }
        
        public SendEmailsWithAttachmentResponse(bool SendEmailsWithAttachmentResult) {
            this.SendEmailsWithAttachmentResult = SendEmailsWithAttachmentResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetServerFileFullName", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetServerFileFullNameRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string attachmentFullName;
        
        public GetServerFileFullNameRequest() {
        }
        
        public GetServerFileFullNameRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string attachmentFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.attachmentFullName = attachmentFullName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetServerFileFullNameResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetServerFileFullNameResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetServerFileFullNameResult;
        
        public GetServerFileFullNameResponse() {
        }
        
        public GetServerFileFullNameResponse(string GetServerFileFullNameResult) {
            this.GetServerFileFullNameResult = GetServerFileFullNameResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AppendStreamForAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AppendStreamForAttachmentRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string serverFileFullName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] buffer;
        
        public AppendStreamForAttachmentRequest() {
        }
        
        public AppendStreamForAttachmentRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, byte[] buffer) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.serverFileFullName = serverFileFullName;
            this.buffer = buffer;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AppendStreamForAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class AppendStreamForAttachmentResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool AppendStreamForAttachmentResult;
        
        public AppendStreamForAttachmentResponse() {
        }
        
        public AppendStreamForAttachmentResponse(bool AppendStreamForAttachmentResult) {
            this.AppendStreamForAttachmentResult = AppendStreamForAttachmentResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="WriteStreamForAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class WriteStreamForAttachmentRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string fileNameWithGuid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] buffer;
        
        public WriteStreamForAttachmentRequest() {
        }
        
        public WriteStreamForAttachmentRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string fileNameWithGuid, byte[] buffer) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.fileNameWithGuid = fileNameWithGuid;
            this.buffer = buffer;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="WriteStreamForAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class WriteStreamForAttachmentResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool WriteStreamForAttachmentResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string serverFileFullName;
        
        public WriteStreamForAttachmentResponse() {
        }
        
        public WriteStreamForAttachmentResponse(bool WriteStreamForAttachmentResult, string serverFileFullName) {
            this.WriteStreamForAttachmentResult = WriteStreamForAttachmentResult;
            this.serverFileFullName = serverFileFullName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteAttachmentFromWsServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DeleteAttachmentFromWsServerRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string serverFileFullName;
        
        public DeleteAttachmentFromWsServerRequest() {
        }
        
        public DeleteAttachmentFromWsServerRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.serverFileFullName = serverFileFullName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteAttachmentFromWsServerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class DeleteAttachmentFromWsServerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool DeleteAttachmentFromWsServerResult;
        
        public DeleteAttachmentFromWsServerResponse() {
        }
        
        public DeleteAttachmentFromWsServerResponse(bool DeleteAttachmentFromWsServerResult) {
            this.DeleteAttachmentFromWsServerResult = DeleteAttachmentFromWsServerResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="VerifyAttachment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class VerifyAttachmentRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string serverFileFullName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string md5;
        
        public VerifyAttachmentRequest() {
        }
        
        public VerifyAttachmentRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, string md5) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.serverFileFullName = serverFileFullName;
            this.md5 = md5;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="VerifyAttachmentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class VerifyAttachmentResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool VerifyAttachmentResult;
        
        public VerifyAttachmentResponse() {
        }
        
        public VerifyAttachmentResponse(bool VerifyAttachmentResult) {
            this.VerifyAttachmentResult = VerifyAttachmentResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckUserNameIsExisted", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class CheckUserNameIsExistedRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string userName;
        
        public CheckUserNameIsExistedRequest() {
        }
        
        public CheckUserNameIsExistedRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string userName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.userName = userName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckUserNameIsExistedResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class CheckUserNameIsExistedResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool CheckUserNameIsExistedResult;
        
        public CheckUserNameIsExistedResponse() {
        }
        
        public CheckUserNameIsExistedResponse(bool CheckUserNameIsExistedResult) {
            this.CheckUserNameIsExistedResult = CheckUserNameIsExistedResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckEmailIsExisted", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class CheckEmailIsExistedRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string emailAddress;
        
        public CheckEmailIsExistedRequest() {
        }
        
        public CheckEmailIsExistedRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string emailAddress) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.emailAddress = emailAddress;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckEmailIsExistedResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class CheckEmailIsExistedResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool CheckEmailIsExistedResult;
        
        public CheckEmailIsExistedResponse() {
        }
        
        public CheckEmailIsExistedResponse(bool CheckEmailIsExistedResult) {
            this.CheckEmailIsExistedResult = CheckEmailIsExistedResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AddUserRegisterInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AddUserRegisterInfoRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.UserInfo userInfo;
        
        public AddUserRegisterInfoRequest() {
        }
        
        public AddUserRegisterInfoRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.UserInfo userInfo) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.userInfo = userInfo;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AddUserRegisterInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class AddUserRegisterInfoResponse {
        
        public AddUserRegisterInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AddActivateInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AddActivateInfoRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.ActivateInfo activateInfo;
        
        public AddActivateInfoRequest() {
        }
        
        public AddActivateInfoRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.ActivateInfo activateInfo) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.activateInfo = activateInfo;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AddActivateInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class AddActivateInfoResponse {
        
        public AddActivateInfoResponse() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AgentEngineerLogin", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AgentEngineerLoginRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string EngineerID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string EngineerPassWord;
        
        public AgentEngineerLoginRequest() {
        }
        
        public AgentEngineerLoginRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string EngineerID, string EngineerPassWord) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.EngineerID = EngineerID;
            this.EngineerPassWord = EngineerPassWord;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="AgentEngineerLoginResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class AgentEngineerLoginResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool AgentEngineerLoginResult;
        
        public AgentEngineerLoginResponse() {
        }
        
        public AgentEngineerLoginResponse(bool AgentEngineerLoginResult) {
            this.AgentEngineerLoginResult = AgentEngineerLoginResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateUserData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UpdateUserDataRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string xmlData;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string tableName;
        
        public UpdateUserDataRequest() {
        }
        
        public UpdateUserDataRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string xmlData, string tableName) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.xmlData = xmlData;
            this.tableName = tableName;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateUserDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class UpdateUserDataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool UpdateUserDataResult;
        
        public UpdateUserDataResponse() {
        }
        
        public UpdateUserDataResponse(bool UpdateUserDataResult) {
            this.UpdateUserDataResult = UpdateUserDataResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserDataDic", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetUserDataDicRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string accountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int moduleType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string tbName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string startTime;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string endTime;
        
        public GetUserDataDicRequest() {
        }
        
        public GetUserDataDicRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string accountType, int moduleType, string tbName, string startTime, string endTime) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.accountType = accountType;
            this.moduleType = moduleType;
            this.tbName = tbName;
            this.startTime = startTime;
            this.endTime = endTime;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserDataDicResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class GetUserDataDicResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.StatisticResult GetUserDataDicResult;
        
        public GetUserDataDicResponse() {
        }
        
        public GetUserDataDicResponse(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.StatisticResult GetUserDataDicResult) {
            this.GetUserDataDicResult = GetUserDataDicResult;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserDataByte", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetUserDataByteRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string accountType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string tbName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string startTime;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string endTime;
        
        public GetUserDataByteRequest() {
        }
        
        public GetUserDataByteRequest(Evlelia.CommonTools.CertificateQuery.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string accountType, string tbName, string startTime, string endTime) {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.accountType = accountType;
            this.tbName = tbName;
            this.startTime = startTime;
            this.endTime = endTime;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserDataByteResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class GetUserDataByteResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetUserDataByteResult;
        
        public GetUserDataByteResponse() {
        }
        
        public GetUserDataByteResponse(byte[] GetUserDataByteResult) {
            this.GetUserDataByteResult = GetUserDataByteResult;
        }
    }
}
