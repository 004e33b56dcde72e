/*
 * Contract and client of the register web service (EvleliaWS, SOAP 1.1, http://tempuri.org/) for
 * the operations this tool calls: the usage record (GetSqlData, 0 = stored) and the suggestion mail
 * (SendEmailToSbWithAtt); plus the SOAP header and the data types the message classes in
 * Reference.cs name. WSHelper sets the address and binding.
 */
namespace Evlelia.CommonTools.CertificateQuery.RegisterServiceReference
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public partial class EvleliaSoapHeader
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public partial class UserInfo
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public partial class ActivateInfo
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public partial class StatisticResult
    {
    }

    /// <summary>
    /// This configuration name differs from the maintenance client's, so each client picks its own
    /// endpoint although both contracts are named EvleliaWSSoap.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "RegisterServiceReference.EvleliaWSSoap")]
    public interface EvleliaWSSoap
    {
        /// <summary>
        /// The request's Action must match the service's GetSqlData operation; any reply action is
        /// accepted.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/GetSqlData", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        GetSqlDataResponse GetSqlData(GetSqlDataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/SendEmailToSbWithAtt", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        SendEmailToSbWithAttResponse SendEmailToSbWithAtt(SendEmailToSbWithAttRequest request);
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSqlData", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class GetSqlDataRequest
    {
        /// <summary>
        /// Serialized as a SOAP header element, outside the sqlCmd body member.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public EvleliaSoapHeader EvleliaSoapHeader;

        /// <summary>
        /// The command text is sent unchanged in the body; the reply carries only an integer.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public string sqlCmd;

        public GetSqlDataRequest()
        {
        }

        public GetSqlDataRequest(EvleliaSoapHeader EvleliaSoapHeader, string sqlCmd)
        {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.sqlCmd = sqlCmd;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "GetSqlDataResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class GetSqlDataResponse
    {
        /// <summary>
        /// Unwrapped by the public GetSqlData overload and returned to the caller unchanged.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public int GetSqlDataResult;
    }

    public partial class EvleliaWSSoapClient : System.ServiceModel.ClientBase<EvleliaWSSoap>, EvleliaWSSoap
    {
        /// <summary>
        /// Takes binding and address from the configuration endpoint named
        /// RegisterServiceReference.EvleliaWSSoap; WCF throws when there is no single such
        /// endpoint.
        /// </summary>
        public EvleliaWSSoapClient()
        {
        }

        GetSqlDataResponse EvleliaWSSoap.GetSqlData(GetSqlDataRequest request)
        {
            // Explicit implementation keeps the message-contract form off the public surface;
            // callers use the flattened overload below.
            return Channel.GetSqlData(request);
        }

        /// <summary>
        /// Builds the request from header and command, sends it synchronously and returns
        /// GetSqlDataResult; a fault or communication error propagates.
        /// </summary>
        public int GetSqlData(EvleliaSoapHeader EvleliaSoapHeader, string sqlCmd)
        {
            return ((EvleliaWSSoap)this).GetSqlData(new GetSqlDataRequest(EvleliaSoapHeader, sqlCmd)).GetSqlDataResult;
        }

        SendEmailToSbWithAttResponse EvleliaWSSoap.SendEmailToSbWithAtt(SendEmailToSbWithAttRequest request)
        {
            return Channel.SendEmailToSbWithAtt(request);
        }

        /// <summary>
        /// All arguments go into the request as given, arrays included; the return value is the
        /// service's SendEmailToSbWithAttResult.
        /// </summary>
        public bool SendEmailToSbWithAtt(EvleliaSoapHeader EvleliaSoapHeader, string senderEmailAddress, string[] receiverList, string emailTitle, string emailBody, string[] list)
        {
            return ((EvleliaWSSoap)this).SendEmailToSbWithAtt(new SendEmailToSbWithAttRequest(EvleliaSoapHeader, senderEmailAddress, receiverList, emailTitle, emailBody, list)).SendEmailToSbWithAttResult;
        }
    }
}
