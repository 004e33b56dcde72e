/*
 * IUserRecordService: keeps the usage records locally, one XML file per table
 * (UserData\<table>.xml beside the program), each record in the row layout of the server's
 * tables: '0', account, account type, date (yyyy-MM-dd), item id, time (HH:mm:ss), value, version.
 * Module IDs come from the embedded dictionary module_dic.xml.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using log4net;

namespace Evlelia.Common.ServicesExport
{
    [Export(typeof(IUserRecordService))]
    public class UserRecordService : IUserRecordService
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(UserRecordService));
        private static readonly object FileLock = new object();

        /// <summary>Folder of the record files.</summary>
        public static readonly string RecordDirectory = Path.Combine(Constants.APP_START_PATH, "UserData");

        public void RecordUserData(string tableName, string accountName, string accountType, string id, string value, string version)
        {
            DateTime now = DateTime.Now;
            XElement record = new XElement("Record",
                new XAttribute("Flag", "0"),
                new XAttribute("AccountName", accountName ?? string.Empty),
                new XAttribute("AccountType", accountType ?? string.Empty),
                new XAttribute("Date", now.ToString("yyyy-MM-dd")),
                new XAttribute("Id", id ?? string.Empty),
                new XAttribute("Time", now.ToString("HH:mm:ss")),
                new XAttribute("Value", value ?? string.Empty),
                new XAttribute("Version", version ?? string.Empty));
            try
            {
                lock (FileLock)
                {
                    Directory.CreateDirectory(RecordDirectory);
                    string file = Path.Combine(RecordDirectory, tableName + ".xml");
                    XElement table = File.Exists(file) ? XElement.Load(file) : new XElement("Records", new XAttribute("Table", tableName));
                    table.Add(record);
                    table.Save(file);
                }
            }
            catch (Exception ex)
            {
                // A record that cannot be written must not break the module that is being used.
                Lgr.Error(ex);
            }
        }

        public string GetModuleID(string moduleName)
        {
            XmlDocument doc = new XmlDocument();
            using (Stream stream = typeof(UserRecordService).Assembly.GetManifestResourceStream("Evlelia.Common.ServicesExport.module_dic.xml"))
            {
                doc.Load(stream);
            }
            foreach (XmlNode xn in doc.SelectNodes("moduleDic/moduleDicItem"))
            {
                if (xn.Attributes["moduleName"].Value == moduleName)
                {
                    return xn.Attributes["moduleID"].Value;
                }
            }
            return string.Empty;
        }
    }
}
