/*
 * Leaf node of the file tree, holding a file's name and numeric ID plus the selection and
 * expansion flags a tree view binds to. Each setter goes through MVVM Light's Set, which raises
 * PropertyChanged only when the value actually changes.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.ConfigTranslationTool.Model
{
    public class FileCfgInfo : ObservableObject
    {
        private string _fileName = "";
        private int _fileID;

        private bool _isSelected;
        /// <summary>
        /// Nodes start expanded.
        /// </summary>
        private bool _isExpanded = true;

        public string FileName
        {
            get { return _fileName; }
            set { Set(() => FileName, ref _fileName, value); }
        }

        public int FileID
        {
            get { return _fileID; }
            set { Set(() => FileID, ref _fileID, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set("IsSelected", ref _isSelected, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { Set("IsExpanded", ref _isExpanded, value); }
        }
    }
}
