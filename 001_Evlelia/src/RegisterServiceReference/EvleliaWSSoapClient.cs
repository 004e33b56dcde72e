namespace Evlelia.RegisterServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class EvleliaWSSoapClient : System.ServiceModel.ClientBase<Evlelia.RegisterServiceReference.EvleliaWSSoap>, Evlelia.RegisterServiceReference.EvleliaWSSoap {
        
        public EvleliaWSSoapClient() {
        }
        
        public EvleliaWSSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public EvleliaWSSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EvleliaWSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EvleliaWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.TestWSIsRunNormalResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.TestWSIsRunNormal(Evlelia.RegisterServiceReference.TestWSIsRunNormalRequest request) {
            return base.Channel.TestWSIsRunNormal(request);
        }
        
        public bool TestWSIsRunNormal(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader) {
            Evlelia.RegisterServiceReference.TestWSIsRunNormalRequest inValue = new Evlelia.RegisterServiceReference.TestWSIsRunNormalRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            Evlelia.RegisterServiceReference.TestWSIsRunNormalResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).TestWSIsRunNormal(inValue);
            return retVal.TestWSIsRunNormalResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.SendEmailResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.SendEmail(Evlelia.RegisterServiceReference.SendEmailRequest request) {
            return base.Channel.SendEmail(request);
        }
        
        public bool SendEmail(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string receiveEmailAddress, string activateCode, Evlelia.RegisterServiceReference.UserInfo userInfo) {
            Evlelia.RegisterServiceReference.SendEmailRequest inValue = new Evlelia.RegisterServiceReference.SendEmailRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.receiveEmailAddress = receiveEmailAddress;
            inValue.activateCode = activateCode;
            inValue.userInfo = userInfo;
            Evlelia.RegisterServiceReference.SendEmailResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).SendEmail(inValue);
            return retVal.SendEmailResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.SendEmailWithAttachmentResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.SendEmailWithAttachment(Evlelia.RegisterServiceReference.SendEmailWithAttachmentRequest request) {
            return base.Channel.SendEmailWithAttachment(request);
        }
        
        public bool SendEmailWithAttachment(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string emailTitle, string emailBody, string serverFileFullName) {
            Evlelia.RegisterServiceReference.SendEmailWithAttachmentRequest inValue = new Evlelia.RegisterServiceReference.SendEmailWithAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.senderEmailAddress = senderEmailAddress;
            inValue.emailTitle = emailTitle;
            inValue.emailBody = emailBody;
            inValue.serverFileFullName = serverFileFullName;
            Evlelia.RegisterServiceReference.SendEmailWithAttachmentResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).SendEmailWithAttachment(inValue);
            return retVal.SendEmailWithAttachmentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.SendEmailWithAttachmentsResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.SendEmailWithAttachments(Evlelia.RegisterServiceReference.SendEmailWithAttachmentsRequest request) {
            return base.Channel.SendEmailWithAttachments(request);
        }
        
        public bool SendEmailWithAttachments(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string emailTitle, string emailBody, string[] list) {
            Evlelia.RegisterServiceReference.SendEmailWithAttachmentsRequest inValue = new Evlelia.RegisterServiceReference.SendEmailWithAttachmentsRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.senderEmailAddress = senderEmailAddress;
            inValue.emailTitle = emailTitle;
            inValue.emailBody = emailBody;
            inValue.list = list;
            Evlelia.RegisterServiceReference.SendEmailWithAttachmentsResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).SendEmailWithAttachments(inValue);
            return retVal.SendEmailWithAttachmentsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.SendEmailsWithAttachmentResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.SendEmailsWithAttachment(Evlelia.RegisterServiceReference.SendEmailsWithAttachmentRequest request) {
            return base.Channel.SendEmailsWithAttachment(request);
        }
        
        public bool SendEmailsWithAttachment(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string receiveEmailAddress, string emailTitle, string emailBody, string serverFileFullName) {
            Evlelia.RegisterServiceReference.SendEmailsWithAttachmentRequest inValue = new Evlelia.RegisterServiceReference.SendEmailsWithAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.senderEmailAddress = senderEmailAddress;
            inValue.receiveEmailAddress = receiveEmailAddress;
            inValue.emailTitle = emailTitle;
            inValue.emailBody = emailBody;
            inValue.serverFileFullName = serverFileFullName;
            Evlelia.RegisterServiceReference.SendEmailsWithAttachmentResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).SendEmailsWithAttachment(inValue);
            return retVal.SendEmailsWithAttachmentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetServerFileFullNameResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetServerFileFullName(Evlelia.RegisterServiceReference.GetServerFileFullNameRequest request) {
            return base.Channel.GetServerFileFullName(request);
        }
        
        public string GetServerFileFullName(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string attachmentFullName) {
            Evlelia.RegisterServiceReference.GetServerFileFullNameRequest inValue = new Evlelia.RegisterServiceReference.GetServerFileFullNameRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.attachmentFullName = attachmentFullName;
            Evlelia.RegisterServiceReference.GetServerFileFullNameResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetServerFileFullName(inValue);
            return retVal.GetServerFileFullNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.AppendStreamForAttachmentResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.AppendStreamForAttachment(Evlelia.RegisterServiceReference.AppendStreamForAttachmentRequest request) {
            return base.Channel.AppendStreamForAttachment(request);
        }
        
        public bool AppendStreamForAttachment(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, byte[] buffer) {
            Evlelia.RegisterServiceReference.AppendStreamForAttachmentRequest inValue = new Evlelia.RegisterServiceReference.AppendStreamForAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.serverFileFullName = serverFileFullName;
            inValue.buffer = buffer;
            Evlelia.RegisterServiceReference.AppendStreamForAttachmentResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).AppendStreamForAttachment(inValue);
            return retVal.AppendStreamForAttachmentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.WriteStreamForAttachmentResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.WriteStreamForAttachment(Evlelia.RegisterServiceReference.WriteStreamForAttachmentRequest request) {
            return base.Channel.WriteStreamForAttachment(request);
        }
        
        public bool WriteStreamForAttachment(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string fileNameWithGuid, byte[] buffer, out string serverFileFullName) {
            Evlelia.RegisterServiceReference.WriteStreamForAttachmentRequest inValue = new Evlelia.RegisterServiceReference.WriteStreamForAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.fileNameWithGuid = fileNameWithGuid;
            inValue.buffer = buffer;
            Evlelia.RegisterServiceReference.WriteStreamForAttachmentResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).WriteStreamForAttachment(inValue);
            serverFileFullName = retVal.serverFileFullName;
            return retVal.WriteStreamForAttachmentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.DeleteAttachmentFromWsServerResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.DeleteAttachmentFromWsServer(Evlelia.RegisterServiceReference.DeleteAttachmentFromWsServerRequest request) {
            return base.Channel.DeleteAttachmentFromWsServer(request);
        }
        
        public bool DeleteAttachmentFromWsServer(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName) {
            Evlelia.RegisterServiceReference.DeleteAttachmentFromWsServerRequest inValue = new Evlelia.RegisterServiceReference.DeleteAttachmentFromWsServerRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.serverFileFullName = serverFileFullName;
            Evlelia.RegisterServiceReference.DeleteAttachmentFromWsServerResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).DeleteAttachmentFromWsServer(inValue);
            return retVal.DeleteAttachmentFromWsServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.VerifyAttachmentResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.VerifyAttachment(Evlelia.RegisterServiceReference.VerifyAttachmentRequest request) {
            return base.Channel.VerifyAttachment(request);
        }
        
        public bool VerifyAttachment(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string serverFileFullName, string md5) {
            Evlelia.RegisterServiceReference.VerifyAttachmentRequest inValue = new Evlelia.RegisterServiceReference.VerifyAttachmentRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.serverFileFullName = serverFileFullName;
            inValue.md5 = md5;
            Evlelia.RegisterServiceReference.VerifyAttachmentResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).VerifyAttachment(inValue);
            return retVal.VerifyAttachmentResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.CheckUserNameIsExistedResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.CheckUserNameIsExisted(Evlelia.RegisterServiceReference.CheckUserNameIsExistedRequest request) {
            return base.Channel.CheckUserNameIsExisted(request);
        }

        public bool CheckUserNameIsExisted(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string userName) {
            Evlelia.RegisterServiceReference.CheckUserNameIsExistedRequest inValue = new Evlelia.RegisterServiceReference.CheckUserNameIsExistedRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.userName = userName;
            Evlelia.RegisterServiceReference.CheckUserNameIsExistedResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).CheckUserNameIsExisted(inValue);
            return retVal.CheckUserNameIsExistedResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.CheckEmailIsExistedResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.CheckEmailIsExisted(Evlelia.RegisterServiceReference.CheckEmailIsExistedRequest request) {
            return base.Channel.CheckEmailIsExisted(request);
        }

        public bool CheckEmailIsExisted(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string emailAddress) {
            Evlelia.RegisterServiceReference.CheckEmailIsExistedRequest inValue = new Evlelia.RegisterServiceReference.CheckEmailIsExistedRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.emailAddress = emailAddress;
            Evlelia.RegisterServiceReference.CheckEmailIsExistedResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).CheckEmailIsExisted(inValue);
            return retVal.CheckEmailIsExistedResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.AddUserRegisterInfoResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.AddUserRegisterInfo(Evlelia.RegisterServiceReference.AddUserRegisterInfoRequest request) {
            return base.Channel.AddUserRegisterInfo(request);
        }
        
        public void AddUserRegisterInfo(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.RegisterServiceReference.UserInfo userInfo) {
            Evlelia.RegisterServiceReference.AddUserRegisterInfoRequest inValue = new Evlelia.RegisterServiceReference.AddUserRegisterInfoRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.userInfo = userInfo;
            Evlelia.RegisterServiceReference.AddUserRegisterInfoResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).AddUserRegisterInfo(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.AddActivateInfoResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.AddActivateInfo(Evlelia.RegisterServiceReference.AddActivateInfoRequest request) {
            return base.Channel.AddActivateInfo(request);
        }
        
        public void AddActivateInfo(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, Evlelia.RegisterServiceReference.ActivateInfo activateInfo) {
            Evlelia.RegisterServiceReference.AddActivateInfoRequest inValue = new Evlelia.RegisterServiceReference.AddActivateInfoRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.activateInfo = activateInfo;
            Evlelia.RegisterServiceReference.AddActivateInfoResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).AddActivateInfo(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.AgentEngineerLoginResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.AgentEngineerLogin(Evlelia.RegisterServiceReference.AgentEngineerLoginRequest request) {
            return base.Channel.AgentEngineerLogin(request);
        }

        public bool AgentEngineerLogin(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string EngineerID, string EngineerPassWord) {
            Evlelia.RegisterServiceReference.AgentEngineerLoginRequest inValue = new Evlelia.RegisterServiceReference.AgentEngineerLoginRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.EngineerID = EngineerID;
            inValue.EngineerPassWord = EngineerPassWord;
            Evlelia.RegisterServiceReference.AgentEngineerLoginResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).AgentEngineerLogin(inValue);
            return retVal.AgentEngineerLoginResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.UpdateUserDataResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.UpdateUserData(Evlelia.RegisterServiceReference.UpdateUserDataRequest request) {
            return base.Channel.UpdateUserData(request);
        }
        
        public bool UpdateUserData(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string xmlData, string tableName) {
            Evlelia.RegisterServiceReference.UpdateUserDataRequest inValue = new Evlelia.RegisterServiceReference.UpdateUserDataRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.xmlData = xmlData;
            inValue.tableName = tableName;
            Evlelia.RegisterServiceReference.UpdateUserDataResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).UpdateUserData(inValue);
            return retVal.UpdateUserDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetUserDataDicResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetUserDataDic(Evlelia.RegisterServiceReference.GetUserDataDicRequest request) {
            return base.Channel.GetUserDataDic(request);
        }
        
        public Evlelia.RegisterServiceReference.StatisticResult GetUserDataDic(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string accountType, int moduleType, string tbName, string startTime, string endTime) {
            Evlelia.RegisterServiceReference.GetUserDataDicRequest inValue = new Evlelia.RegisterServiceReference.GetUserDataDicRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.accountType = accountType;
            inValue.moduleType = moduleType;
            inValue.tbName = tbName;
            inValue.startTime = startTime;
            inValue.endTime = endTime;
            Evlelia.RegisterServiceReference.GetUserDataDicResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetUserDataDic(inValue);
            return retVal.GetUserDataDicResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetUserDataByteResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetUserDataByte(Evlelia.RegisterServiceReference.GetUserDataByteRequest request) {
            return base.Channel.GetUserDataByte(request);
        }
        
        public byte[] GetUserDataByte(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string accountType, string tbName, string startTime, string endTime) {
            Evlelia.RegisterServiceReference.GetUserDataByteRequest inValue = new Evlelia.RegisterServiceReference.GetUserDataByteRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.accountType = accountType;
            inValue.tbName = tbName;
            inValue.startTime = startTime;
            inValue.endTime = endTime;
            Evlelia.RegisterServiceReference.GetUserDataByteResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetUserDataByte(inValue);
            return retVal.GetUserDataByteResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetNormalUserResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetNormalUser(Evlelia.RegisterServiceReference.GetNormalUserRequest request) {
            return base.Channel.GetNormalUser(request);
        }
        
        public string GetNormalUser(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader) {
            Evlelia.RegisterServiceReference.GetNormalUserRequest inValue = new Evlelia.RegisterServiceReference.GetNormalUserRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            Evlelia.RegisterServiceReference.GetNormalUserResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetNormalUser(inValue);
            return retVal.GetNormalUserResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetChannelUserResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetChannelUser(Evlelia.RegisterServiceReference.GetChannelUserRequest request) {
            return base.Channel.GetChannelUser(request);
        }
        
        public string GetChannelUser(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader) {
            Evlelia.RegisterServiceReference.GetChannelUserRequest inValue = new Evlelia.RegisterServiceReference.GetChannelUserRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            Evlelia.RegisterServiceReference.GetChannelUserResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetChannelUser(inValue);
            return retVal.GetChannelUserResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetZALMETIXUserResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetZALMETIXUser(Evlelia.RegisterServiceReference.GetZALMETIXUserRequest request) {
            return base.Channel.GetZALMETIXUser(request);
        }
        
        public string GetZALMETIXUser(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader) {
            Evlelia.RegisterServiceReference.GetZALMETIXUserRequest inValue = new Evlelia.RegisterServiceReference.GetZALMETIXUserRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            Evlelia.RegisterServiceReference.GetZALMETIXUserResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetZALMETIXUser(inValue);
            return retVal.GetZALMETIXUserResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetUserDataCountDicResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetUserDataCountDic(Evlelia.RegisterServiceReference.GetUserDataCountDicRequest request) {
            return base.Channel.GetUserDataCountDic(request);
        }
        
        public Evlelia.RegisterServiceReference.StatisticResult GetUserDataCountDic(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, int moduleType, string startTime, string endTime) {
            Evlelia.RegisterServiceReference.GetUserDataCountDicRequest inValue = new Evlelia.RegisterServiceReference.GetUserDataCountDicRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.moduleType = moduleType;
            inValue.startTime = startTime;
            inValue.endTime = endTime;
            Evlelia.RegisterServiceReference.GetUserDataCountDicResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetUserDataCountDic(inValue);
            return retVal.GetUserDataCountDicResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetBiaoGanDataCountDicResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetBiaoGanDataCountDic(Evlelia.RegisterServiceReference.GetBiaoGanDataCountDicRequest request) {
            return base.Channel.GetBiaoGanDataCountDic(request);
        }
        
        public Evlelia.RegisterServiceReference.StatisticResult GetBiaoGanDataCountDic(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string accountType, int moduleType, string startTime, string endTime) {
            Evlelia.RegisterServiceReference.GetBiaoGanDataCountDicRequest inValue = new Evlelia.RegisterServiceReference.GetBiaoGanDataCountDicRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.accountType = accountType;
            inValue.moduleType = moduleType;
            inValue.startTime = startTime;
            inValue.endTime = endTime;
            Evlelia.RegisterServiceReference.GetBiaoGanDataCountDicResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetBiaoGanDataCountDic(inValue);
            return retVal.GetBiaoGanDataCountDicResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetUserDataCountByteResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetUserDataCountByte(Evlelia.RegisterServiceReference.GetUserDataCountByteRequest request) {
            return base.Channel.GetUserDataCountByte(request);
        }
        
        public byte[] GetUserDataCountByte(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string startTime, string endTime) {
            Evlelia.RegisterServiceReference.GetUserDataCountByteRequest inValue = new Evlelia.RegisterServiceReference.GetUserDataCountByteRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.startTime = startTime;
            inValue.endTime = endTime;
            Evlelia.RegisterServiceReference.GetUserDataCountByteResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetUserDataCountByte(inValue);
            return retVal.GetUserDataCountByteResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetBiaoGanDataCountByteResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetBiaoGanDataCountByte(Evlelia.RegisterServiceReference.GetBiaoGanDataCountByteRequest request) {
            return base.Channel.GetBiaoGanDataCountByte(request);
        }
        
        public byte[] GetBiaoGanDataCountByte(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string accountType, string startTime, string endTime) {
            Evlelia.RegisterServiceReference.GetBiaoGanDataCountByteRequest inValue = new Evlelia.RegisterServiceReference.GetBiaoGanDataCountByteRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.accountType = accountType;
            inValue.startTime = startTime;
            inValue.endTime = endTime;
            Evlelia.RegisterServiceReference.GetBiaoGanDataCountByteResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetBiaoGanDataCountByte(inValue);
            return retVal.GetBiaoGanDataCountByteResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetSqlDataResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetSqlData(Evlelia.RegisterServiceReference.GetSqlDataRequest request) {
            return base.Channel.GetSqlData(request);
        }

        public int GetSqlData(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader, string sqlCmd) {
            Evlelia.RegisterServiceReference.GetSqlDataRequest inValue = new Evlelia.RegisterServiceReference.GetSqlDataRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            inValue.sqlCmd = sqlCmd;
            Evlelia.RegisterServiceReference.GetSqlDataResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetSqlData(inValue);
            return retVal.GetSqlDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Evlelia.RegisterServiceReference.GetAgentEngineerInfoResponse Evlelia.RegisterServiceReference.EvleliaWSSoap.GetAgentEngineerInfo(Evlelia.RegisterServiceReference.GetAgentEngineerInfoRequest request) {
            return base.Channel.GetAgentEngineerInfo(request);
        }
        
        public string GetAgentEngineerInfo(Evlelia.RegisterServiceReference.EvleliaSoapHeader EvleliaSoapHeader) {
            Evlelia.RegisterServiceReference.GetAgentEngineerInfoRequest inValue = new Evlelia.RegisterServiceReference.GetAgentEngineerInfoRequest();
            inValue.EvleliaSoapHeader = EvleliaSoapHeader;
            Evlelia.RegisterServiceReference.GetAgentEngineerInfoResponse retVal = ((Evlelia.RegisterServiceReference.EvleliaWSSoap)(this)).GetAgentEngineerInfo(inValue);
            return retVal.GetAgentEngineerInfoResult;
        }
    }
}
