/*
 * A tree view node that carries a protocol entry's description, parent name and depth alongside
 * the header it displays.
 */
using System.Windows.Controls;

namespace Evlelia.CommonTools.MessageFormatQuery.Model
{
    public class ProtocolTree : TreeViewItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ParentName { get; set; }
        public int NodeLevel { get; set; }

        /// <summary>
        /// The header argument becomes the displayed Header, and the Name property is left unset.
        /// </summary>
        public ProtocolTree(string header, string description, string parentName, int level)
        {
            this.Header = header;
            this.Description = description;
            this.ParentName = parentName;
            this.NodeLevel = level;
        }
    }
}
