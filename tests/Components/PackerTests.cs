using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Xml.Linq;
using SelroLin.Components.Entities;
using SelroLin.Components.Packer;
using Symeza.Installer;
using Xunit;
using Zentato.Entities;
using Zentato.Entities.Enums;

namespace Tests.Components
{
    /// <summary>
    /// The packer writes the installer's Setup.config through 026's one Deployment: the Instalador
    /// collection. The worker is not started, so its progress reports arrive in order.
    /// </summary>
    [Collection("Instalador")]
    public class PackerTests : IDisposable
    {
        private const string SETUP = "<Setup><Deployment ERASEOUTPUT=\"False\"><PRODUCT NAME=\"{0}\" EXECUTABLE=\"{1}\"/>"
            + "<FolderInstall><Folders/></FolderInstall><FolderRemoveCollection><FolderRemove RelativePath=\"files/Old\"/></FolderRemoveCollection>"
            + "<StepManager><Steps showFinish=\"Y\"><Step Assembly=\"Passos.dll\" Class=\"Passos.BoasVindas\"/></Steps></StepManager></Deployment></Setup>";

        private readonly string _media = Path.Combine(Path.GetTempPath(), "packer_" + Guid.NewGuid().ToString("N"));
        private readonly List<string> _reports = new List<string>();
        private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        public PackerTests()
        {
            _worker.ProgressChanged += (s, e) =>
            {
                var info = (PackerProgressInfo)e.UserState;
                _reports.Add((info.CleaningComponentsFolder ? "-" : "+") + e.ProgressPercentage);
            };
            Write("Program/bin/app.dll", "app");
            Write("System/a.group", "<GROUP/>");
            Write("common/shared.dll", "shared");
            Write("Install/setup.exe", "setup");
            Write("Install/bin/Symeza.Installer.exe", "installer");
        }

        public void Dispose() { Directory.Delete(_media, true); }

        private void Write(string relativePath, string text)
        {
            var path = Path.Combine(_media, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void PacksTheComponentsIntoAnInstallerFolderAndWritesItsSetupConfig()
        {
            Write("Install/bin/Symeza.Installer.Setup.config", string.Format(SETUP, "Instalador", "Symeza.Installer.exe"));
            Write("Uninstall/Symeza.Installer.Setup.config", string.Format(SETUP, "Desinstalador", "Desinstalar.exe"));
            var args = new DoWorkEventArgs(null);

            new Packer(_worker, args, new PackerProgressInfo()).Pack(_media, new LicenseProduct { Name = "Cozinhas", ProductType = ProductType.Zentato5 });

            Assert.False(args.Cancel);
            Assert.Equal(new[] { "bin", "common", "files" }, Directory.GetDirectories(_media).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "Program", "System", "Uninstall", "common" }, Directory.GetDirectories(Path.Combine(_media, "files")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal("setup", File.ReadAllText(Path.Combine(_media, "setup.exe")));
            // Each of the seven files copied, then the six of the folders that go deleted.
            Assert.Equal(new[] { "+14", "+28", "+42", "+57", "+71", "+85", "+100", "-14", "-28", "-42", "-57", "-71", "-85" }, _reports);

            var deployment = Deployment.GetDeployment();
            deployment.LoadFromFile(Path.Combine(_media, "bin", "Symeza.Installer.Setup.config"));
            Assert.Equal("Cozinhas", deployment.Product.Name);
            Assert.Equal("Zentato5.exe", deployment.Product.Executable);
            var files = deployment.FolderInstall.Folders.Cast<Folder>().Single();
            Assert.Equal("files:ARQUIVO:4:Zentato 5", files.Name + ":" + files.Type + ":" + files.FileCount + ":" + files.Volume);
            Assert.Equal("Passos.BoasVindas", deployment.StepManager.Steps[0].Class);
            Assert.True(deployment.StepManager.Steps.ShowFinish);

            deployment.LoadFromFile(Path.Combine(_media, "files", "Uninstall", "Symeza.Installer.Setup.config"));
            Assert.Equal("Cozinhas", deployment.Product.Name);
            Assert.Equal("Desinstalar.exe", deployment.Product.Executable);
        }

        [Fact]
        public void ANewInstallerGetsTheProductInItsOwnConfig()
        {
            Write("Install/bin/ZentatoInstaller.config", "<zentatoInstaller><basicInfo/></zentatoInstaller>");
            Write("Uninstall/bin/ZentatoInstaller.config", "<zentatoInstaller><basicInfo Zentato5Installation=\"True\"/></zentatoInstaller>");

            new Packer(_worker, new DoWorkEventArgs(null), new PackerProgressInfo())
                .Pack(_media, new LicenseProduct { Name = "Design", InstallationName = "Design X", ProductType = ProductType.Zentato6 });

            foreach (var config in new[] { "bin/ZentatoInstaller.config", "files/Uninstall/bin/ZentatoInstaller.config" })
            {
                var basicInfo = XDocument.Load(Path.Combine(_media, config)).Root.Element("basicInfo");
                Assert.Equal("Design X", basicInfo.Attribute("productName").Value);
                Assert.Equal("ZentatoDesign.exe", basicInfo.Attribute("exeName").Value);
                Assert.Equal("4", basicInfo.Attribute("totalFiles").Value);
                Assert.Equal("False", basicInfo.Attribute("Zentato5Installation").Value, ignoreCase: true);
            }
        }

        [Fact]
        public void ACancelledPackLeavesTheComponentsAndNoConfig()
        {
            Write("Install/bin/Symeza.Installer.Setup.config", string.Format(SETUP, "Instalador", "Symeza.Installer.exe"));
            _worker.ProgressChanged += (s, e) => _worker.CancelAsync();

            new Packer(_worker, new DoWorkEventArgs(null), new PackerProgressInfo()).Pack(_media, new LicenseProduct { Name = "Cozinhas" });

            Assert.Single(_reports);
            Assert.False(Directory.Exists(Path.Combine(_media, "bin")));
            Assert.True(File.Exists(Path.Combine(_media, "System", "a.group")));
            Assert.Throws<ArgumentException>(() => new Packer(_worker, null, new PackerProgressInfo()));
        }
    }
}
