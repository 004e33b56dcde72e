/*
 * The device's file system as FileSystemManagementDetailViewModel reads it from the
 * <addr>_DirectoryAndFile.xml listing: folders (Node) holding subfolders and files (Document), the
 * tree items the TreeView binds (TreeViewItemBase/TreeViewItemFolder) and the rows of the transfer
 * list (FileTransfer: TransferType 0 upload / 1 download, TransferStatus 0 running / 1 done /
 * 2 failed).
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Evlelia.PilotDeployment.Model.FileSysTree
{
    /// <summary>
    /// Folder read from the listing; both child collections start empty and are filled by whoever
    /// builds the tree.
    /// </summary>
    public class Node
    {
        public Node(string nodeName, int nodeId, int parentId, string modifyTime, string directoryToFlashPath)
        {
            NodeName = nodeName;
            NodeId = nodeId;
            ParentId = parentId;
            ModifyTime = modifyTime;
            DirectoryToFlashPath = directoryToFlashPath;
            ChildNodes = new ObservableCollection<Node>();
            ChildFiles = new ObservableCollection<Document>();
        }

        public string NodeName { get; set; }
        public int NodeId { get; set; }
        public int ParentId { get; set; }
        public string ModifyTime { get; set; }
        /// <summary>Full device path of the folder, ending with '/', e.g. flash:/data/.</summary>
        public string DirectoryToFlashPath { get; set; }
        public ObservableCollection<Node> ChildNodes { get; private set; }
        public ObservableCollection<Document> ChildFiles { get; private set; }
    }

    public class Document
    {
        /// <summary>
        /// Leaves every property at its default: strings null, numbers 0.
        /// </summary>
        public Document()
        {
        }

        /// <summary>
        /// Does not set NodeId, which stays 0.
        /// </summary>
        public Document(int parentId, string fileToFlashNodePath, string fileName, string modifyTime, long fileSize)
        {
            ParentId = parentId;
            FileToFlashNodePath = fileToFlashNodePath;
            FileName = fileName;
            ModifyTime = modifyTime;
            FileSize = fileSize;
        }

        public int NodeId { get; set; }
        public int ParentId { get; set; }
        /// <summary>Full device path of the file, e.g. flash:/data/a.txt.</summary>
        public string FileToFlashNodePath { get; set; }
        public string FileName { get; set; }
        public string ModifyTime { get; set; }
        public long FileSize { get; set; }
    }

    public class TreeViewItemBase : ObservableObject
    {
        private bool _isExpanded;
        private bool _isSelected;

        /// <summary>
        /// Creates one folder item for each child folder; TreeViewItemFolder calls back into this
        /// constructor, so the whole folder hierarchy is built at once, and files are left out.
        /// </summary>
        public TreeViewItemBase(Node node)
        {
            Node = node;
            Children = new ObservableCollection<TreeViewItemBase>();
            // Copied once, so folders added to node.ChildNodes later do not appear under this
            // item.
            foreach (var child in node.ChildNodes)
            {
                Children.Add(new TreeViewItemFolder(child));
            }
        }

        public Node Node { get; private set; }
        /// <summary>
        /// Reads through to Node and raises no change notification of its own.
        /// </summary>
        public string NodeName { get { return Node.NodeName; } }
        public ObservableCollection<TreeViewItemBase> Children { get; private set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            // Set raises PropertyChanged only when the value actually changes.
            set { Set("IsExpanded", ref _isExpanded, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set("IsSelected", ref _isSelected, value); }
        }
    }

    /// <summary>
    /// Adds nothing to the base; it exists as a separate type for the tree items built from child
    /// folders.
    /// </summary>
    public class TreeViewItemFolder : TreeViewItemBase
    {
        public TreeViewItemFolder(Node node)
            : base(node)
        {
        }
    }

    public class FileTransfer : ObservableObject
    {
        /// <summary>
        /// Only TransferStatus notifies on change; the other properties are plain and are meant to
        /// be set before the row is shown.
        /// </summary>
        private int _transferStatus;

        public string FileName { get; set; }
        public long FileSize { get; set; }
        /// <summary>0 upload, 1 download.</summary>
        public int TransferType { get; set; }
        /// <summary>0 running, 1 succeeded, 2 failed.</summary>
        public int TransferStatus
        {
            get { return _transferStatus; }
            set { Set("TransferStatus", ref _transferStatus, value); }
        }
    }
}
