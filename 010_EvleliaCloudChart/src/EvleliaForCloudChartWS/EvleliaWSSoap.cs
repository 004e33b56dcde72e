namespace Evlelia.CloudChart.EvleliaForCloudChartWS {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="EvleliaForCloudChartWS.EvleliaWSSoap")]
    public interface EvleliaWSSoap {
        
        // CODEGEN: Generating message contract since the operation TestWSIsRunNormal is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TestWSIsRunNormal", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TestWSIsRunNormalResponse TestWSIsRunNormal(TestWSIsRunNormalRequest request);
        
        // CODEGEN: Generating message contract since the operation SendEmail is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SendEmailResponse SendEmail(SendEmailRequest request);
        
        // CODEGEN: Generating message contract since the operation SendEmailWithAttachment is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendEmailWithAttachment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SendEmailWithAttachmentResponse SendEmailWithAttachment(SendEmailWithAttachmentRequest request);
        
        // CODEGEN: Generating message contract since the operation SendEmailsWithAttachment is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendEmailsWithAttachment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SendEmailsWithAttachmentResponse SendEmailsWithAttachment(SendEmailsWithAttachmentRequest request);
        
        // CODEGEN: Generating message contract since the operation GetServerFileFullName is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetServerFileFullName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetServerFileFullNameResponse GetServerFileFullName(GetServerFileFullNameRequest request);
        
        // CODEGEN: Generating message contract since the operation AppendStreamForAttachment is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AppendStreamForAttachment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AppendStreamForAttachmentResponse AppendStreamForAttachment(AppendStreamForAttachmentRequest request);
        
        // CODEGEN: Generating message contract since the operation WriteStreamForAttachment is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WriteStreamForAttachment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WriteStreamForAttachmentResponse WriteStreamForAttachment(WriteStreamForAttachmentRequest request);
        
        // CODEGEN: Generating message contract since the operation DeleteAttachmentFromWsServer is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteAttachmentFromWsServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DeleteAttachmentFromWsServerResponse DeleteAttachmentFromWsServer(DeleteAttachmentFromWsServerRequest request);
        
        // CODEGEN: Generating message contract since the operation VerifyAttachment is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerifyAttachment", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        VerifyAttachmentResponse VerifyAttachment(VerifyAttachmentRequest request);
        
        // CODEGEN: Generating message contract since the operation CheckUserNameIsExisted is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckUserNameIsExisted", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckUserNameIsExistedResponse CheckUserNameIsExisted(CheckUserNameIsExistedRequest request);
        
        // CODEGEN: Generating message contract since the operation CheckEmailIsExisted is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckEmailIsExisted", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckEmailIsExistedResponse CheckEmailIsExisted(CheckEmailIsExistedRequest request);
        
        // CODEGEN: Generating message contract since the operation AddUserRegisterInfo is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddUserRegisterInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddUserRegisterInfoResponse AddUserRegisterInfo(AddUserRegisterInfoRequest request);
        
        // CODEGEN: Generating message contract since the operation AddActivateInfo is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddActivateInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddActivateInfoResponse AddActivateInfo(AddActivateInfoRequest request);
        
        // CODEGEN: Generating message contract since the operation AgentEngineerLogin is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AgentEngineerLogin", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AgentEngineerLoginResponse AgentEngineerLogin(AgentEngineerLoginRequest request);
        
        // CODEGEN: Generating message contract since the operation UpdateUserData is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateUserData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UpdateUserDataResponse UpdateUserData(UpdateUserDataRequest request);
        
        // CODEGEN: Generating message contract since the operation GetUserData is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetUserData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetUserDataResponse GetUserData(GetUserDataRequest request);
    }
}
