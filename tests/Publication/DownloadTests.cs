using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Xml.Linq;
using Tests.AddIns;
using Xunit;
using Zentato.Entities;
using Zentato.Publication.Entities.Download;
using Zentato.Entities.Enums;
using Zentato.Publication.Entities;
using Zentato.Publication.Enums;
using Zentato.Publication.Services;
using Zentato.Publication.Services.Download;
using Zentato.Publication.Workers.Download;

namespace Tests.Publication
{
    /// <summary>
    /// A publication in Azurite as the publisher leaves it: each file zipped under its MD5 in the
    /// container files, its control list zipped at publicationslist/{id}, read through the stand-in's
    /// signatures. The Plataforma collection keeps zip errors silent.
    /// </summary>
    [Collection("Plataforma")]
    public class DownloadTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "download004_" + Guid.NewGuid().ToString("N"));
        private readonly string _destination;
        private readonly int _publicationId = new Random().Next(1000, int.MaxValue);
        // Appended to each file's text: the files of each test are its own, and XML stays XML.
        private readonly string _unique = "<!--" + Guid.NewGuid() + "-->";

        public DownloadTests(PlataformaFixture plataforma)
        {
            Publisher.SignIn();
            _destination = Path.Combine(_work, "media");
        }

        public void Dispose()
        {
            Directory.Delete(_work, true);
        }

        /// <summary>Publishes the files (relative path, name, text); the list is encrypted as the code can read it when asked.</summary>
        private PublicationPackageItem Publish((string Path, string Name, string Text)[] files, bool encrypted = false)
        {
            var list = new XElement("ComponentFilesList", new XElement("ComponentFiles"));
            foreach (var file in files)
            {
                var source = Publisher.Write(Path.Combine(_work, "source", Guid.NewGuid().ToString("N"), file.Name), file.Text + _unique);
                var md5 = SymeZa.MD5.MD5.CalcularStringMD5(source);
                SymeZa.Zip.Compactar(source, source + ".zip");
                Publisher.Container("files").GetBlockBlobReference(md5).UploadFromFile(source + ".zip");
                list.Element("ComponentFiles").Add(new XElement("File", new XAttribute("Name", file.Name), new XAttribute("ZippedName", file.Name + ".zip"),
                    new XAttribute("Lenght", new FileInfo(source).Length), new XAttribute("RelativePath", file.Path), new XAttribute("MD5", md5)));
            }

            var controlList = Path.Combine(_work, "list", "ControlList.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(controlList));
            if (encrypted)
                new Symeza.Cryptography.Cryptographer("<control-list-key>").WriteEncryptedFile(list.ToString(), controlList);
            else
                list.Save(controlList);
            SymeZa.Zip.Compactar(controlList, controlList + ".zip");
            Publisher.Container("publicationslist").GetBlockBlobReference(_publicationId.ToString()).UploadFromFile(controlList + ".zip");
            return new PublicationPackageItem { PublicationId = _publicationId, BaseUrl = Publisher.Blobs, RelativeUrl = "files" };
        }

        /// <summary>Downloads the publication as 053's update does: compare, download, reuse.</summary>
        private Exception Download(PublicationPackageItem item, DownloadProgressInfo progress, List<Server> servers = null)
        {
            return Publisher.Run((worker, e) =>
            {
                var package = new PackageDownload(item, 0, 0, Publisher.Serial, 12);
                progress.TotalItems = package.TotalFilesCount;
                var items = package.ItemsToDownload.ToList();
                var downloadWorker = new DownloadWorker(worker, e, progress);
                progress.Action = eDownloadSteps.CheckExistingFiles;
                downloadWorker.RemoveExistingDownloaderItemsThatAreOnDestination(items, _destination);
                progress.Action = eDownloadSteps.Download;
                var service = new DownloadService(worker, e, progress, 0, 0, Publisher.Serial, 12);
                (servers == null ? service.ExtractDownloadFilesAsync(items, _destination) : service.ExtractDownloadFilesAsync(items, _destination, servers)).GetAwaiter().GetResult();
                progress.Action = eDownloadSteps.Reusing;
                downloadWorker.ReuseFiles(package.DownloaderFilesToReuse, _destination);
            });
        }

        private string Downloaded(string path) => File.ReadAllText(Path.Combine(_destination, path));

        [Fact]
        public void DownloadsThePublicationSkippingFilesPresentAndReusingDuplicates()
        {
            var item = Publish(new[] { ("Program/bin", "app.dll", "app"), ("System/Kitchen", "a.group", "<GROUP/>"), ("Program/bin/copy", "app2.dll", "app"), ("System", "kept.xml", "<KEPT/>") });
            Publisher.Write(Path.Combine(_destination, "System", "kept.xml"), "<KEPT/>" + _unique);
            var progress = new DownloadProgressInfo();

            Assert.Null(Download(item, progress));

            Assert.Equal("app" + _unique, Downloaded("Program/bin/app.dll"));
            Assert.Equal("<GROUP/>" + _unique, Downloaded("System/Kitchen/a.group"));
            Assert.Equal("app" + _unique, Downloaded("Program/bin/copy/app2.dll"));
            Assert.Empty(Directory.GetFiles(_destination, "*.zip", SearchOption.AllDirectories));
            // kept.xml found, two downloaded, one copied.
            Assert.Equal("4/4", progress.ItensDescription);
        }

        [Fact]
        public void AnEncryptedListIsReadAndTheNextServerIsTriedWhenOneFails()
        {
            var item = Publish(new[] { ("System", "a.group", "<GROUP/>") }, encrypted: true);
            // A server whose address is no address fails at once (one that does not answer is
            // retried for the code's 600 s before the next is tried).
            var broken = new Server { ServerId = 1, Uri = "no server", StorageFiles = "files" };
            var good = new Server { ServerId = 2, Uri = Publisher.Blobs, StorageFiles = "files" };

            Assert.Null(Download(item, new DownloadProgressInfo(), new List<Server> { broken, good }));

            Assert.Equal("<GROUP/>" + _unique, Downloaded("System/a.group"));
        }
    
        [Fact]
        public void AMediaCopyHoldsTheProductsComponentsPackedForItsInstaller()
        {
            var item = Publish(new[] { ("Program/bin", "app.dll", "app"), ("System", "a.group", "<GROUP/>"), ("Install/bin", "ZentatoInstaller.config", "<zentatoInstaller><basicInfo/></zentatoInstaller>"),
                ("Uninstall/bin", "ZentatoInstaller.config", "<zentatoInstaller><basicInfo/></zentatoInstaller>") });
            var productId = _publicationId;
            Publisher.Post("v1/VendorUpdate/PublicationsPackages", new { ProductId = productId, item.PublicationId, ComponentId = 12, item.BaseUrl, item.RelativeUrl });
            GenerateMediaService media = null;

            Assert.Null(Publisher.Run((worker, e) =>
            {
                media = new GenerateMediaService(_destination, new LicenseProduct { Name = "Design", InstallationName = "Design X", ProductType = ProductType.Zentato6 }, worker, e, new PublicationProgressInfo(), Publisher.Serial, 12);
                media.DownloadCompatibleComponents(productId, null, Publisher.Serial, 12);
                media.PackMedia();
            }));

            Assert.Null(media.GenerateMediaAsyncException);
            Assert.Equal("app" + _unique, Downloaded("files/Program/bin/app.dll"));
            Assert.Equal("<GROUP/>" + _unique, Downloaded("files/System/a.group"));
            var basicInfo = XDocument.Load(Path.Combine(_destination, "bin", "ZentatoInstaller.config")).Root.Element("basicInfo");
            Assert.Equal("Design X", basicInfo.Attribute("productName").Value);
            Assert.Equal("ZentatoDesign.exe", basicInfo.Attribute("exeName").Value);
        }
    }
}
