/*
 * Client of the maintenance web service's Login operation (SOAP 1.1, http://tempuri.org/, header
 * EvleliaSoapHeader with the service account; user name and password SecretHelper-encrypted by the
 * caller; answer true when the credentials are valid).
 */
namespace Evlelia.CommonTools.CertificateQuery.MaintenanceWebService
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    public partial class EvleliaSoapHeader
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// ConfigurationName is the contract name a client endpoint in the application configuration
    /// must give to be used by this client.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "MaintenanceWebService.EvleliaWSSoap")]
    public interface EvleliaWSSoap
    {
        /// <summary>
        /// The request's Action must match the service's Login operation; ReplyAction "*" accepts
        /// any reply action, and SupportFaults makes faults use XmlSerializer too.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/Login", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults = true)]
        LoginResponse Login(LoginRequest request);
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "Login", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class LoginRequest
    {
        /// <summary>
        /// Serialized as a SOAP header element, separate from the two body members.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace = "http://tempuri.org/")]
        public EvleliaSoapHeader EvleliaSoapHeader;

        /// <summary>
        /// Order fixes the body sequence: userName first, then password.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public string userName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 1)]
        public string password;

        public LoginRequest()
        {
        }

        public LoginRequest(EvleliaSoapHeader EvleliaSoapHeader, string userName, string password)
        {
            this.EvleliaSoapHeader = EvleliaSoapHeader;
            this.userName = userName;
            this.password = password;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName = "LoginResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class LoginResponse
    {
        /// <summary>
        /// The service's boolean answer, unwrapped from the LoginResponse element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://tempuri.org/", Order = 0)]
        public bool LoginResult;
    }

    public partial class EvleliaWSSoapClient : System.ServiceModel.ClientBase<EvleliaWSSoap>, EvleliaWSSoap
    {
        /// <summary>
        /// Takes binding and address from the configuration endpoint matched by ConfigurationName;
        /// WCF throws when there is no single such endpoint.
        /// </summary>
        public EvleliaWSSoapClient()
        {
        }

        /// <summary>
        /// Lets a caller supply binding and address in code instead of configuration.
        /// </summary>
        public EvleliaWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        LoginResponse EvleliaWSSoap.Login(LoginRequest request)
        {
            // Each call goes through the WCF channel; communication errors and SOAP faults
            // propagate to the caller.
            return Channel.Login(request);
        }

        public bool Login(EvleliaSoapHeader EvleliaSoapHeader, string userName, string password)
        {
            // Packs the three arguments into a request, sends it synchronously and returns only
            // LoginResult.
            return ((EvleliaWSSoap)this).Login(new LoginRequest(EvleliaSoapHeader, userName, password)).LoginResult;
        }
    }
}
