/*
 * View model of AddWebWindow: adds a user web site to Conf\DocumentWebs.xml, or (IsEdit) changes the
 * name and address of the one in documentWeb, in the file layout DocumentSearchMainPageViewModel reads
 * (one element per site, named by its ID, holding <add key="WebName"/"WebUrl" value=".."/>).
 */
using System;
using System.Windows;
using System.Xml;
using Evlelia.DocumentSearch.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.DocumentSearch.ViewModel
{
    public class AddWebWindowViewModel : ViewModelBase
    {
        private const string DocumentWebsFile = "Conf\\DocumentWebs.xml";

        private string _title = "添加网站";
        private bool _isEdit;
        private string _webName = string.Empty;
        private string _webUrl = string.Empty;
        private string _nameError = string.Empty;
        private string _urlError = string.Empty;

        public string Title
        {
            get { return _title; }
            set { Set<string>("Title", ref _title, value); }
        }

        public bool IsEdit
        {
            get { return _isEdit; }
            set { Set<bool>("IsEdit", ref _isEdit, value); }
        }

        public string WebName
        {
            get { return _webName; }
            set { Set<string>("WebName", ref _webName, value); }
        }

        public string WebUrl
        {
            get { return _webUrl; }
            set { Set<string>("WebUrl", ref _webUrl, value); }
        }

        public string NameError
        {
            get { return _nameError; }
            set { Set<string>("NameError", ref _nameError, value); }
        }

        public string UrlError
        {
            get { return _urlError; }
            set { Set<string>("UrlError", ref _urlError, value); }
        }

        /// <summary>The site being edited, or the new entry being added.</summary>
        public DocumentWeb documentWeb { get; set; }

        private RelayCommand<object> _saveCommand;
        /// <summary>Saves the site, shows it in the main page's list and closes the window given as parameter.</summary>
        public RelayCommand<object> SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand<object>(p =>
                {
                    bool isNew = !IsEdit;
                    if (!SaveWeb())
                    {
                        return;
                    }
                    ShowInWebList(isNew);
                    CloseWindow(p);
                }));
            }
        }

        /// <summary>
        /// Checks the input (NameError/UrlError) and writes the site to Conf\DocumentWebs.xml;
        /// documentWeb then holds its ID, name and address. False when the input is not complete.
        /// </summary>
        public bool SaveWeb()
        {
            NameError = string.IsNullOrWhiteSpace(WebName) ? "网站名称不能为空" : string.Empty;
            UrlError = string.IsNullOrWhiteSpace(WebUrl) ? "网址不能为空" : string.Empty;
            if (NameError != string.Empty || UrlError != string.Empty)
            {
                return false;
            }
            if (documentWeb == null)
            {
                documentWeb = new DocumentWeb();
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(DocumentWebsFile);
            if (IsEdit)
            {
                EditWeb(doc);
            }
            else
            {
                documentWeb.ID = "Web" + DateTime.Now.Ticks;
                XmlElement web = doc.CreateElement(documentWeb.ID);
                web.AppendChild(CreateAdd(doc, "WebName", WebName.Trim()));
                web.AppendChild(CreateAdd(doc, "WebUrl", WebUrl.Trim()));
                doc.DocumentElement.AppendChild(web);
                IsEdit = true;
            }
            doc.Save(DocumentWebsFile);

            documentWeb.Name = WebName.Trim();
            documentWeb.URL = WebUrl.Trim();
            documentWeb.DocumentWebType = DocumentWebType.Custom;
            return true;
        }

        private void EditWeb(XmlDocument doc)
        {
            DocumentSearchMainPageViewModel.SetValue(documentWeb.ID, "WebName", WebName.Trim(), doc);
            DocumentSearchMainPageViewModel.SetValue(documentWeb.ID, "WebUrl", WebUrl.Trim(), doc);
        }

        private static XmlElement CreateAdd(XmlDocument doc, string key, string value)
        {
            XmlElement add = doc.CreateElement("add");
            add.SetAttribute("key", key);
            add.SetAttribute("value", value);
            return add;
        }

        private void ShowInWebList(bool isNew)
        {
            var list = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>().DocumentWebList;
            int index = list.IndexOf(documentWeb);
            if (isNew || index < 0)
            {
                list.Add(documentWeb);
            }
            else
            {
                // Replacing the entry makes the bound list show the new name.
                list[index] = documentWeb;
            }
        }

        private static void CloseWindow(object window)
        {
            Window win = window as Window;
            if (win != null)
            {
                win.Close();
            }
        }
    }
}
