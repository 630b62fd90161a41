using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Bootstrap.Extensions;
using SelroLin.Model.Commom.Entities;
using Serilog;
using Serilog.Core;
using Xunit;

namespace Tests.SelroLinLayers
{
    /// <summary>The jobs around the installation: its revision, the deactivation through 003, the log.</summary>
    [Collection("Plataforma")]
    public class UpdaterInstallationTests
    {
        static readonly string Server = System.Configuration.ConfigurationManager.AppSettings["standInServer"];

        /// <summary>HasUpdateRevision in the installation: the downloaded zentato.version against Program\bin's.</summary>
        public class Revision : InstalledJob
        {
            protected override string[] Run(string[] arguments)
            {
                var services = new ServiceCollection().ConfigureDependencies().BuildServiceProvider();
                services.GetRequiredService<UpdateConfig>().SetProductTempPath(arguments[0]);
                return new[] { services.GetRequiredService<IInstallationService>().HasUpdateRevision().ToString() };
            }
        }

        static void Version(string folder, int revision)
        {
            Directory.CreateDirectory(Path.Combine(folder, "Program", "bin", "Update"));
            File.WriteAllText(Path.Combine(folder, "Program", "bin", "zentato.version"), $"<Version><ReleaseInfo Version=\"5\" Revision=\"{revision}\" Build=\"140\"/></Version>");
        }

        [Fact]
        public void ADownloadedRevisionAboveTheInstalledOneIsAnUpdateRevision()
        {
            var product = Path.Combine(Path.GetTempPath(), "selrolin_" + Guid.NewGuid().ToString("N"));
            Version(product, 2);
            Version(product + "_temp", 3);

            Assert.Equal("True", Updater.RunInstalled<Revision>(product, product + "_temp").Single());
        }

        [Fact]
        public async Task DeactivationRunsTheProductThrough003AndTellsTheServer()
        {
            var updater = new Updater();
            var exe = updater.InProduct("Program", "bin", "Zentato5.exe");
            File.WriteAllText(exe, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/deactivated\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            updater.Config.SetExePath(Path.Combine("Program", "bin", "Zentato5.exe"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SymeZa.ExecutorDeComandos.exe"), Path.Combine(Path.GetTempPath(), "SymeZa.ExecutorDeComandos.exe"), true);

            await updater.Get<IDeactivationService>().DeactivateZentatoAync(true, false);
            await updater.Get<IDeactivationService>().DeactivateZentatoOnServerAsync(updater.Serial);

            Assert.Equal("-desativar", File.ReadAllText(updater.InProduct("Program", "bin", "deactivated")).Trim());
            Assert.Contains("-desativar", File.ReadAllText(Path.Combine(Path.GetTempPath(), "pu_dst.comandos")));
            var deactivations = JArray.Parse(await new HttpClient().GetStringAsync(Server + "/services/ActivationService/Deactivations?SerialNumber=" + updater.Serial));
            Assert.False(string.IsNullOrEmpty((string)deactivations.Single()["ActivationCode"]));
        }

        [Fact]
        public async Task AnErrorIsLoggedWithTheUserToTheLogService()
        {
            var updater = new Updater();
            var marker = Guid.NewGuid().ToString("N");
            var previous = Log.Logger;
            Log.Logger = new LoggerConfiguration().WriteTo.Sink((ILogEventSink)updater.Get<ILogInsightsService>()).CreateLogger();
            try
            {
                updater.Get<ILogService>().Log(new InvalidOperationException(marker), 7, "Cozinhas");
            }
            finally
            {
                Log.Logger = previous;
            }

            JToken logged = null;
            for (int i = 0; i < 50 && logged == null; i++, Thread.Sleep(200))
            {
                var answer = await new HttpClient().GetAsync(Server + "/v1/Logs?Severity=Error");
                if (answer.IsSuccessStatusCode)
                    logged = JArray.Parse(await answer.Content.ReadAsStringAsync()).FirstOrDefault(l => ((string)l["Message"]).Contains(marker));
            }
            Assert.NotNull(logged);
        }
    }
}
