/*
 * Dialog that sets the configuration backup folder of an area. Confirm stores the folder under the
 * area's name in Conf\EvleliaPilotDeployment.xml (<nodePath nodeName=".." path=".."/>, the entry
 * CfgBackupUploadViewModel reads back) and tells the backup page by a SwitchSavePathMessage.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;
using Evlelia.Common.Model.DbMap;
using Evlelia.PilotDeployment.Model.Message;
using Evlelia.PilotDeployment.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.PilotDeployment.ViewModel
{
    public class SetCfgSavePathViewModel : ViewModelBase
    {
        private string _savePath;
        private string _buttonText;
        /// <summary>
        /// The area whose backup folder is being set. When null, ConfirmCommand stores the folder
        /// under an empty nodeName.
        /// </summary>
        private Node _node;
        private RelayCommand _browseCommand;
        private RelayCommand _confirmCommand;
        private RelayCommand _closeCommand;

        /// <summary>
        /// Set by InitParam. ConfirmCommand and CloseCommand close the dialog through its
        /// DialogResult.
        /// </summary>
        public Window Win { get; private set; }

        public string SavePath
        {
            get { return _savePath; }
            set { Set(() => SavePath, ref _savePath, value); }
        }

        public string ButtonText
        {
            get { return _buttonText; }
            set { Set(() => ButtonText, ref _buttonText, value); }
        }

        /// <summary>
        /// Must run before either command, since both dereference Win. It also fills the bound
        /// SavePath and ButtonText.
        /// </summary>
        public void InitParam(Window window, string savePath, Node node, string buttonText)
        {
            Win = window;
            SavePath = savePath;
            _node = node;
            ButtonText = buttonText;
        }

        public RelayCommand BrowseCommand
        {
            get
            {
                // Opens the folder picker at the current SavePath. Only OK replaces it, so
                // cancelling keeps the old folder.
                return _browseCommand ?? (_browseCommand = new RelayCommand(() =>
                {
                    using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                    {
                        dialog.SelectedPath = SavePath;
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            SavePath = dialog.SelectedPath;
                        }
                    }
                }));
            }
        }

        public RelayCommand ConfirmCommand
        {
            get
            {
                // Order matters: the setting is written first, then the backup page hears the new
                // path, and only then does DialogResult = true close the window. A null SavePath
                // is saved as empty text, but the message carries it as it is.
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    SaveNodePath(Helper.PilotDeploymentConfPath, _node == null ? string.Empty : _node.NodeName, SavePath ?? string.Empty);
                    Messenger.Default.Send(new SwitchSavePathMessage { SavePath = SavePath });
                    Win.DialogResult = true;
                }));
            }
        }

        public RelayCommand CloseCommand
        {
            // Closes with DialogResult false and writes nothing.
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(() => Win.DialogResult = false)); }
        }

        /// <summary>Writes or replaces the area's nodePath entry of the settings file.</summary>
        public static void SaveNodePath(string confPath, string nodeName, string path)
        {
            // A missing settings file starts a new document with a PilotDeployment root. An
            // existing but malformed one makes Load throw.
            var xmlDoc = new XmlDocument();
            if (File.Exists(confPath))
            {
                xmlDoc.Load(confPath);
            }
            else
            {
                xmlDoc.AppendChild(xmlDoc.CreateElement("PilotDeployment"));
            }
            XmlElement entry = null;
            // Only direct nodePath children of the root are searched, and the first one with a
            // matching nodeName is reused. Any later duplicates are left as they are.
            foreach (XmlElement node in xmlDoc.DocumentElement.SelectNodes("nodePath"))
            {
                if (node.GetAttribute("nodeName") == nodeName)
                {
                    entry = node;
                    break;
                }
            }
            // Example: for nodeName "AreaA" with no entry yet, <nodePath nodeName="AreaA"/> is
            // appended and then given its path attribute.
            if (entry == null)
            {
                entry = xmlDoc.CreateElement("nodePath");
                entry.SetAttribute("nodeName", nodeName);
                xmlDoc.DocumentElement.AppendChild(entry);
            }
            entry.SetAttribute("path", path);
            // A bare file name yields an empty directory, so nothing is created. CreateDirectory
            // does nothing when the folder already exists.
            string dir = Path.GetDirectoryName(confPath);
            if (!String.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            xmlDoc.Save(confPath);
        }
    }
}
