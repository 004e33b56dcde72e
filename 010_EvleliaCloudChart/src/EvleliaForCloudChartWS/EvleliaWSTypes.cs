/*
 * Data types of the register/mail web service's contract (EvleliaWSMessagesAndClient.cs) that the generated code names
 * but does not hold: the SOAP header carrying the service account, and the two record types of the
 * register and activation operations (not called by this module, so they carry no members here).
 */
namespace Evlelia.CloudChart.EvleliaForCloudChartWS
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
}
