/*
 * Tests AutoUpdateService's non-WPF steps against a throwaway directory tree. Each test gets a
 * fresh root whose Backup subfolder plays the old installation, seeded with a 1.0.0 version
 * config, while root itself is the new installation. The UserDataLoad tests write old and new
 * User.xml files, an SQLite database and an UpdateSql.xml, then call the service. They read root
 * back to check the merged XML, the migrated database and which version scripts ran. Dispose
 * clears the SQLite pools before deleting the tree.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml;
using Evlelia.Update.Model;
using Evlelia.Update.Service;
using Xunit;

namespace Evlelia.Tests.Update
{
    // AutoUpdateService's file steps (FileBackUp/FileDecompress/FileCleanUp/FileUpdate/FileRecovery) push progress through
    // System.Windows.Application.Current.Dispatcher, which Mono lacks; the steps that touch no WPF type are tested here.
    public class AutoUpdateServiceTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder under the temp path keeps runs apart, and xUnit builds a new
        /// instance, and so a new folder, for each test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "evlelia-update-" + Guid.NewGuid().ToString("N"));
        private readonly string backup;
        private readonly AutoUpdateService service = new AutoUpdateService();

        /// <summary>
        /// Both Conf folders must exist before tests write into them; the backup version file gives
        /// 1.0.0 as the old version, so only UpdateSql entries above it should run.
        /// </summary>
        public AutoUpdateServiceTests()
        {
            backup = Path.Combine(root, "Backup");
            Directory.CreateDirectory(Path.Combine(root, "Conf"));
            Directory.CreateDirectory(Path.Combine(backup, "Conf"));
            File.WriteAllText(Path.Combine(backup, "Conf", "EvleliaVersionConfig.xml"), "<VersionConfigDetail><VersionInfo>1.0.0</VersionInfo></VersionConfigDetail>");
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep Evlelia.db open after their using blocks end,
            // which would make the recursive delete fail.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Creates a one-row device table (name 'sw1'), so tests can check that the database
        /// reached root and was then altered.
        /// </summary>
        private void CreateDb(string dir)
        {
            using (var con = new SQLiteConnection("Data Source=" + Path.Combine(dir, "Evlelia.db")))
            {
                con.Open();
                new SQLiteCommand("create table device (name varchar(32)); insert into device values ('sw1');", con).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Version 1.0.0 equals the backup's version and its script would create old_only; 1.1.0 is
        /// newer and carries newerSql, so the database shows which scripts ran.
        /// </summary>
        private void WriteUpdateSql(string newerSql)
        {
            File.WriteAllText(Path.Combine(root, "Conf", "UpdateSql.xml"),
                "<Versions><Evlelia>" +
                "<Version ver=\"1.0.0\"><UpdateSql>create table old_only (id int)</UpdateSql></Version>" +
                "<Version ver=\"1.1.0\"><UpdateSql>" + newerSql + "</UpdateSql></Version>" +
                "</Evlelia></Versions>");
        }

        [Fact]
        public void UserDataLoad_MergesOldConfigIntoNewAndRunsNewerUpdateSql()
        {
            File.WriteAllText(Path.Combine(backup, "Conf", "User.xml"),
                "<Config lang=\"en\"><Server ip=\"10.0.0.9\" /><Recent>a.txt</Recent></Config>");
            File.WriteAllText(Path.Combine(root, "Conf", "User.xml"),
                "<Config lang=\"zh\" theme=\"blue\"><Server ip=\"0.0.0.0\" port=\"21\" /></Config>");
            CreateDb(backup);
            WriteUpdateSql("alter table device add column ip varchar(32) ");

            // Evlelia.db exists only in backup, so reading it from root afterwards proves it was
            // brought over; the item list uses forward slashes while the SQL path uses a
            // backslash.
            service.UserDataLoad(root, backup, new[] { "Conf/User.xml", "Evlelia.db" }, @"Conf\UpdateSql.xml");

            var merged = new XmlDocument();
            merged.Load(Path.Combine(root, "Conf", "User.xml"));
            Assert.Equal("en", merged.DocumentElement.GetAttribute("lang"));
            Assert.Equal("blue", merged.DocumentElement.GetAttribute("theme"));
            Assert.Equal("10.0.0.9", merged.SelectSingleNode("Config/Server/@ip").Value);
            Assert.Equal("21", merged.SelectSingleNode("Config/Server/@port").Value);
            Assert.Equal("a.txt", merged.SelectSingleNode("Config/Recent").InnerText);
            using (var con = new SQLiteConnection("Data Source=" + Path.Combine(root, "Evlelia.db")))
            {
                con.Open();
                // The query fails unless the ip column was added, and it returns sw1 only if the
                // old row survived with a null ip.
                Assert.Equal("sw1", new SQLiteCommand("select name from device where ip is null", con).ExecuteScalar());
                // count(*) comes back as a long; zero means the 1.0.0 script, which is not newer
                // than the backup version, was skipped.
                Assert.Equal(0L, new SQLiteCommand("select count(*) from sqlite_master where name='old_only'", con).ExecuteScalar());
            }
        }

        [Fact]
        public void UserDataLoad_KeepsEachOldSiblingOfTheSameName()
        {
            File.WriteAllText(Path.Combine(backup, "Conf", "User.xml"),
                "<Config><Recent>a.txt</Recent><Recent>b.txt</Recent><Item key=\"a\" value=\"1\" /><Item key=\"b\" value=\"2\" /></Config>");
            File.WriteAllText(Path.Combine(root, "Conf", "User.xml"),
                "<Config><Recent>x.txt</Recent><Item key=\"a\" value=\"0\" /><Item key=\"b\" value=\"0\" /><Item key=\"c\" value=\"0\" /></Config>");

            service.UserDataLoad(root, backup, new[] { "Conf/User.xml" }, @"Conf\UpdateSql.xml");

            var merged = new XmlDocument();
            merged.Load(Path.Combine(root, "Conf", "User.xml"));
            // Old has two Recent elements and new has one, and both old values survive in order.
            // Items a and b take their old values, while c, present only in new, keeps 0.
            Assert.Equal(new[] { "a.txt", "b.txt" }, merged.SelectNodes("Config/Recent").Cast<XmlElement>().Select(e => e.InnerText));
            Assert.Equal(new[] { "a=1", "b=2", "c=0" }, merged.SelectNodes("Config/Item").Cast<XmlElement>().Select(e => e.GetAttribute("key") + "=" + e.GetAttribute("value")));
        }

        [Fact]
        public void UserDataLoad_KeepsOldRootAttributesOfConfigWithoutChildNodes()
        {
            // A root element with no children still has its attributes merged, so en replaces zh.
            File.WriteAllText(Path.Combine(backup, "Conf", "User.xml"), "<Config lang=\"en\" />");
            File.WriteAllText(Path.Combine(root, "Conf", "User.xml"), "<Config lang=\"zh\" />");

            service.UserDataLoad(root, backup, new[] { "Conf/User.xml" }, @"Conf\UpdateSql.xml");

            var merged = new XmlDocument();
            merged.Load(Path.Combine(root, "Conf", "User.xml"));
            Assert.Equal("en", merged.DocumentElement.GetAttribute("lang"));
        }

        [Fact]
        public void UserDataLoad_ComparesVersionsByComponentNotByDigits()
        {
            // Compared as joined digits, 1210 would exceed 130 and the 1.3.0 script would be
            // skipped. Per component 2 < 3, so only 1.3.0 runs and 1.2.10 counts as already
            // applied.
            File.WriteAllText(Path.Combine(backup, "Conf", "EvleliaVersionConfig.xml"), "<VersionConfigDetail><VersionInfo>1.2.10</VersionInfo></VersionConfigDetail>");
            File.WriteAllText(Path.Combine(root, "Conf", "UpdateSql.xml"),
                "<Versions><Evlelia>" +
                "<Version ver=\"1.2.10\"><UpdateSql>create table old_only (id int)</UpdateSql></Version>" +
                "<Version ver=\"1.3.0\"><UpdateSql>alter table device add column ip varchar(32) </UpdateSql></Version>" +
                "</Evlelia></Versions>");
            CreateDb(backup);

            service.UserDataLoad(root, backup, new[] { "Evlelia.db" }, @"Conf\UpdateSql.xml");

            using (var con = new SQLiteConnection("Data Source=" + Path.Combine(root, "Evlelia.db")))
            {
                con.Open();
                Assert.Equal("sw1", new SQLiteCommand("select name from device where ip is null", con).ExecuteScalar());
                Assert.Equal(0L, new SQLiteCommand("select count(*) from sqlite_master where name='old_only'", con).ExecuteScalar());
            }
        }

        [Fact]
        public void UserDataLoad_FailingUpdateSqlRaisesDatabaseErrorCode()
        {
            CreateDb(backup);
            WriteUpdateSql("insert into missing_table values (1)");

            // A script against a table that does not exist makes the database step fail, and the
            // failure surfaces as EvleliaUpdateException with code 130016014.
            var ex = Assert.Throws<EvleliaUpdateException>(() => service.UserDataLoad(root, backup, new[] { "Evlelia.db" }, @"Conf\UpdateSql.xml"));

            Assert.Equal(130016014, ex.ErrorCode);
        }

        [Fact]
        public void ChangeUpdateXmlFile_DropsUpdatedModuleAndItsDownloadOnly()
        {
            string zipOk = Path.Combine(root, "ok.zip"), zipFailed = Path.Combine(root, "failed.zip");
            // Empty placeholder archives are enough, because only their existence is checked
            // afterwards.
            File.WriteAllText(zipOk, "");
            File.WriteAllText(zipFailed, "");
            string updateFile = Path.Combine(root, "Update.xml");
            File.WriteAllText(updateFile, "<Program><Modules>" +
                "<Module id=\"A\"><NewFilePath>" + zipOk + "</NewFilePath></Module>" +
                "<Module id=\"B\"><NewFilePath>" + zipFailed + "</NewFilePath></Module></Modules></Program>");

            // A carries 130016000 and B carries 130016005. The call returns true, and only A's
            // Module entry and its NewFilePath archive are removed, while B and its archive
            // remain.
            Assert.True(service.ChangeUpdateXmlFile(updateFile, new List<UpdateResult>
            {
                new UpdateResult { ModuleID = "A", IsSuccessful = 130016000 },
                new UpdateResult { ModuleID = "B", IsSuccessful = 130016005 },
            }));

            var doc = new XmlDocument();
            doc.Load(updateFile);
            Assert.Equal("B", doc.SelectSingleNode("Program/Modules/Module/@id").Value);
            Assert.Equal(1, doc.SelectNodes("Program/Modules/Module").Count);
            Assert.False(File.Exists(zipOk));
            Assert.True(File.Exists(zipFailed));
        }
    }
}
