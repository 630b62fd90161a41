using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using File = System.IO.File;
using SelroLin.Components;
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.Managers;
using SelroLin.ViewModels;
using SelroLin.JaldaRen;
using Symeza.DataAccess.Infrastructure;
using Tests.DataAccess;
using Tests.Identity;
using Tests.Publication;
using Xunit;
using Zentato.Entities;
using Zentato.Entities.Enums;
using Zentato.Publication.Entities;

namespace Tests.Updater
{
    /// <summary>
    /// The updater's start and jobs (053) against the stand-in: AppInfo and DataProvider are process
    /// singletons, so the tests share one collection and the stand-in data that Start writes.
    /// </summary>
    [Collection("SelroLin")]
    public class UpdaterTests
    {
        private const string Serial = "SN-16";

        /// <summary>
        /// The start as App.OnStartup runs it up to the update authentication: a token from the
        /// stand-in's sign-in, the licence and product of the serial number in its data, then
        /// Initializer with the arguments.
        /// </summary>
        private static Initializer Start(params string[] args)
        {
            File.WriteAllText(Data("LicensesService/Licenses.json"), "[{\"SerialNumber\":\"" + Serial + "\",\"ERPProductId\":77}]");
            File.WriteAllText(Data("v1/Products.json"), "[{\"Id\":16,\"Name\":\"Zentato 16\",\"Active\":true,\"Library\":\"LIB16\",\"ProductType\":0,\"ERPProduct\":{\"ProductID\":77}}]");
            Zentato.Security.Configurations.SecurityInternalDefaults.InitializeSecurityProperties((int)SelroLin.eZentatoApplications.SelroLin, "", SignInStandIn.NewUserToken(out _, out _));

            var initializer = new Initializer(args);
            var updateConfig = initializer.LoadUpdateConfigurations();
            updateConfig.InstalledProductPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "selrolin16", "product"));
            initializer.SetUpAppInfo(updateConfig);
            return initializer;
        }

        private static string Data(string path)
        {
            var file = StandIn.Data(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            return file;
        }

        [Fact]
        public void TheStartReadsTheArgumentsAndTheProductOfTheSerialNumber()
        {
            Start("-sn", Serial, "-pc", "PK16", "-l", "LIB16", "-s");

            var appInfo = AppInfo.GetInstance();
            Assert.Equal(Serial, appInfo.UpdateConfig.SerialNumber);
            Assert.Equal("PK16", appInfo.UpdateConfig.ProductKey);
            Assert.True(appInfo.GetData<bool>(AppInfo.SILENTMODE));
            Assert.Equal(@"Program\bin\Zentato5.exe", appInfo.GetData<string>(AppInfo.EXEPATH));
            Assert.Equal("Zentato 16", DataProvider.GetInstance().GetProduct(Serial).Name);
            Assert.EndsWith(Path.Combine(@"Program\bin\Update", AppInfo.UPDATELISTS), appInfo.UpdateControlListsPath);
        }

        [Fact]
        public void TheUpdateAuthenticationIsRefused()
        {
            Start("-sn", Serial, "-pc", "PK16", "-l", "LIB16");
            AppInfo.GetInstance().UpdateConfig.SystemId = "LIB16";

            var result = new Zentato.Publication.Services.ValidationService().ValidateUpdateAuthentication(Serial);

            Assert.False(result.Success);
        }

        [Fact]
        public void ADoneManifestCountsOnlyForThisInstallation()
        {
            Start("-sn", Serial, "-pc", "PK16", "-l", "LIB16");
            var temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "selrolin16", "pu_done")).FullName;
            var done = Path.Combine(temp, "done");
            var product = AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName;

            XmlObjectSerializer<InstallationData>.Save(new InstallationData { ZentatoSource = Path.Combine(product, @"Program\bin\") }, done);
            Assert.True(new UpdateHelper(temp).HasDownloadedUpdate());

            XmlObjectSerializer<InstallationData>.Save(new InstallationData { ZentatoSource = @"C:\other\Program\bin\" }, done);
            Assert.False(new UpdateHelper(temp).HasDownloadedUpdate());
        }

        [Fact]
        public void TheUpdatePeriodAndTheAutomaticModeDecideWhetherTheUpdateIsForced()
        {
            var appInfo = AppInfo.GetInstance();
            appInfo.UpdateConfig = new UpdateConfigurations { Interval = 2, LastRun = DateTime.Now.AddDays(-1) };
            Assert.False(appInfo.IsInUpdatePeriod);

            appInfo.UpdateConfig.LastRun = DateTime.Now.AddDays(-2).AddMinutes(-1);
            Assert.True(appInfo.IsInUpdatePeriod);

            StartupArgs.ExecuteA(new[] { "-a" }, appInfo);
            Assert.True(appInfo.GetData<bool>(AppInfo.FORCEUPDATE));
            StartupArgs.ExecuteAC(new[] { "-a", "-ac" }, appInfo);
            Assert.True(appInfo.GetData<bool>(AppInfo.AUTOMATICCHECK));
            Assert.False(appInfo.GetData<bool>(AppInfo.ISTRAYICON));
        }

        [Fact]
        public void PublicationsWhoseInstalledListHoldsTheirVersionAreNotOffered()
        {
            var appInfo = AppInfo.GetInstance();
            appInfo.UpdateControlListsPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "selrolin16", Guid.NewGuid().ToString("N"))).FullName;
            XmlObjectSerializer<UpdateFilesList>.Save(new UpdateFilesList { Version = "5.2.0" }, Path.Combine(appInfo.UpdateControlListsPath, "1"));

            var left = PublicationsHelper.RemoveUpdatedPublications(new List<PublicationPackageItem>
            {
                new PublicationPackageItem { PublicationId = 10, ComponentId = 1, eComponentType = eComponentType.Zentato, PublicationVersion = "5.2.0" },
                new PublicationPackageItem { PublicationId = 20, ComponentId = 2, eComponentType = eComponentType.Library, PublicationVersion = "1.0" },
            });

            Assert.Equal(new[] { 20 }, left.Select(p => p.PublicationId));
        }

        /// <summary>
        /// Publishes a program in Azurite as the publisher leaves it (each file zipped under its MD5,
        /// the zipped control list at publicationslist/{id}) with its server and package in the
        /// stand-in's data.
        /// </summary>
        private static int PublishProgram(string version, params (string Path, string Name, string Text)[] files)
        {
            var work = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "selrolin16", Guid.NewGuid().ToString("N"))).FullName;
            var publicationId = new Random().Next(1000, int.MaxValue);
            var list = new XElement("ComponentFilesList", new XElement("ComponentID", 1), new XElement("PublicationId", publicationId),
                new XElement("ComponentType", eComponentType.Zentato), new XElement("ComponentFiles"));
            foreach (var file in files)
            {
                var source = Publisher.Write(Path.Combine(work, Guid.NewGuid().ToString("N"), file.Name), file.Text);
                var md5 = SymeZa.MD5.MD5.CalcularStringMD5(source);
                SymeZa.Zip.Compactar(source, source + ".zip");
                Publisher.Container("files").GetBlockBlobReference(md5).UploadFromFile(source + ".zip");
                list.Element("ComponentFiles").Add(new XElement("File", new XAttribute("Name", file.Name), new XAttribute("ZippedName", file.Name + ".zip"),
                    new XAttribute("Lenght", new FileInfo(source).Length), new XAttribute("RelativePath", file.Path), new XAttribute("MD5", md5), new XAttribute("FileIsToUpdate", true)));
            }
            var controlList = Path.Combine(work, "ControlList.xml");
            list.Save(controlList);
            SymeZa.Zip.Compactar(controlList, controlList + ".zip");
            Publisher.Container("publicationslist").GetBlockBlobReference(publicationId.ToString()).UploadFromFile(controlList + ".zip");

            File.WriteAllText(Data($"PublicationsService/Publications/{publicationId}/Servers.json"),
                $"[{{\"ServerId\":1,\"Uri\":\"{Publisher.Blobs}\",\"StorageFiles\":\"files\",\"StorageList\":\"publicationslist\"}}]");
            File.WriteAllText(Data("PublicationsService/PublicationsPackages.json"),
                $"[{{\"serialNumber\":\"{Serial}\",\"PublicationId\":{publicationId},\"ComponentId\":1,\"ComponentName\":\"Zentato\",\"eComponentType\":{(int)eComponentType.Zentato},\"PublicationVersion\":\"{version}\",\"IsVisibleOnUI\":true}}]");
            return publicationId;
        }

        [Fact]
        public void TheChosenComponentsAreDownloadedReusedAndStagedForTheInstall()
        {
            Start("-sn", Serial, "-pc", "PK16", "-l", "LIB16");
            var appInfo = AppInfo.GetInstance();
            var product = appInfo.UpdateConfig.InstalledProductPath.FullName;
            var controlList = appInfo.GetData<string>(AppInfo.UPDATECONTROLLISTFILE);
            Directory.CreateDirectory(Path.GetDirectoryName(controlList));
            XmlObjectSerializer<UpdateControlList>.Save(new UpdateControlList { ComponentControl = new List<ComponentControl>() }, controlList);
            var publicationId = PublishProgram("5.3.0", ("bin", "a.dll", "same"), ("bin/x", "b.dll", "same"), ("", "c.txt", "other"));

            // The check as UpdatesViewModel.SearchForUpdates makes it, then the choice of the main window.
            appInfo.AddData("CurrentSelectedProgramId", 0);
            var packages = PublicationsHelper.GetPublicationsPackagesByProgramId(PublicationsHelper.GetPublicationsPackages(),
                PublicationsHelper.GetCurrentProgramPublicationId(DataProvider.GetInstance().GetPublicationsPackage(Serial)));
            var sas = new Zentato.Publication.Repositories.SasRepository(new Symeza.DataAccess.Services.WebApiRequester(Symeza.DataAccess.Enums.eMediaType.Json, Zentato.Security.Providers.AuthHeaderProvider.GetAuthHeader()))
                .GetUpdateReadContainerSasTokenAsync(AppInfo.CONTAINERLIST, Serial).GetAwaiter().GetResult().SasToken;
            appInfo.AddData(AppInfo.COMPONENTFILESLISTS, packages.Select(p => PublicationsHelper.DownloadControlLists(p, ConnectionUpManager.GetInstance().GetPublicationServers(p.PublicationId), sas)).ToList());
            appInfo.AddData(AppInfo.SELECTEDCOMPONENTS, packages);

            // Its completion handler needs WPF: a context of the test's own runs the worker's callbacks.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var running = new RunningUpdateViewModel();
            for (var i = 0; i < 600 && running.Worker.IsBusy; i++)
                Thread.Sleep(100);

            var temp = appInfo.ProductTempPath;
            Assert.Equal(new[] { publicationId }, packages.Select(p => p.PublicationId));
            Assert.Equal("same", File.ReadAllText(Path.Combine(temp, "bin", "x", "b.dll")));
            Assert.Equal("other", File.ReadAllText(Path.Combine(temp, "c.txt")));
            Assert.True(new UpdateHelper(temp).HasDownloadedUpdate());
            var staged = XmlObjectSerializer<InstallationData>.Load(Path.Combine(temp, "done")).Parameters.Select(p => p.Dest.Replace('\\', '/')).ToList();
            Assert.Contains(product + "/bin/x/b.dll", staged);
            Assert.Equal("5.3.0", XmlObjectSerializer<UpdateControlList>.Load(Path.Combine(temp, @"Program\bin\Update", "updateControlList.list")).ComponentControl.Single().Version);
        }

        [Fact]
        public void TheServicesAreUpAndANewerUpdaterIsFound()
        {
            Start("-sn", Serial, "-pc", "PK16", "-l", "LIB16");
            File.WriteAllText(Data("PublicationsService/Applications/SelroLin/Versions.json"),
                "[{\"Version\":\"1.0.0.0\",\"FileUri\":\"x\"},{\"Version\":\"99.0.0.0\",\"FileUri\":\"http://127.0.0.1:10000/devstoreaccount1/updater/SelroLin.zip\"}]");

            Assert.True(ConnectionUpManager.GetInstance().SetServicesConnectionUp());
            Assert.True(AutoUpdateManager.GetInstance().HasNewSelroLin);
        }

        [Fact]
        public void TheStatusTabShowsTheLabelAndTheShippedImageOfEachStatus()
        {
            var images = new System.Resources.ResourceSet(typeof(UpdateHelper).Assembly.GetManifestResourceStream("SelroLin.g.resources"));
            var component = new SelroLin.Models.ComponentStatusModel("Zentato", "5.3.0", null);

            component.SetStatus(SelroLin.Components.Enums.eUpdateStatus.Outdated);
            Assert.Equal("Outdated", component.UpdateStatus);
            Assert.NotNull(images.GetObject(component.UpdateStatusImage.Replace("/SelroLin;component/", "").ToLowerInvariant()));

            component.SetStatus(SelroLin.Components.Enums.eUpdateStatus.New);
            Assert.Equal("", component.UpdateStatusImage);
            Assert.NotEmpty(component.UpdateStatus);
        }
    }
}
