/*
 * Address entries for domain policy. An AddressObject takes one of three forms, picked by its
 * constructor: an IP with a mask, a group name, or an IP range. The fields of the forms not used
 * stay null. IpRange holds the two bounds of a range.
 */
using System.Net;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    /// <summary>
    /// hostName is set by no constructor and compared starts false, so both must be assigned after
    /// construction if used.
    /// </summary>
    public class AddressObject
    {
        public AddressObject(int id, AddressObjectTypeEnum type, IPAddress ip, IPAddress mask, string content)
        {
            this.id = id;
            this.type = type;
            this.ip = ip;
            this.mask = mask;
            this.content = content;
        }

        public AddressObject(int id, AddressObjectTypeEnum type, string groupName, string content)
        {
            this.id = id;
            this.type = type;
            this.groupName = groupName;
            this.content = content;
        }

        /// <summary>
        /// Only the range reference is stored; no check is made that the start address is not after
        /// the end.
        /// </summary>
        public AddressObject(int id, AddressObjectTypeEnum type, IpRange range, string content)
        {
            this.id = id;
            this.type = type;
            this.ipRange = range;
            this.content = content;
        }
        public int id { get; set; }
        public string content { get; set; }
        public IPAddress ip { get; set; }
        public IPAddress mask { get; set; }
        public string hostName { get; set; }
        public string groupName { get; set; }
        public IpRange ipRange { get; set; }
        public AddressObjectTypeEnum type { get; set; }
        public bool compared { get; set; }
    }

    /// <summary>
    /// The two bounds are stored as given, with no ordering or address-family check.
    /// </summary>
    public class IpRange
    {
        public IpRange(IPAddress startIp, IPAddress endIp)
        {
            this.startIp = startIp;
            this.endIp = endIp;
        }
        public IPAddress startIp { get; set; }
        public IPAddress endIp { get; set; }
    }
}
