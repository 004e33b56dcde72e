/*
 * Message contracts of the register web service (EvleliaWS, SOAP 1.1 document/literal wrapped,
 * http://tempuri.org/) that the contract EvleliaWSSoap and its client EvleliaWSSoapClient name, and
 * the data types they carry. Written from the client's calls: one request (SOAP header
 * EvleliaSoapHeader + the operation's parameters) and one response (<Op>Result, out values) each.
 */
using System;
using System.ServiceModel;
using B = System.ServiceModel.MessageBodyMemberAttribute;

namespace Evlelia.RegisterServiceReference
{
    /// <summary>
    /// Every wrapper, SOAP header and body member in this file, and the namespace of the three data
    /// types, take their XML namespace from this constant. The service matches elements by
    /// namespace and local name, so changing the constant makes every request unrecognisable to it.
    /// B is only an alias of MessageBodyMemberAttribute. Its Order values fix the order of
    /// parameters inside each wrapper; SendEmail, for example, sends receiveEmailAddress, then
    /// activateCode, then userInfo. The empty responses (AddUserRegisterInfo, AddActivateInfo)
    /// belong to operations with no return value. WriteStreamForAttachmentResponse carries the
    /// server file name as an out value after its result.
    /// </summary>
    internal static class Ns { public const string T = "http://tempuri.org/"; }

    [MessageContract(WrapperName = "TestWSIsRunNormal", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class TestWSIsRunNormalRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; }
    [MessageContract(WrapperName = "TestWSIsRunNormalResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class TestWSIsRunNormalResponse { [B(Namespace = Ns.T, Order = 0)] public bool TestWSIsRunNormalResult; }
    [MessageContract(WrapperName = "SendEmail", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string receiveEmailAddress; [B(Namespace = Ns.T, Order = 1)] public string activateCode; [B(Namespace = Ns.T, Order = 2)] public UserInfo userInfo; }
    [MessageContract(WrapperName = "SendEmailResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailResponse { [B(Namespace = Ns.T, Order = 0)] public bool SendEmailResult; }
    [MessageContract(WrapperName = "SendEmailWithAttachment", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailWithAttachmentRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string senderEmailAddress; [B(Namespace = Ns.T, Order = 1)] public string emailTitle; [B(Namespace = Ns.T, Order = 2)] public string emailBody; [B(Namespace = Ns.T, Order = 3)] public string serverFileFullName; }
    [MessageContract(WrapperName = "SendEmailWithAttachmentResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailWithAttachmentResponse { [B(Namespace = Ns.T, Order = 0)] public bool SendEmailWithAttachmentResult; }
    [MessageContract(WrapperName = "SendEmailWithAttachments", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailWithAttachmentsRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string senderEmailAddress; [B(Namespace = Ns.T, Order = 1)] public string emailTitle; [B(Namespace = Ns.T, Order = 2)] public string emailBody; [B(Namespace = Ns.T, Order = 3)] public string[] list; }
    [MessageContract(WrapperName = "SendEmailWithAttachmentsResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailWithAttachmentsResponse { [B(Namespace = Ns.T, Order = 0)] public bool SendEmailWithAttachmentsResult; }
    [MessageContract(WrapperName = "SendEmailsWithAttachment", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailsWithAttachmentRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string senderEmailAddress; [B(Namespace = Ns.T, Order = 1)] public string receiveEmailAddress; [B(Namespace = Ns.T, Order = 2)] public string emailTitle; [B(Namespace = Ns.T, Order = 3)] public string emailBody; [B(Namespace = Ns.T, Order = 4)] public string serverFileFullName; }
    [MessageContract(WrapperName = "SendEmailsWithAttachmentResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class SendEmailsWithAttachmentResponse { [B(Namespace = Ns.T, Order = 0)] public bool SendEmailsWithAttachmentResult; }
    [MessageContract(WrapperName = "GetServerFileFullName", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetServerFileFullNameRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string attachmentFullName; }
    [MessageContract(WrapperName = "GetServerFileFullNameResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetServerFileFullNameResponse { [B(Namespace = Ns.T, Order = 0)] public string GetServerFileFullNameResult; }
    [MessageContract(WrapperName = "AppendStreamForAttachment", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AppendStreamForAttachmentRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string serverFileFullName; [B(Namespace = Ns.T, Order = 1)] public byte[] buffer; }
    [MessageContract(WrapperName = "AppendStreamForAttachmentResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AppendStreamForAttachmentResponse { [B(Namespace = Ns.T, Order = 0)] public bool AppendStreamForAttachmentResult; }
    [MessageContract(WrapperName = "WriteStreamForAttachment", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class WriteStreamForAttachmentRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string fileNameWithGuid; [B(Namespace = Ns.T, Order = 1)] public byte[] buffer; }
    [MessageContract(WrapperName = "WriteStreamForAttachmentResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class WriteStreamForAttachmentResponse { [B(Namespace = Ns.T, Order = 0)] public bool WriteStreamForAttachmentResult; [B(Namespace = Ns.T, Order = 1)] public string serverFileFullName; }
    [MessageContract(WrapperName = "DeleteAttachmentFromWsServer", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class DeleteAttachmentFromWsServerRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string serverFileFullName; }
    [MessageContract(WrapperName = "DeleteAttachmentFromWsServerResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class DeleteAttachmentFromWsServerResponse { [B(Namespace = Ns.T, Order = 0)] public bool DeleteAttachmentFromWsServerResult; }
    [MessageContract(WrapperName = "VerifyAttachment", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class VerifyAttachmentRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string serverFileFullName; [B(Namespace = Ns.T, Order = 1)] public string md5; }
    [MessageContract(WrapperName = "VerifyAttachmentResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class VerifyAttachmentResponse { [B(Namespace = Ns.T, Order = 0)] public bool VerifyAttachmentResult; }
    [MessageContract(WrapperName = "CheckUserNameIsExisted", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class CheckUserNameIsExistedRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string userName; }
    [MessageContract(WrapperName = "CheckUserNameIsExistedResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class CheckUserNameIsExistedResponse { [B(Namespace = Ns.T, Order = 0)] public bool CheckUserNameIsExistedResult; }
    [MessageContract(WrapperName = "CheckEmailIsExisted", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class CheckEmailIsExistedRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string emailAddress; }
    [MessageContract(WrapperName = "CheckEmailIsExistedResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class CheckEmailIsExistedResponse { [B(Namespace = Ns.T, Order = 0)] public bool CheckEmailIsExistedResult; }
    [MessageContract(WrapperName = "AddUserRegisterInfo", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AddUserRegisterInfoRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public UserInfo userInfo; }
    [MessageContract(WrapperName = "AddUserRegisterInfoResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AddUserRegisterInfoResponse { }
    [MessageContract(WrapperName = "AddActivateInfo", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AddActivateInfoRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public ActivateInfo activateInfo; }
    [MessageContract(WrapperName = "AddActivateInfoResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AddActivateInfoResponse { }
    [MessageContract(WrapperName = "AgentEngineerLogin", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AgentEngineerLoginRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string EngineerID; [B(Namespace = Ns.T, Order = 1)] public string EngineerPassWord; }
    [MessageContract(WrapperName = "AgentEngineerLoginResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class AgentEngineerLoginResponse { [B(Namespace = Ns.T, Order = 0)] public bool AgentEngineerLoginResult; }
    [MessageContract(WrapperName = "UpdateUserData", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class UpdateUserDataRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string xmlData; [B(Namespace = Ns.T, Order = 1)] public string tableName; }
    [MessageContract(WrapperName = "UpdateUserDataResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class UpdateUserDataResponse { [B(Namespace = Ns.T, Order = 0)] public bool UpdateUserDataResult; }
    [MessageContract(WrapperName = "GetUserDataDic", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataDicRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string accountType; [B(Namespace = Ns.T, Order = 1)] public int moduleType; [B(Namespace = Ns.T, Order = 2)] public string tbName; [B(Namespace = Ns.T, Order = 3)] public string startTime; [B(Namespace = Ns.T, Order = 4)] public string endTime; }
    [MessageContract(WrapperName = "GetUserDataDicResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataDicResponse { [B(Namespace = Ns.T, Order = 0)] public StatisticResult GetUserDataDicResult; }
    [MessageContract(WrapperName = "GetUserDataByte", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataByteRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string accountType; [B(Namespace = Ns.T, Order = 1)] public string tbName; [B(Namespace = Ns.T, Order = 2)] public string startTime; [B(Namespace = Ns.T, Order = 3)] public string endTime; }
    [MessageContract(WrapperName = "GetUserDataByteResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataByteResponse { [B(Namespace = Ns.T, Order = 0)] public byte[] GetUserDataByteResult; }
    [MessageContract(WrapperName = "GetNormalUser", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetNormalUserRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; }
    [MessageContract(WrapperName = "GetNormalUserResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetNormalUserResponse { [B(Namespace = Ns.T, Order = 0)] public string GetNormalUserResult; }
    [MessageContract(WrapperName = "GetChannelUser", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetChannelUserRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; }
    [MessageContract(WrapperName = "GetChannelUserResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetChannelUserResponse { [B(Namespace = Ns.T, Order = 0)] public string GetChannelUserResult; }
    [MessageContract(WrapperName = "GetZALMETIXUser", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetZALMETIXUserRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; }
    [MessageContract(WrapperName = "GetZALMETIXUserResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetZALMETIXUserResponse { [B(Namespace = Ns.T, Order = 0)] public string GetZALMETIXUserResult; }
    [MessageContract(WrapperName = "GetUserDataCountDic", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataCountDicRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public int moduleType; [B(Namespace = Ns.T, Order = 1)] public string startTime; [B(Namespace = Ns.T, Order = 2)] public string endTime; }
    [MessageContract(WrapperName = "GetUserDataCountDicResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataCountDicResponse { [B(Namespace = Ns.T, Order = 0)] public StatisticResult GetUserDataCountDicResult; }
    [MessageContract(WrapperName = "GetBiaoGanDataCountDic", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetBiaoGanDataCountDicRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string accountType; [B(Namespace = Ns.T, Order = 1)] public int moduleType; [B(Namespace = Ns.T, Order = 2)] public string startTime; [B(Namespace = Ns.T, Order = 3)] public string endTime; }
    [MessageContract(WrapperName = "GetBiaoGanDataCountDicResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetBiaoGanDataCountDicResponse { [B(Namespace = Ns.T, Order = 0)] public StatisticResult GetBiaoGanDataCountDicResult; }
    [MessageContract(WrapperName = "GetUserDataCountByte", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataCountByteRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string startTime; [B(Namespace = Ns.T, Order = 1)] public string endTime; }
    [MessageContract(WrapperName = "GetUserDataCountByteResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetUserDataCountByteResponse { [B(Namespace = Ns.T, Order = 0)] public byte[] GetUserDataCountByteResult; }
    [MessageContract(WrapperName = "GetBiaoGanDataCountByte", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetBiaoGanDataCountByteRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string accountType; [B(Namespace = Ns.T, Order = 1)] public string startTime; [B(Namespace = Ns.T, Order = 2)] public string endTime; }
    [MessageContract(WrapperName = "GetBiaoGanDataCountByteResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetBiaoGanDataCountByteResponse { [B(Namespace = Ns.T, Order = 0)] public byte[] GetBiaoGanDataCountByteResult; }
    [MessageContract(WrapperName = "GetSqlData", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetSqlDataRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; [B(Namespace = Ns.T, Order = 0)] public string sqlCmd; }
    [MessageContract(WrapperName = "GetSqlDataResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetSqlDataResponse { [B(Namespace = Ns.T, Order = 0)] public int GetSqlDataResult; }
    [MessageContract(WrapperName = "GetAgentEngineerInfo", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetAgentEngineerInfoRequest { [MessageHeader(Namespace = Ns.T)] public EvleliaSoapHeader EvleliaSoapHeader; }
    [MessageContract(WrapperName = "GetAgentEngineerInfoResponse", WrapperNamespace = Ns.T, IsWrapped = true)]
    public partial class GetAgentEngineerInfoResponse { [B(Namespace = Ns.T, Order = 0)] public string GetAgentEngineerInfoResult; }

    [System.Xml.Serialization.XmlType(Namespace = Ns.T)]
    public partial class EvleliaSoapHeader { public string UserName { get; set; } public string Password { get; set; } }

    [System.Xml.Serialization.XmlType(Namespace = Ns.T)]
    public partial class UserInfo
    {
        /// <summary>
        /// UserInfo travels as the userInfo parameter of SendEmail and of AddUserRegisterInfo. Each
        /// property becomes a child element named after the property, in the namespace set by
        /// XmlType, so renaming a property renames the element the service reads.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Strings are sent as given. Under XmlSerializer a null string is left out of the message
        /// rather than sent as an empty element.
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// SendEmail carries its own receiveEmailAddress beside userInfo. A request sets the two
        /// independently, and nothing here copies one into the other.
        /// </summary>
        public string EmailAddress { get; set; }
        /// <summary>
        /// ActivateInfo also has a RegisterCode. The two classes are filled and sent by separate
        /// calls (AddUserRegisterInfo and AddActivateInfo), and nothing in this file joins them.
        /// </summary>
        public string RegisterCode { get; set; }
        /// <summary>
        /// DateTime is a value type, so it is always sent. If the caller never sets it, the value
        /// is DateTime.MinValue. Under XmlSerializer a Utc value is written with a Z suffix, a
        /// Local one with its offset, and an Unspecified one with no zone at all.
        /// </summary>
        public DateTime CreateTime { get; set; }
    }

    [System.Xml.Serialization.XmlType(Namespace = Ns.T)]
    public partial class ActivateInfo
    {
        /// <summary>
        /// ActivateInfo travels as the activateInfo parameter of AddActivateInfo. As with UserInfo,
        /// each property's name is the element name the service reads.
        /// </summary>
        public string RegisterCode { get; set; }
        /// <summary>
        /// Sent as given; under XmlSerializer a null value is omitted from the message.
        /// </summary>
        public string AccountName { get; set; }
        /// <summary>
        /// A free string, not an enum, so the contract itself checks no value. The statistic
        /// operations also take accountType as a plain string.
        /// </summary>
        public string AccountType { get; set; }
        /// <summary>
        /// Like UserInfo.CreateTime, this is always sent, and it is DateTime.MinValue when left
        /// unset.
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// Also always sent and also DateTime.MinValue when unset. Nothing here keeps it later than
        /// CreateTime.
        /// </summary>
        public DateTime LastUsedTime { get; set; }
    }

    /// <summary>Usage statistics answer (GetUserDataDic and the *CountDic operations); nothing in 001 reads its members.</summary>
    [System.Xml.Serialization.XmlType(Namespace = Ns.T)]
    public partial class StatisticResult { }
}
