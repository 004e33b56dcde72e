/*
 * Message contracts and client of the maintenance web service's Login operation (contract
 * EvleliaWSSoap beside this file; SOAP 1.1, http://tempuri.org/, header EvleliaSoapHeader with the
 * service account; user name and password SecretHelper-encrypted by the caller; true when valid).
 */
using System.ServiceModel;

namespace Evlelia.MaintenanceWebService
{
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
    public partial class EvleliaSoapHeader
    {
        /// <summary>
        /// This header type is separate from the header of the same name in
        /// RegisterServiceReference. The two have the same shape but cannot be passed in each
        /// other's place.
        /// </summary>
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    [MessageContract(WrapperName = "Login", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class LoginRequest
    {
        /// <summary>
        /// This value travels in the SOAP Header, apart from the Login parameters in the body.
        /// </summary>
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public EvleliaSoapHeader EvleliaSoapHeader;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string userName;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public string password;
    }

    [MessageContract(WrapperName = "LoginResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class LoginResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public bool LoginResult;
    }

    public partial class EvleliaWSSoapClient : ClientBase<EvleliaWSSoap>, EvleliaWSSoap
    {
        public EvleliaWSSoapClient()
        {
        }

        public EvleliaWSSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through
        /// EvleliaWSSoap. The overload below casts to reach it.
        /// </summary>
        LoginResponse EvleliaWSSoap.Login(LoginRequest request)
        {
            return Channel.Login(request);
        }

        /// <summary>
        /// Builds the wrapped request from the three values and returns only LoginResult. Channel
        /// exceptions propagate to the caller.
        /// </summary>
        public bool Login(EvleliaSoapHeader EvleliaSoapHeader, string userName, string password)
        {
            var request = new LoginRequest { EvleliaSoapHeader = EvleliaSoapHeader, userName = userName, password = password };
            return ((EvleliaWSSoap)this).Login(request).LoginResult;
        }
    }
}
