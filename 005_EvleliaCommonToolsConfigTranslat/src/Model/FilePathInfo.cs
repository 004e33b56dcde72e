/*
 * Path-level node of the file tree, carrying its path, the FileCfgInfo entries beneath it, and
 * selection and expansion flags that notify bound views only on a real change.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace Evlelia.CommonTools.ConfigTranslationTool.Model
{
    public class FilePathInfo : ObservableObject
    {
        private string _filePath = "";
        private bool _isExpanded = true;
        private bool _isSelected;

        public string FilePath
        {
            get { return _filePath; }
            set { Set(() => FilePath, ref _filePath, value); }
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

        /// <summary>
        /// This collection is not initialised here, so it stays null until a caller assigns it, and
        /// assigning a new collection raises no change notification.
        /// </summary>
        public ObservableCollection<FileCfgInfo> Children { get; set; }
    }
}
