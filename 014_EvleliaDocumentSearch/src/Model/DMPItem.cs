/*
 * Plain data holder for one search result: caption, type, link, source and the tab it belongs to.
 * It has no logic.
 */
using System;

namespace Evlelia.DocumentSearch.Model
{
    public class DMPItem
    {
        public string Tag { get; set; }

        public string Caption { get; set; }

        public string Type { get; set; }

        public string LinkUrl { get; set; }

        public string Src { get; set; }

        public string TabItemName { get; set; }

        public bool IsKMS { get; set; }
    }
}
