/*
 * Data-contract types for a search service's JSON reply: the results wrap a list of items, and
 * each item's summary is cleaned when it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace Evlelia.DocumentSearch.Model
{
    [DataContract]
    public class ZALMETIXDataItem
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Url { get; set; }

        private string _hitHighlightedSummary;
        [DataMember]
        public string HitHighlightedSummary
        {
            get { return _hitHighlightedSummary; }
            // Runs on every assignment, deserialization included. It URL-decodes the value, then
            // removes each <...> tag, matching lazily and across line breaks. Example:
            // "%3Cb%3Edisk%3C%2Fb%3E+full" becomes "disk full".
            set
            {
                System.Text.RegularExpressions.Regex reg =
                    new System.Text.RegularExpressions.Regex("<[\\s\\S]+?>");
                _hitHighlightedSummary = value == null ? null : reg.Replace(HttpUtility.UrlDecode(value), string.Empty);
            }
        }

        /// <summary>
        /// Not a DataMember, so it is never read from or written to JSON.
        /// </summary>
        public string Tag { get; set; }
    }

    [DataContract]
    class ZALMETIXRelevantResults
    {
        [DataMember]
        public List<ZALMETIXDataItem> RelevantResults { get; set; }
    }

    [DataContract]
    class ZALMETIXSearchData
    {
        [DataMember(Order = 0)]
        public ZALMETIXRelevantResults Results { get; set; }
    }
}
