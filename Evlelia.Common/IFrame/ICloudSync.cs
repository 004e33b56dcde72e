using System.Xml;

namespace Evlelia.Common.IFrame
{
    /// <summary>A module's part of the cloud-sync version document ([Export(typeof(ICloudSync))]).</summary>
    public interface ICloudSync
    {
        XmlDocument GetBusinessDataItemInfo();
    }
}
