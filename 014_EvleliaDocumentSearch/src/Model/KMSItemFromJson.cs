/*
 * Data-contract shapes for a paged JSON list of knowledge-base cases: a page with counts and
 * items, where each item has an id, a title, a case number and metadata kept as strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evlelia.DocumentSearch.Model
{
    [DataContract]
    public class KMSItemFromJson
    {
        /// <summary>
        /// IsRequired makes deserialization fail when Id is missing; Order sets the member order on
        /// serialization.
        /// </summary>
        [DataMember(IsRequired = true, Order = 0)]
        public int Id { get; set; }

        [DataMember(Order = 1)]
        public string Title { get; set; }

        [DataMember(Order = 2)]
        public string CaseNumber { get; set; }

        [DataMember(Order = 3)]
        public string Summary { get; set; }

        [DataMember(Order = 4)]
        public string Author { get; set; }

        [DataMember(Order = 5)]
        public string Time { get; set; }

        [DataMember(Order = 6)]
        public string ClassName { get; set; }

        [DataMember(Order = 7)]
        public string ClassId { get; set; }

        [DataMember(Order = 8)]
        public string Hits { get; set; }

        [DataMember(Order = 9)]
        public string Ticket { get; set; } 
    }

    [DataContract]
    class KMSItemListFromJson
    {
        /// <summary>
        /// PageCount is required, so a reply without it fails to deserialize.
        /// </summary>
        [DataMember(IsRequired = true, Order = 0)]
        public int PageCount { get; set; }

        [DataMember(Order = 1)]
        public int RowsCount { get; set; }

        [DataMember(Order = 2)]
        public List<KMSItemFromJson> Items { get; set; }
    }
}
