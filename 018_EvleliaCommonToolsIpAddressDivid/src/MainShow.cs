/*
 * The figures MainWindow shows for the current address class and mask length: subnet bits, subnet
 * count, mask, host bits, host count and whether it divides into subnets or a supernet. The labels
 * bind to these properties; each change builds a new object, so no change notification is needed.
 */
namespace Evlelia.CommonTools.IpAddressDivided
{
    public class MainShow
    {
        public string SubNetBits { get; set; }

        public string MaxSubNetNum { get; set; }

        public string SubNetMask { get; set; }

        public string HostBit { get; set; }

        public string MaxHostNum { get; set; }

        public string DividWhat { get; set; }
    }
}
