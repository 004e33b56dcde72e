/*
 * Named group of address objects. The direct members list is created empty, while the lists of
 * parent groups and of flattened subgroups and objects start null until filled.
 */
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model.DomainPolicy
{
    public class AddressObjectGroup
    {
        /// <summary>
        /// The two constructors differ only in content, which stays null here.
        /// </summary>
        public AddressObjectGroup(string name)
        {
            this.name = name;
            addressObjects = new List<AddressObject>();
            subAllAddressObjectGroups = null; 
            subAllAddressObjects = null;
        }

        public AddressObjectGroup(string name,string content)
        {
            this.name = name;
            this.content = content;
            addressObjects = new List<AddressObject>();
            subAllAddressObjectGroups = null;
            subAllAddressObjects = null;
        }
        public string name { get; set; }
        public string content { get; set; }
        public List<AddressObject> addressObjects { get; set; }
        /// <summary>
        /// No constructor initializes this list, so it is null until assigned.
        /// </summary>
        public List<AddressObjectGroup> makedBy { get; set; }
        /// <summary>
        /// The constructors set this to null explicitly, so callers must test it before use.
        /// </summary>
        public List<AddressObjectGroup> subAllAddressObjectGroups { get; set; }
        public List<AddressObject> subAllAddressObjects { get; set; }
    }
}
