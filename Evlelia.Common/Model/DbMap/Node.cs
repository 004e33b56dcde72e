/*
 * A node of the area tree kept in the local database: the one global root, and under it the
 * work sites (areas) with their devices. NodeService loads the tree; PlatDataService keeps the
 * children in step with the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Evlelia.Common.Services;

namespace Evlelia.Common.Model.DbMap
{
    public partial class Node : INotifyPropertyChanged
    {
        private readonly List<Node> _childNodes = new List<Node>();
        private readonly List<Device> _childDevices = new List<Device>();

        public event PropertyChangedEventHandler PropertyChanged;

        internal Node(long nodeId, string nodeName, NodeType nodeType, DateTime modifyTime)
        {
            NodeId = nodeId;
            NodeName = nodeName;
            NodeType = nodeType;
            ModifyTime = modifyTime;
        }

        public long NodeId { get; private set; }
        public string NodeName { get; private set; }
        public NodeType NodeType { get; private set; }
        public DateTime ModifyTime { get; private set; }
        public Node ParentNode { get; private set; }

        public IEnumerable<Node> ChildNodesReadonly
        {
            get { return _childNodes.AsReadOnly(); }
        }

        public IEnumerable<Device> ChildDevicesReadonly
        {
            get { return _childDevices.AsReadOnly(); }
        }

        /// <summary>The nodes from the area down to this node (both included); the global root gives itself.</summary>
        public IEnumerable<Node> ParentNodesToAreaReadonly
        {
            get
            {
                var chain = new List<Node>();
                for (Node n = this; n != null && n.NodeType != NodeType.Global; n = n.ParentNode)
                {
                    chain.Insert(0, n);
                }
                if (chain.Count == 0)
                {
                    chain.Add(this);
                }
                return chain.AsReadOnly();
            }
        }

        /// <summary>The nodes below this one whose name holds text (all of them for empty text).</summary>
        public IEnumerable<Node> SearchChildNode(string text)
        {
            foreach (Node child in _childNodes)
            {
                if (Matches(child.NodeName, text))
                {
                    yield return child;
                }
                foreach (Node deeper in child.SearchChildNode(text))
                {
                    yield return deeper;
                }
            }
        }

        /// <summary>The devices below this node whose name or address holds text (all of them for empty text).</summary>
        public IEnumerable<Device> SearchChildDevices(string text)
        {
            foreach (Device device in _childDevices.Where(d => Matches(d.DeviceName, text) || Matches(d.DeviceAddress, text)))
            {
                yield return device;
            }
            foreach (Node child in _childNodes)
            {
                foreach (Device device in child.SearchChildDevices(text))
                {
                    yield return device;
                }
            }
        }

        /// <summary>The node's folder for reports and downloaded files (created when missing).</summary>
        public string DataDirectory()
        {
            string dir = ParentNode == null
                ? PlatDatabase.DataRoot
                : Path.Combine(ParentNode.DataDirectory(), PlatDatabase.SafeFileName(NodeName));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The kind of node as shown in the lists.</summary>
        public string Desc()
        {
            return NodeType == NodeType.Global ? "全局" : "局点";
        }

        internal void AddChild(Node node)
        {
            node.ParentNode = this;
            _childNodes.Add(node);
            OnChanged("ChildNodesReadonly");
        }

        internal void AddDevice(Device device)
        {
            device.ParentNode = this;
            _childDevices.Add(device);
            OnChanged("ChildDevicesReadonly");
        }

        internal void RemoveDevice(Device device)
        {
            if (_childDevices.Remove(device))
            {
                device.ParentNode = null;
                OnChanged("ChildDevicesReadonly");
            }
        }

        /// <summary>This node and all nodes below it.</summary>
        internal IEnumerable<Node> SelfAndDescendants()
        {
            yield return this;
            foreach (Node child in _childNodes)
            {
                foreach (Node n in child.SelfAndDescendants())
                {
                    yield return n;
                }
            }
        }

        private static bool Matches(string value, string text)
        {
            return string.IsNullOrEmpty(text) || (value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private void OnChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
