using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Components.Enums;
using SelroLin.Model.Download.Entities;
using SelroLin.Model.Publications.Entities;
using SelroLin.Model.Updates.Entities;
using Xunit;

namespace Tests.SelroLinLayers
{
    /// <summary>The rules the update jobs rest on: which publications, which lists, a cancelled download.</summary>
    [Collection("Plataforma")]
    public class UpdaterRulesTests
    {
        static PublicationPackageItem Item(int publicationId, int componentId, eComponentType type, string version, string date = "2026-01-10", params PublicationCompatibility[] compatibilities)
            => new PublicationPackageItem(publicationId, componentId, "Component " + componentId, type, DateTime.Parse(date), version, true, 0, "files", Updater.BlobsTls, compatibilities.ToList(), null, false);

        [Fact]
        public void TheProgramOfTheHighestVersionIsTheDefaultAndChoosesItsComponents()
        {
            var publications = new Updater().Get<IPublicationsService>();
            var items = new List<PublicationPackageItem>
            {
                Item(1, 1, eComponentType.Program, "5.10.0", "2026-01-01"),
                Item(2, 1, eComponentType.Program, "5.9.0", "2026-02-01"),
                Item(3, 12, eComponentType.System, "1.2.0", "2026-01-01", new PublicationCompatibility(1, null, "5.10")),
                Item(4, 12, eComponentType.System, "1.10.0", "2026-01-01", new PublicationCompatibility(1, null, "5.10")),
                Item(5, 13, eComponentType.Library, "2.0.0", "2026-01-01", new PublicationCompatibility(1, null, "6.0"))
            };

            var program = publications.SetCurrentProgramPublicationId(items);
            var chosen = publications.GetPublicationsPackagesByProgramId(items, program);

            Assert.Equal(1, program);
            Assert.Equal(new[] { 1, 4 }, chosen.Select(p => p.PublicationId).OrderBy(i => i));
        }

        [Fact]
        public void UpdateListsThatDisagreeWithThePublicationsAreDropped()
        {
            var updater = new Updater();
            var io = updater.Get<IIOService>();
            var publications = updater.Get<IPublicationsService>();
            Directory.CreateDirectory(updater.Config.UpdateControlListsPath);
            io.Save(new UpdateControlList { ComponentControl = new List<ComponentControl>
            {
                new ComponentControl { ComponentId = 12, PublicationId = 41, ComponentType = "Plugin", LibraryId = "07", Version = "1.0.1" },
                new ComponentControl { ComponentId = 14, PublicationId = 43, ComponentType = "Plugin", LibraryId = "07", Version = "3.0.0" },   // no list
                new ComponentControl { ComponentId = 13, PublicationId = 42, ComponentType = "Plugin", LibraryId = "07", Version = "2.0.0" }
            } }, updater.Config.UpdateControlListFile);
            io.Save(new UpdateFilesList { ComponentId = 12, Version = "1.0.1", ComponentFiles = new List<UpdateComponentFile> { new UpdateComponentFile("m", "a.dll", "System") } },
                Path.Combine(updater.Config.UpdateControlListsPath, "12"));
            File.WriteAllText(Path.Combine(updater.Config.UpdateControlListsPath, "13"), "<UpdateFilesList/>");

            Assert.False(publications.HasUpdateList());              // 13's list has no files
            var items = new List<PublicationPackageItem> { Item(41, 12, eComponentType.Plugin, "1.0.1"), Item(50, 12, eComponentType.Plugin, "1.0.2") };
            publications.RemoveIncorrectComponentsList(items);       // 13 and 14 are published no more
            Assert.Equal(new[] { 12 }, io.Load<UpdateControlList>(updater.Config.UpdateControlListFile).ComponentControl.Select(c => c.ComponentId));
            Assert.False(File.Exists(Path.Combine(updater.Config.UpdateControlListsPath, "13")));
            Assert.True(publications.HasUpdateList());
            Assert.Equal(new[] { 50 }, publications.RemoveUpdatedPublicationsAsync(items).Select(p => p.PublicationId));   // 1.0.1 is installed
        }

        [Fact]
        public async Task ACancelledDownloadFetchesNothing()
        {
            var updater = new Updater();
            var download = updater.Get<IDownloadService>();
            var destination = updater.Config.ProductTempPath;
            var zipped = Updater.Zip("a.dll", new byte[] { 1 });
            var md5 = SymeZa.MD5.MD5.CalcularStringMD5(zipped);
            Publication.Publisher.Container("files").GetBlockBlobReference(md5).UploadFromByteArray(zipped, 0, zipped.Length);
            var items = new List<DownloadItem> { new DownloadItem(Updater.BlobsTls, "files", md5, "a.dll.zip", "System", zipped.Length, null) };

            download.CancelDownloadProcess();

            await Assert.ThrowsAnyAsync<Exception>(() => download.DownloadAsync(items, destination));
            Assert.False(items[0].Downloaded);
            Assert.False(File.Exists(Path.Combine(destination, "System", "a.dll.zip")));
        }
    }
}
