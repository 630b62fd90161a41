using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Bootstrap.Extensions;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Download.Entities;
using SelroLin.Model.Licenses.Enums;
using SelroLin.Model.Updates.Entities;
using Serilog;
using Serilog.Core;
using Tests.Publication;
using Xunit;

namespace Tests.SelroLinLayers
{
    /// <summary>
    /// The jobs of the updater's service layers (048-052 through 011), against the stand-ins
    /// (stubs/Servers and Azurite, which .ci/run starts) and behind the licence checks.
    /// </summary>
    [Collection("Plataforma")]
    public class UpdaterTests
    {
        /// <summary>Job 1 in the installation: registro.sys, melreNia.config and the arguments.</summary>
        public class Configure : InstalledJob
        {
            protected override string[] Run(string[] arguments)
            {
                var services = new ServiceCollection().ConfigureDependencies().BuildServiceProvider();
                var config = services.GetRequiredService<UpdateConfig>();
                config.SetStartupArgs(arguments);
                var configuration = services.GetRequiredService<IConfigurationService>();
                configuration.SetUpdateConfigAsync().Wait();
                configuration.SetUpAppAsync().Wait();
                configuration.UpdateLastRunAsync(new DateTime(2026, 3, 4)).Wait();
                return new[]
                {
                    config.SerialNumber, config.ProductKey, config.Library, config.InstalledProductPath.FullName, config.IsSilentMode.ToString(),
                    config.Product.Name, config.ExePath, new Symeza.Cryptography.Cryptographer().ReadEncryptedFile(config.ConfigFilePath)
                };
            }
        }

        [Fact]
        public void ConfigurationComesFromTheInstallationTheArgumentsAndTheLicence()
        {
            var product = Path.Combine(Path.GetTempPath(), "selrolin_" + Guid.NewGuid().ToString("N"));
            var serial = "SN-" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var productId = new Random().Next(100000, 900000);
            Directory.CreateDirectory(Path.Combine(product, "Program", "bin", "Update"));
            Directory.CreateDirectory(Path.Combine(product, "System", "Repository"));
            File.Copy(Libraries.RepositoryReaderTests.CriarRegistro(new Hashtable { { "ID", "SYS" } }), Path.Combine(product, "System", "Repository", "registro.sys"));
            Directory.CreateDirectory(Path.Combine(product, "Local", "Config", "MelreNia"));
            new Symeza.Cryptography.Cryptographer().WriteEncryptedFile($"<CONFIGURATIONS><SERIALNUMBER>{serial}</SERIALNUMBER><PRODUCTKEY>PK1</PRODUCTKEY><SYSTEMID>07</SYSTEMID><LASTRUN>x</LASTRUN></CONFIGURATIONS>",
                Path.Combine(product, "Local", "Config", "MelreNia", "melreNia.config"));
            Publisher.Post("v1/Licenses", new { SerialNumber = serial, ProductId = productId, ErpProductId = 70, Contract = new { Id = 1 } });
            Publisher.Post("v1/Products", new { Id = productId, Name = "Cozinhas", Active = true, Library = "07", ErpCode = "ERP7", PublicationLinkedToLibrary = false });

            var result = Updater.RunInstalled<Configure>(product, "-pc", "PC9", "-l", "7", "-s");

            Assert.Equal(new[] { serial, "PC9", "07", new DirectoryInfo(product).FullName, "True", "Cozinhas", @"Program\bin\Zentato5.exe" }, result.Take(7));
            Assert.Contains($"<LASTRUN>{new DateTime(2026, 3, 4).ToShortDateString()}</LASTRUN>", result[7]);
        }

        [Fact]
        public async Task TheUpdateAuthenticationAndTheLicenceValidationAreRefused()
        {
            var updater = new Updater();
            updater.Config.SetProductKey("PK1");

            var authentication = await updater.Get<IValidationService>().ValidateUpdateAuthenticationAsync(updater.Serial);
            Assert.Equal((403, "Unauthorized"), (authentication.StatusCode, authentication.StatusMessage));

            var licence = await updater.Get<ILicenseService>().GetLicenseValidationAsync(updater.Serial, "PK1", "07");
            Assert.NotEqual(LicenseResponse.Success, licence.Response);
            Assert.False(licence.Deactivate);
            await updater.Get<IValidationService>().IsValidZentatoAsync(updater.Config);
            await updater.Get<ILicenseService>().PutLicenseLastUpdateAsync();
        }

        [Fact]
        public async Task AnUpdateIsFoundDownloadedFinalizedAndInstalled()
        {
            var updater = new Updater();
            int program = new Random().Next(100000, 900000), system = program + 1;
            updater.Publish(program, 1, 1, "5.2.0");
            updater.Publish(system, 12, 2, "1.0.1", new[] { new { CompatibleComponentId = 1, CompatibilityVersion = "5.0" } });
            Updater.Upload(system, 12, "System", (Path.Combine("System", "a.dll"), "same"), (Path.Combine("System", "b", "a.dll"), "same"), (Path.Combine("System", "c.txt"), "other"));
            var publications = updater.Get<IPublicationsService>();
            var download = updater.Get<IDownloadService>();

            Assert.True(await publications.HasNewUpdateAsync());
            var chosen = (await publications.GetPublicationsPackageAsync()).Where(p => p.ComponentId == 12).ToList();
            updater.Config.SetCurrentPublicationPackageItems(chosen);
            var lists = await publications.GetComponentFilesListAsync(chosen);
            await publications.CreateUpdaterListAsync(lists);
            updater.Config.SetComponentFilesList(lists);
            await publications.GetPackageDownloadUpdateAsync();
            var package = Assert.Single(updater.Config.UpdatePackages);
            Assert.Equal((3, 2), (package.TotalFilesCount, package.ItemsToDownload.Count()));
            await download.DownloadBootstrapAsync(package, await download.GetPublicationServersAsync(system), 3, new CancellationTokenSource());
            await publications.FinalizeAsync(updater.Config.UpdatePackages, lists);
            updater.Get<IInstallationService>().CopyUpdatedFiles(updater.Config.InstallationData, new CancellationTokenSource());

            Assert.Equal("same", File.ReadAllText(updater.InProduct("System", "b", "a.dll")));
            Assert.Equal("other", File.ReadAllText(updater.InProduct("System", "c.txt")));
            Assert.True(File.Exists(updater.InProduct("Program", "Plugins", "pluginsControl.data")));
            var control = updater.Get<IIOService>().Load<UpdateControlList>(updater.Config.UpdateControlListFile);
            Assert.Equal(("1.0.1", system), (control.ComponentControl.Single().Version, control.ComponentControl.Single().PublicationId));

            await publications.PostUpdatesAsync();
            var posted = JArray.Parse(await new System.Net.Http.HttpClient().GetStringAsync(System.Configuration.ConfigurationManager.AppSettings["standInServer"] + "/v1/VendorUpdate/Update/Updates?SerialNumber=" + updater.Serial));
            Assert.Equal("1.0.1", (string)posted.Single()["PublicationVersion"]);
        }
    }
}
