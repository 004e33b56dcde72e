/*
 * Plain holder for one subnet row: its network address text and its broadcast address text. The
 * parameterless constructor allows object-initializer use.
 */
using System.Xml.Serialization;

namespace Evlelia.CommonTools.IpAddressDivided
{
    public class ChildNet
    {
        public ChildNet()
        {
        }

        public ChildNet(string childNet, string broadCastAddress)
        {
            this.ChildrenNet = childNet;
            this.BroadCastAddress = broadCastAddress;
        }

        public string ChildrenNet { get; set; }

        public string BroadCastAddress { get; set; }
    }
}
