using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SelroLin.Components.Entities;
using SelroLin.Components.Extensions;
using SelroLin.Components.Helpers;
using SymeZa.XML;
using Xunit;
using Zentato.Safety.IO.Services;

namespace Tests.Components
{
    /// <summary>EncryptionHelper joins the media's folders with backslashes (MONO_IOMAP=all).</summary>
    public class HelpersTests : IDisposable
    {
        private const string GROUP = "<GROUP NAME=\"Cozinha\" />";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "components_" + Guid.NewGuid().ToString("N"));

        public void Dispose() { if (Directory.Exists(_folder)) Directory.Delete(_folder, true); }

        private string Write(string relativePath, string text)
        {
            var path = Path.Combine(_folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        private void VersionFile(string product, string version)
        {
            var parts = version.Split('.');
            Write(product + "/Program/bin/zentato.version",
                $"<Version><ReleaseInfo Version=\"{parts[0]}\" Revision=\"{parts[1]}\" Build=\"{parts[2]}\" /></Version>");
        }

        [Fact]
        public void PluginControlListsTheLibrarysPluginKeys()
        {
            var control = XElement.Parse(new PluginControl(LibraryIdFix.ToKey("7"), new List<string> { "002126", "000310" }).ToString());

            Assert.Equal("PRODUTO", control.Name.LocalName);
            Assert.Equal("07", control.Attribute("BIBLIOTECA").Value);
            Assert.Equal("5", control.Attribute("VERSAO").Value);
            Assert.Equal(new[] { "002122", "000310" }, control.Element("PLUGINS").Elements("PLUGIN").Select(p => p.Attribute("ID").Value));
            Assert.Empty(XElement.Parse(new PluginControl("10", null).ToString()).Element("PLUGINS").Elements());
            Assert.Equal("10", LibraryIdFix.ToKey("10"));
        }

        [Fact]
        public void PathsAndUrlsAreSplitAndJoinedWithSlashes()
        {
            Assert.Equal("System", PathHelper.GetLastPath(@"C:\Zentato\System\"));
            Assert.Equal("C:", PathHelper.GetFirstPath(@"C:\Zentato\System"));
            Assert.Equal("Kitchen/Doors", PathHelper.GetRelativePath(@"C:\Zentato\System", @"C:\Zentato\System\Kitchen\Doors"));
            Assert.Equal("http://host/files/a/b", PathHelper.CombineUrl("http://host/", "/files/", "a", "b/"));
            Assert.Equal("http://host/files/ABC", PathHelper.CombineUrl("http://host", "files", "ABC"));
            Assert.Equal("/tmp/x/Program/bin", PathHelper.CombineUrl("/tmp/x/", "Program", "bin"));
        }

        [Fact]
        public void AnUpdateEncryptsItsModelFilesAndSomeInstalledOnesWithItsVersion()
        {
            var installed = Path.Combine(_folder, "Zentato");
            var update = Path.Combine(_folder, "Update");
            VersionFile("Zentato", "5.1.0");
            VersionFile("Update", "5.2.0");
            Write("Zentato/System/Kitchen/a.group", GROUP);
            Write("Zentato/System/b.entity", GROUP);
            new EncryptionService("5.1.0").EncryptFiles(Path.Combine(installed, "System"), false);
            var added = Write("Update/System/c.group", GROUP);

            EncryptionHelper.EncryptFiles(update, installed, out var filesToReencrypt);

            Assert.Equal(new[] { "a.group", "b.entity" }, filesToReencrypt.Keys.OrderBy(k => k));
            Assert.Equal(Path.Combine("System", "Kitchen") + "/", filesToReencrypt["a.group"]);
            foreach (var file in new[] { added, Path.Combine(update, "System", "Kitchen", "a.group"), Path.Combine(update, "System", "b.entity") })
            {
                Assert.StartsWith(".5.2.0\r\n", File.ReadAllText(file));
                Assert.Equal("Cozinha", new Nodo(file).Atributos["NAME"].Valor);
            }
            Assert.StartsWith(".5.1.0", File.ReadAllText(Path.Combine(installed, "System", "b.entity")));

            EncryptionHelper.DecryptyFiles(Path.Combine(update, "System"));
            Assert.Equal(GROUP, File.ReadAllText(added));
        }

        [Fact]
        public void AMediaIsEncryptedOnlyWithItsVersionFileAndDecryptedInAWorker()
        {
            var group = Write("Media/System/a.group", GROUP);
            EncryptionHelper.EncryptUnzippedFiles(Path.Combine(_folder, "Media"));
            EncryptionHelper.EncryptFiles(Path.Combine(_folder, "Media"));
            Assert.Equal(GROUP, File.ReadAllText(group));

            VersionFile("Media", "5.2.140");
            EncryptionHelper.EncryptUnzippedFiles(Path.Combine(_folder, "Media"));
            Assert.StartsWith(".5.2.140", File.ReadAllText(group));

            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            var reports = new List<int>();
            worker.ProgressChanged += (s, e) => reports.Add(e.ProgressPercentage);
            EncryptionHelper.DecryptyFiles(Path.Combine(_folder, "Media", "System"), worker, new DoWorkEventArgs(null));
            Assert.Equal(new[] { 100 }, reports);
            Assert.Equal(GROUP, File.ReadAllText(group));
        }

        [Fact]
        public void ProgressCountsEachItemFromOneToAHundredPercent()
        {
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            var reports = new List<string>();
            worker.ProgressChanged += (s, e) => reports.Add(e.ProgressPercentage + " " + ((UpdateProgressInfo)e.UserState).ItensDescription);

            var progress = new UpdateProgressInfo { TotalItems = 300 };
            worker.ReportProgress(progress);
            progress.CurrentItem = 298;
            worker.ReportProgress(progress);
            worker.ReportProgress(progress);
            worker.ReportProgress(new UpdateProgressInfo());

            Assert.Equal(new[] { "1 1/300", "99 299/300", "100 300/300", "100 1/0" }, reports);
            Assert.Equal("1 KB", new PackerProgressInfo { Size = 10 }.SizeDescription);
            Assert.Equal("2 KB", new UpdateProgressInfo { Size = 3000 }.SizeDescription);
            Assert.Throws<ArgumentNullException>(() => worker.ReportProgress(new PackerProgressInfo(), null));
        }

        [Fact]
        public void NamesWithInvalidCharactersAreFoundInEveryFolder()
        {
            Write("ok.group", GROUP);
            Write("a#b.group", GROUP);
            Write("sub%/c.group", GROUP);
            Write("sub2/d&.dll", "");
            Write("sub2/.e#", "");

            var invalid = new DirectoryInfo(_folder).GetInvalidFilesInDirectory("#%&").Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal);

            Assert.Equal(new[] { "a#b.group", "d&.dll", "sub%" }, invalid);
            Assert.Equal("application/x-zip-compressed", new FileInfo("a.Zip").GetContentType());
            Assert.Equal("text/xml", new FileInfo("a.Config").GetContentType());
            Assert.Equal(string.Empty, new FileInfo("a.zip").GetContentType());
        }
    }
}
