using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using SelroLin.Components.Enums;
using SelroLin.ExceptionHandler.CustomExceptions;
using Tests.AddIns;
using Xunit;
using Zentato.Publication.Entities;
using Zentato.Publication.Helpers;
using Zentato.Publication.Services;
using Zentato.Publication.Services.Upload;

namespace Tests.Publication
{
    /// <summary>
    /// The checks around a publication: the licence questions (the stand-in refuses them), the
    /// publisher's file constraints, its logs, the plugin control data and the mistakes in a
    /// component folder that stop a publication. In the Plataforma collection with the other
    /// publication tests, since the constraints stand-in file changes what ConfigFileHelper reads.
    /// </summary>
    [Collection("Plataforma")]
    public class PublicationRulesTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "rules004_" + Guid.NewGuid().ToString("N"));

        public PublicationRulesTests(PlataformaFixture plataforma)
        {
            Publisher.SignIn();
        }

        public void Dispose()
        {
            if (Directory.Exists(_work))
                Directory.Delete(_work, true);
        }

        [Fact]
        public void EveryAuthenticationIsRefusedWithTheUnauthorizedMessage()
        {
            var service = new ValidationService();

            foreach (var result in new[] { service.ValidatePublisherAuthentication(Publisher.Serial, 12, 7), service.ValidateDownloaderAuthentication(3, 7), service.ValidateUpdateAuthentication(Publisher.Serial) })
            {
                Assert.False(result.Success);
                Assert.Equal(403, result.StatusCode);
                Assert.Equal("Não autorizado.", result.StatusMessage);
            }
        }

        [Fact]
        public void TheConstraintsComeFromTheServiceElseFromTheEmbeddedFile()
        {
            var config = DataAccess.StandIn.Data("PublicationsService/Publisher/Config.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(config, "<Constrains><IgnoredItems><Extensions><Extension AllowedComponents=\"9\">.bak</Extension></Extensions>" +
                "<Files><File>Thumbs.db</File></Files><Directories><Directory>System/Temp</Directory></Directories></IgnoredItems>" +
                "<NotUpdateList /><InvalidCharacters>|</InvalidCharacters></Constrains>");
            ConfigFileHelper fromService;
            try
            {
                fromService = (ConfigFileHelper)Activator.CreateInstance(typeof(ConfigFileHelper), true);
            }
            finally
            {
                File.Delete(config);
            }
            var embedded = (ConfigFileHelper)Activator.CreateInstance(typeof(ConfigFileHelper), true);

            var source = Path.Combine(_work, "System");
            var names = new[] { "a.xml", "a.bak", "Thumbs.db", "Temp/b.xml", "Scripts/c.js", "d.txt" };
            List<FileInfo> Files() => names.Select(n => new FileInfo(Publisher.Write(Path.Combine(source, n), n))).ToList();

            var files = Files();
            fromService.RemoveIncorrectFiles(files, source, 7, "System", "Rules" + Guid.NewGuid().ToString("N"), true);
            Assert.Equal(new[] { "a.xml", "c.js" }, files.Select(f => f.Name));
            // The validator's rules (component 7: .xml, and .js under Scripts) dropped d.txt, and its log says so.
            var log = InvalidFilesLogHelper.GetInstance();
            Assert.Equal(new[] { Path.Combine(source, "d.txt") }, File.ReadAllLines(log.InvalidFilesPath));
            Assert.Equal(1, log.Count());

            files = Files();
            fromService.RemoveIncorrectFiles(files, source, 9, "Program");
            // The extension is allowed for component 9; the file and directory rules name no type.
            Assert.Equal(new[] { "a.xml", "a.bak", "c.js", "d.txt" }, files.Select(f => f.Name));

            Assert.Equal("|", fromService.ConfigFile.InvalidCharacters);
            Assert.Equal("<>:\"\\\\|?*", embedded.ConfigFile.InvalidCharacters);
            Assert.Empty(embedded.ConfigFile.IgnoredItems.Extensions);
        }

        [Fact]
        public void ThePublisherLogIsKeptInItsFile()
        {
            var path = Path.Combine(_work, "log", "Publisher.log");
            var log = new PublisherLogHelper(path);
            log.Register(eLogDataType.FilesSent, 3);
            log.Update(eLogDataType.FilesSent, 5);
            log.Update(eLogDataType.SizeFileSent, 10);

            var read = new PublisherLogHelper(path).Logs;

            Assert.Equal(new[] { "FilesSent=5", "SizeFileSent=10" }, read.Select(l => l.LogType + "=" + l.Value));
        }

        [Fact]
        public void ThePluginControlIsEncryptedAndNamedByItsMD5()
        {
            var control = PluginDataService.CreatePluginsControlFile("LIB" + Guid.NewGuid().ToString("N"), new List<string> { "KEY1" });

            var written = Path.Combine(PluginDataService.BASETEMPFOLDER, control.MD5);
            Assert.Equal(control.MD5, SymeZa.MD5.MD5.CalcularStringMD5(written));
            Assert.Equal("Program/Plugins", control.RelativePath);
            Assert.Equal("pluginsControl.data.zip", control.ZippedName);
            Assert.DoesNotContain("LIB", File.ReadAllText(written));

            // plugin.data is published encrypted: its MD5 becomes that of the encrypted form, and its zip holds that form.
            var plain = "<PLUGIN ID=\"" + Guid.NewGuid() + "\"/>";
            var list = new ComponentFilesList { SourceFolder = Path.Combine(_work, "source"), BasePath = Path.Combine(_work, "temp") };
            Directory.CreateDirectory(list.BasePath);
            Publisher.Write(Path.Combine(list.SourceFolder, "Program/Plugins/plugin.data"), plain);
            list.AddComponentFiles(new List<ComponentFile> { new ComponentFile { Name = "plugin.data", RelativePath = "Program/Plugins", MD5 = "PLAIN" } });
            PluginDataService.FixEncryptPluginMD5(list);
            PluginDataService.FixPluginFiles(list);

            var md5 = list.ComponentFiles.Single().MD5;
            SymeZa.Zip.Descompactar(Path.Combine(list.BasePath, md5), Path.Combine(_work, "unzipped"), true);
            var unzipped = Directory.GetFiles(Path.Combine(_work, "unzipped")).Single();
            Assert.Equal(md5, SymeZa.MD5.MD5.CalcularStringMD5(unzipped));
            Assert.Equal(plain, new Symeza.Cryptography.Cryptographer("<plugin-control-key>").ReadEncryptedFile(unzipped));
        }

        [Fact]
        public void APathOver260CharactersOrAnInvalidNameStopsThePublication()
        {
            var source = Path.Combine(_work, "System");
            Publisher.Write(Path.Combine(source, "a|b.xml"), "<A/>");
            var list = new ComponentFilesList { Name = "Rules", ComponentID = 7, ComponentType = "System", SourceFolder = source };

            var invalid = Publisher.Run((worker, e) => new PublicationService(worker, e, new PublicationProgressInfo(), list, Publisher.Serial).CreateControlList(source));
            Assert.Equal(new[] { Path.Combine(source, "a|b.xml") }, Assert.IsType<InvalidNamesException>(invalid).InvalidNames);

            var deep = Path.Combine(source, new string('d', 200), new string('e', 60));
            Directory.CreateDirectory(deep);
            list.BasePath = Path.Combine(_work, "temp");
            var tooLong = Publisher.Run((worker, e) => new PublicationService(worker, e, new PublicationProgressInfo(), list, Publisher.Serial).RunSystemTempCopy(list, deep, null, false, null));
            Assert.IsType<PublisherPathTooLongException>(tooLong);
            Assert.False(Directory.Exists(list.BasePath));
        }
    }
}
