using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using Symeza.Cryptography;
using SymeZa.XML;
using Xunit;
using Zentato.Safety.IO.Components;
using Zentato.Safety.IO.Configuration;
using Zentato.Safety.IO.Extensions;
using Zentato.Safety.IO.Helpers;
using Zentato.Safety.IO.Model;
using Zentato.Safety.IO.Services;

namespace Tests.SafetyIO
{
    public class EncryptionTests : IDisposable
    {
        private const string GROUP = "<GROUP NAME=\"Cozinha Ação\">\n  <EXPLORERITEMCOLLECTION />\n</GROUP>\n";

        private readonly string _product = Path.Combine(Path.GetTempPath(), "safety_" + Guid.NewGuid().ToString("N"));

        public void Dispose() { Directory.Delete(_product, true); }

        private string Write(string relativePath, string text)
        {
            var path = Path.Combine(_product, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        private string VersionFile(string relativePath, int version, int revision, int build)
        {
            return Write(relativePath, $"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Version>\n  <ReleaseInfo Version=\"{version}\" Revision=\"{revision}\" Build=\"{build}\" />\n</Version>");
        }

        [Fact]
        public void EncryptsTheProductsModelFilesAndDecryptsThemBackToTheSameBytes()
        {
            var version = new ZentatoVersion(new FileInfo(VersionFile("Program/bin/zentato.version", 5, 2, 140)));
            var group = Write("System/kitchen/a.group", GROUP);
            var entity = Write("System/b.ENTITY", "<ENTITY ID=\"1\"/>");
            var library = Write("System/c.dll", "<not a model/>");
            var original = File.ReadAllBytes(group);

            new EncryptionService(version.ToString()).EncryptFiles(Path.Combine(_product, "System"), false);

            Assert.StartsWith(".5.2.140", File.ReadAllText(group));
            Assert.True(new FileInfo(group).IsEncrypted());
            Assert.True(new FileInfo(entity).IsEncrypted());
            Assert.Equal("<not a model/>", File.ReadAllText(library));
            Assert.Equal("Cozinha Ação", new Nodo(group).Atributos["NAME"].Valor);

            new DecryptionService().DecryptFiles(Path.Combine(_product, "System"));

            Assert.Equal(original, File.ReadAllBytes(group));
            Assert.Equal("<ENTITY ID=\"1\"/>", File.ReadAllText(entity));
        }

        [Fact]
        public void VersionIsReadFromAVersionFileOrItsZipAndCompared()
        {
            var plain = new ZentatoVersion(new FileInfo(VersionFile("zentato.version", 5, 2, 140)));
            var zip = Path.Combine(_product, "zentato.version.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(VersionFile("media/zentato.version", 5, 3, 1), "zentato.version");
            }
            var zipped = new ZentatoVersion(new FileInfo(zip));

            Assert.Equal("5.2.140", plain.ToString());
            Assert.Equal(140, plain.Compilation);
            Assert.True(plain.IsEqual(new ZentatoVersion("5.2.140")));
            Assert.False(plain.IsEqual(new ZentatoVersion("5.2.141")));
            Assert.True(zipped.IsGreater(plain));
            Assert.False(plain.IsGreater(zipped));
            Assert.True(new ZentatoVersion("6.0.0").IsGreater(zipped));
            Assert.True(new ZentatoVersion("5.2.141").IsGreater(plain));
            Assert.False(plain.IsGreater(new ZentatoVersion("5.2.140")));
            Assert.True(new ZentatoVersion("5").IsEqual(new ZentatoVersion("5.0.0")));
        }

        [Fact]
        public void FilesAlreadyEncryptedAreKeptAndAWrongKeyLeavesTheFile()
        {
            var group = Write("System/a.group", GROUP);
            new EncryptionService("5.2.140").EncryptFiles(Path.Combine(_product, "System"), false);
            var encrypted = File.ReadAllText(group);

            new EncryptionService("6.0.0").EncryptFiles(Path.Combine(_product, "System"), false);
            Assert.Equal(encrypted, File.ReadAllText(group));

            var wrongKey = Write("System/b.model", ".6.0.0\r\n" + new Cryptographer("5.2.140").Encrypt(GROUP));
            Assert.Throws<CryptographicException>(() => new FileDecryptor(new FileInfo(wrongKey)).Decrypt());
            Assert.StartsWith(".6.0.0", File.ReadAllText(wrongKey));

            var dotText = Write("System/notes.txt", ".starts with a dot");
            Assert.False(new FileInfo(dotText).IsEncrypted());
        }

        [Fact]
        public void ZippedMediaFilesAreEncryptedInsideTheirArchives()
        {
            var zip = Path.Combine(Directory.CreateDirectory(Path.Combine(_product, "System")).FullName, "a.group.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(Write("a.group", GROUP), "a.group");
            }

            new EncryptionService("5.2.140").EncryptFiles(Path.Combine(_product, "System"), true);

            var unzipped = Path.Combine(_product, "unzipped");
            ZipFile.ExtractToDirectory(zip, unzipped);
            Assert.StartsWith(".5.2.140", File.ReadAllText(Path.Combine(unzipped, "a.group")));
            Assert.Equal(GROUP, Nodo.Decrypt(Path.Combine(unzipped, "a.group")));
        }

        [Fact]
        public void DecryptionInAWorkerReportsProgressAndStopsWhenCancelled()
        {
            Write("System/a.group", GROUP);
            Write("System/b.group", GROUP);
            new EncryptionService("5.2.140").EncryptFiles(Path.Combine(_product, "System"), false);
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            var reports = new System.Collections.Generic.List<int>();
            worker.ProgressChanged += (s, e) => reports.Add(e.ProgressPercentage);

            var args = new DoWorkEventArgs(null);
            worker.CancelAsync();
            new DecryptionService(worker, args).DecryptFilesAsync(Path.Combine(_product, "System"));
            Assert.True(args.Cancel);
            Assert.Empty(reports);

            worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.ProgressChanged += (s, e) => reports.Add(e.ProgressPercentage);
            new DecryptionService(worker, new DoWorkEventArgs(null)).DecryptFilesAsync(Path.Combine(_product, "System"));
            Assert.Equal(new[] { 50, 100 }, reports);
            Assert.Equal(GROUP, File.ReadAllText(Path.Combine(_product, "System", "b.group")));
        }

        [Fact]
        public void RandomFilesAreDistinctModelFilesOfTheFolder()
        {
            for (var i = 0; i < 15; i++) Write($"System/f{i % 3}/m{i}.material", "<M/>");
            Write("System/x.dll", "x");
            var system = new DirectoryInfo(Path.Combine(_product, "System"));

            var files = system.GetFilesByExtensions(EncryptionConfig.FileExtensionsToEncrypt);
            var random = FileHelper.GetRandomFiles(files, EncryptionConfig.TotalFilesToEncrypt).ToList();

            Assert.Equal(15, files.Count());
            Assert.Equal(EncryptionConfig.TotalFilesToEncrypt, random.Select(f => f.FullName).Distinct().Count());
            Assert.Equal(3, FileHelper.GetRandomFiles(files.Take(3), EncryptionConfig.TotalFilesToEncrypt).Count());
            Assert.Null(FileHelper.GetRandomFiles(new DirectoryInfo(Path.Combine(_product, "none")).GetFilesByExtensions(".group"), 10));
        }
    }
}
