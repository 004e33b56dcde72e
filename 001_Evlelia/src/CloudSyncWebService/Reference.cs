/*
 * Message contracts and client of the cloud-sync contract CloudSyncWebServiceSoap (SOAP 1.1, document/literal
 * wrapped, http://tempuri.org/; endpoint "CloudSyncWebService.CloudSyncWebServiceSoap" in App.config).
 * GetUpdateModulesXmlDocument[New]: the client's Program/Modules document (Module id, ver) in, the server's
 * Program/Modules entries for those modules out (id, ver, File/Path it replaces, UserData/Path it keeps).
 * DownloadNewVersionFile[New]: a module's update zip in one piece (New: of the given version);
 * DownloadNewVersionFileIncr: the same zip in pieces (offset, length; a shorter piece is the last).
 */
using System.ServiceModel;

namespace Evlelia.CloudSyncWebService
{
    /// <summary>
    /// Request of GetUpdateModulesXmlDocumentNew. CloudSyncUpdate.GetNewerModules sends its whole
    /// local Program/Modules document here as one string (OuterXml), not as XML nodes. The wrapper
    /// name must match the service's operation name, or the service will not recognise the call.
    /// </summary>
    [MessageContract(WrapperName = "GetUpdateModulesXmlDocumentNew", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetUpdateModulesXmlDocumentNewRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string modulesXml;
    }

    [MessageContract(WrapperName = "GetUpdateModulesXmlDocumentNewResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetUpdateModulesXmlDocumentNewResponse
    {
        /// <summary>
        /// CloudSyncUpdate.GetNewerModules passes this string straight to XmlDocument.LoadXml, so a
        /// malformed or empty answer throws there and is not caught.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string GetUpdateModulesXmlDocumentNewResult;
    }

    [MessageContract(WrapperName = "GetUpdateModulesXmlDocument", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetUpdateModulesXmlDocumentRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string modulesXml;
    }

    [MessageContract(WrapperName = "GetUpdateModulesXmlDocumentResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GetUpdateModulesXmlDocumentResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string GetUpdateModulesXmlDocumentResult;
    }

    [MessageContract(WrapperName = "DownloadNewVersionFileNew", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadNewVersionFileNewRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string moduleId;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)] public string version;
    }

    [MessageContract(WrapperName = "DownloadNewVersionFileNewResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadNewVersionFileNewResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public byte[] DownloadNewVersionFileNewResult;
    }

    [MessageContract(WrapperName = "DownloadNewVersionFile", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadNewVersionFileRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string moduleId;
    }

    [MessageContract(WrapperName = "DownloadNewVersionFileResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadNewVersionFileResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public byte[] DownloadNewVersionFileResult;
    }

    /// <summary>
    /// Request of one piece of an update zip. CloudSyncUpdate.Download sets offset to the bytes it
    /// already holds and length to 32768. It stops at the first piece shorter than that, and counts
    /// a null result as empty. For a 70000-byte zip the offsets are 0, 32768 and 65536, and the
    /// last piece holds 4464 bytes. For a zip of exactly 65536 bytes a third request at 65536 is
    /// needed, and only an empty answer ends the loop.
    /// </summary>
    [MessageContract(WrapperName = "DownloadNewVersionFileIncr", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadNewVersionFileIncrRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public string moduleId;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)] public string version;
        /// <summary>
        /// A long offset lets a zip grow past int range, while a single piece is limited to an int
        /// length.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)] public long offset;
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 3)] public int length;
    }

    [MessageContract(WrapperName = "DownloadNewVersionFileIncrResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class DownloadNewVersionFileIncrResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)] public byte[] DownloadNewVersionFileIncrResult;
    }

    /// <summary>
    /// Each operation method only forwards to the WCF channel. ClientBase opens the channel on the
    /// first call, and the caller closes it. Faults, timeouts and communication errors reach the
    /// caller unchanged.
    /// </summary>
    public class CloudSyncWebServiceSoapClient : ClientBase<CloudSyncWebServiceSoap>, CloudSyncWebServiceSoap
    {
        /// <summary>
        /// With no arguments, ClientBase takes the endpoint configured for CloudSyncWebServiceSoap
        /// in the program's config. It throws if none is found, or if several match and none is
        /// named.
        /// </summary>
        public CloudSyncWebServiceSoapClient()
        {
        }

        /// <summary>
        /// Binding and address come from code here, so no config entry is read.
        /// </summary>
        public CloudSyncWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The caller builds the request and reads GetUpdateModulesXmlDocumentNewResult from the
        /// response.
        /// </summary>
        public GetUpdateModulesXmlDocumentNewResponse GetUpdateModulesXmlDocumentNew(GetUpdateModulesXmlDocumentNewRequest request) => Channel.GetUpdateModulesXmlDocumentNew(request);

        public GetUpdateModulesXmlDocumentResponse GetUpdateModulesXmlDocument(GetUpdateModulesXmlDocumentRequest request) => Channel.GetUpdateModulesXmlDocument(request);

        public DownloadNewVersionFileNewResponse DownloadNewVersionFileNew(DownloadNewVersionFileNewRequest request) => Channel.DownloadNewVersionFileNew(request);

        public DownloadNewVersionFileResponse DownloadNewVersionFile(DownloadNewVersionFileRequest request) => Channel.DownloadNewVersionFile(request);

        /// <summary>
        /// The result is null or shorter than the requested length at the end of the file. Download
        /// relies on exactly that to stop.
        /// </summary>
        public DownloadNewVersionFileIncrResponse DownloadNewVersionFileIncr(DownloadNewVersionFileIncrRequest request) => Channel.DownloadNewVersionFileIncr(request);
    }
}
