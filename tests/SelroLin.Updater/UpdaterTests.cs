using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using File = System.IO.File;
using SelroLin.Components;
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.Security;
using SelroLin.JaldaRen;
using Symeza.DataAccess.Infrastructure;
using Tests.DataAccess;
using Tests.Identity;
using Xunit;
using Zentato.Entities;
using Zentato.Entities.Enums;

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
        public void TheUpdateAuthenticationAndTheLicenceCheckAreRefused()
        {
            Start("-sn", Serial, "-pc", "PK16", "-l", "LIB16");
            AppInfo.GetInstance().UpdateConfig.SystemId = "LIB16";

            var result = new Zentato.Publication.Services.ValidationService().ValidateUpdateAuthentication(Serial);

            Assert.False(result.Success);
            Assert.ThrowsAny<Exception>(() => Authentication.IsValidZentato());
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
    }
}
