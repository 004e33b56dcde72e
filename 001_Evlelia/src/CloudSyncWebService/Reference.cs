/*
 * Message contracts that the cloud-sync contract CloudSyncWebServiceSoap names. No code of the
 * shell calls the service (its parameters are not in the checkout), so they carry no members.
 */
using System.ServiceModel;

namespace Evlelia.CloudSyncWebService
{
    [MessageContract(WrapperName = "GetUpdateModulesXmlDocumentNew", WrapperNamespace = "http://tempuri.org/")] public class GetUpdateModulesXmlDocumentNewRequest { }
    [MessageContract(WrapperName = "GetUpdateModulesXmlDocumentNewResponse", WrapperNamespace = "http://tempuri.org/")] public class GetUpdateModulesXmlDocumentNewResponse { }
    [MessageContract(WrapperName = "GetUpdateModulesXmlDocument", WrapperNamespace = "http://tempuri.org/")] public class GetUpdateModulesXmlDocumentRequest { }
    [MessageContract(WrapperName = "GetUpdateModulesXmlDocumentResponse", WrapperNamespace = "http://tempuri.org/")] public class GetUpdateModulesXmlDocumentResponse { }
    [MessageContract(WrapperName = "DownloadNewVersionFileNew", WrapperNamespace = "http://tempuri.org/")] public class DownloadNewVersionFileNewRequest { }
    [MessageContract(WrapperName = "DownloadNewVersionFileNewResponse", WrapperNamespace = "http://tempuri.org/")] public class DownloadNewVersionFileNewResponse { }
    [MessageContract(WrapperName = "DownloadNewVersionFile", WrapperNamespace = "http://tempuri.org/")] public class DownloadNewVersionFileRequest { }
    [MessageContract(WrapperName = "DownloadNewVersionFileResponse", WrapperNamespace = "http://tempuri.org/")] public class DownloadNewVersionFileResponse { }
    [MessageContract(WrapperName = "DownloadNewVersionFileIncr", WrapperNamespace = "http://tempuri.org/")] public class DownloadNewVersionFileIncrRequest { }
    [MessageContract(WrapperName = "DownloadNewVersionFileIncrResponse", WrapperNamespace = "http://tempuri.org/")] public class DownloadNewVersionFileIncrResponse { }
}
