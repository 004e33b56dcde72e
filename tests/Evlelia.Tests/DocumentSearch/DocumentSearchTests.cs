/*
 * Checks the document-search module against a private copy of its site file. Each test runs in a
 * fresh temp folder that holds Conf\DocumentWebs.xml copied from the build output, with the
 * working directory pointed there so relative paths in the code under test reach that copy. The
 * constructor prepares the folder, and Dispose restores the old working directory before deleting
 * it. Value reloads the XML from disk after a save, so the asserts see what was actually written
 * rather than in-memory state.
 */
using System;
using System.IO;
using System.Xml;
using Evlelia.DocumentSearch.Model;
using Evlelia.DocumentSearch.Util;
using Evlelia.DocumentSearch.ViewModel;
using Xunit;

namespace Evlelia.Tests.DocumentSearch
{
    /// <summary>
    /// 014's user web sites (AddWebWindowViewModel writing the Conf\DocumentWebs.xml that the main page
    /// reads; run with MONO_IOMAP=all as test.sh does) and its cloud-sync descriptor.
    /// </summary>
    public class DocumentSearchTests : IDisposable
    {
        private readonly string oldDir = Environment.CurrentDirectory;
        /// <summary>
        /// A new GUID per instance, and xUnit builds one instance per test, so each test gets its
        /// own folder and a save in one test never shows up in another.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "DocumentSearchTests" + Guid.NewGuid().ToString("N"));

        public DocumentSearchTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Conf"));
            // The file the module ships beside the program.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf", "DocumentWebs.xml"),
                Path.Combine(dir, "Conf", "DocumentWebs.xml"));
            // Set only after the copy succeeds; the copy's source uses BaseDirectory, which does
            // not depend on the working directory.
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Returns null when the site element or key is absent, so a missing entry fails the
        /// Assert.Equal instead of throwing.
        /// </summary>
        private static string Value(string id, string key)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine("Conf", "DocumentWebs.xml"));
            // The path DocumentSearchMainPageViewModel.GetValue reads a site with.
            var node = (XmlElement)doc.SelectSingleNode("//configuration/" + id + "/add[@key='" + key + "']");
            return node == null ? null : node.GetAttribute("value");
        }

        [Fact]
        public void AddedWebSiteIsStoredWhereTheMainPageReadsIt()
        {
            // The name has surrounding spaces and the URL has no scheme; the asserts below expect
            // the name stored trimmed as "Wiki" and the URL kept exactly as given.
            var vm = new AddWebWindowViewModel { WebName = " Wiki ", WebUrl = "wiki.example" };

            Assert.True(vm.SaveWeb());

            Assert.Equal("Wiki", Value(vm.documentWeb.ID, "WebName"));
            Assert.Equal("wiki.example", Value(vm.documentWeb.ID, "WebUrl"));
            Assert.Equal(DocumentWebType.Custom, vm.documentWeb.DocumentWebType);
        }

        [Fact]
        public void WebSiteWithoutAddressIsRefusedAndNotStored()
        {
            var vm = new AddWebWindowViewModel { WebName = "Wiki", WebUrl = " " };
            // A snapshot of the whole file, so the last assert proves the refused save wrote
            // nothing at all.
            string before = File.ReadAllText(Path.Combine("Conf", "DocumentWebs.xml"));

            Assert.False(vm.SaveWeb());

            // A whitespace-only URL must set only the URL error; the name is valid, so NameError
            // stays empty.
            Assert.NotEqual(string.Empty, vm.UrlError);
            Assert.Equal(string.Empty, vm.NameError);
            Assert.Equal(before, File.ReadAllText(Path.Combine("Conf", "DocumentWebs.xml")));
        }

        [Fact]
        public void CloudSyncDescribesTheModuleAssembly()
        {
            XmlDocument doc = new DocumentSearchCloudSync().GetBusinessDataItemInfo();

            Assert.Equal("Evlelia.DocumentSearch.dll", doc.SelectSingleNode("/Program/Modules/Module/Name").InnerText);
        }
    }
}
