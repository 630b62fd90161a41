using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Tests.AddIns;
using Tests.Identity;
using Xunit;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Bootstrap.Extensions;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Components.Enums;
using StandIn = Tests.Publication.Publisher;

namespace Tests.ZentatoPublisher
{
    /// <summary>
    /// The publisher's layers as 001's ConfigureDependencies joins them, against the stand-ins
    /// (stubs/Servers and Azurite), from behind the licence check (a signed-in publisher). Each
    /// publication waits 004's 20 s for its delta. The Plataforma collection runs these one at a
    /// time (004's ConfigFileHelper and InvalidFilesLogHelper have one instance).
    /// </summary>
    [Collection("Plataforma")]
    public partial class PublisherTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "publisher_" + Guid.NewGuid().ToString("N"));
        private readonly string _source;
        private readonly string _name = "Component" + Guid.NewGuid().ToString("N");
        private readonly string _unique = Guid.NewGuid().ToString();
        private readonly ServiceProvider _provider;
        private readonly PublisherConfig _config;

        public PublisherTests(PlataformaFixture plataforma)
        {
            StandIn.SignIn();
            Zentato.Publisher.Security.Configurations.SecurityInternalDefaults.InitializeSecurityProperties(1, "publisher", SignInStandIn.NewUserToken(out _, out _));
            _provider = new ServiceCollection().ConfigureDependencies().BuildServiceProvider();
            _config = _provider.GetRequiredService<PublisherConfig>();
            _config.SetPublicationIni(new PublicationIni { SerialNumber = StandIn.Serial });
            _source = Path.Combine(_work, "System");
            StandIn.Write(Path.Combine(_source, "a.xml"), "<A>" + _unique + "</A>");
            StandIn.Write(Path.Combine(_source, "Kitchen", "b.xml"), "<B>" + _unique + "</B>");
        }

        public void Dispose()
        {
            _provider.Dispose();
            Directory.Delete(_work, true);
        }

        private static JArray GetArray(string path) =>
            JArray.Parse(new System.Net.Http.HttpClient().GetStringAsync(System.Configuration.ConfigurationManager.AppSettings["standInServer"] + "/" + path).Result);

        private T Get<T>() => _provider.GetRequiredService<T>();

        private static string Md5(string path) => SymeZa.MD5.MD5.CalcularStringMD5(path);

        /// <summary>The component of that type in the stand-in, chosen as the program does: its type asked through the service.</summary>
        private Component Choose(eComponentType type, int componentId = 0)
        {
            componentId = componentId == 0 ? new Random().Next(1000, int.MaxValue) : componentId;
            StandIn.Post("PublicationsService/Components", new { ComponentId = componentId, ComponentTypeId = (int)type, Name = _name, FriendlyName = "Friendly " + _name,
                ComponentType = new { ComponentTypeId = (int)type, Name = type.ToString(), MaxPublications = 3 } });
            var component = new Component(_name, "Friendly " + _name, null, componentId, (int)type);
            component.SetComponentType(Get<IComponentTypesService>().GetComponentTypeAsync(componentId, StandIn.Serial).Result);
            _config.SetComponent(component);
            return component;
        }

        private IBasePublicationService Fabricate(CancellationTokenSource cts = null) =>
            Get<IPublicationProcessFactory>().Fabricate(cts ?? new CancellationTokenSource(), _config.Component.ComponentType.EComponentType);

        /// <summary>The steps after the copy, in PublicationProcessCommand's order.</summary>
        private static async Task UploadAndFinish(IBasePublicationService publication)
        {
            await publication.PreUploadAsync();
            await publication.UploadAsync();
            await publication.CreatePublicationAsync();
            await publication.SetFinishedPublicationAsync();
            await publication.FinishAsync();
            publication.DeleteAllControlLists();
            await publication.BackupFilesAsync();
            publication.CleanTempFolder();
        }

        private JObject PublicationOf(Component component) =>
            (JObject)GetArray("PublicationsService/Publications?ComponentId=" + component.ComponentId).Single();

        private void AssertPublished(Component component, params string[] files)
        {
            var publication = PublicationOf(component);
            var id = (int)publication["PublicationId"];
            Assert.True((bool)publication["Finished"]);
            Assert.True(StandIn.Exists("publicationslist", id.ToString()));
            Assert.All(files, f => Assert.True(StandIn.Exists("files", Md5(f)), f));
            Assert.Single(GetArray("PublicationsService/PublicationServers?PublicationId=" + id));
            Assert.Contains(GetArray("PublicationsService/PublicationLogs?PublicationId=" + id), l => (string)l["LogType"] == "PublicationFinished");
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "Publisher", component.Name)));
        }

        [Theory]
        [InlineData(eComponentType.Library)]
        [InlineData(eComponentType.System)]
        public async Task PublishesAComponentFolderOfEachTypeTheFactoryKnows(eComponentType type)
        {
            var component = Choose(type);
            _config.SetSaveCopyFolder(Path.Combine(_work, "Copy"));
            var publication = Fabricate();

            await publication.PreCopyAsync(_source);
            publication.Copy(_source);
            await UploadAndFinish(publication);

            AssertPublished(component, Path.Combine(_source, "a.xml"), Path.Combine(_source, "Kitchen", "b.xml"));
            Assert.Equal("<B>" + _unique + "</B>", File.ReadAllText(Path.Combine(_work, "Copy", _name, "Kitchen", "b.xml")));
        }

        [Fact]
        public async Task ContinuesAnInterruptedPublicationFromTheControlListsInTemp()
        {
            var component = Choose(eComponentType.Library);
            var interrupted = Fabricate();
            await interrupted.PreCopyAsync(_source);
            interrupted.Copy(_source);
            await interrupted.PreUploadAsync();
            var controlList = Get<IIOService>().Load<ComponentFilesList>(Path.Combine(Path.GetTempPath(), "Publisher", _name, "ControlList.xml"));

            _config.SetContinuePublication(true);
            await UploadAndFinish(Fabricate());

            Assert.Equal(2, controlList.ComponentFiles.Count);
            AssertPublished(component, Path.Combine(_source, "a.xml"), Path.Combine(_source, "Kitchen", "b.xml"));
        }

        [Fact]
        public async Task LooksUpTheComponentOfAProductItsTypeAndTheLicenceProductOfALibrary()
        {
            var productId = new Random().Next(1000, int.MaxValue);
            var component = Choose(eComponentType.Catalog);
            var library = "LIB" + _unique;
            StandIn.Post("v1/VendorUpdate/ProductRelatedComponents", new { SerialNumber = StandIn.Serial, ProductId = productId, Name = _name, FriendlyName = "Catalog", ComponentId = component.ComponentId, ComponentTypeId = 8 });
            StandIn.Post("v1/LicenseProducts", new { Id = productId + 1, Name = "Other", Active = true, Library = library });
            StandIn.Post("v1/LicenseProducts", new { Id = productId, Name = "Kitchens", Active = true, Library = library, ErpCode = "K1" });

            var product = await Get<IProductsService>().GetLicenseProductAsync(library, productId);
            var found = await Get<IComponentsService>().GetComponentByProductIdAsync(StandIn.Serial, product.Id);

            Assert.Equal("Kitchens", product.Name);
            Assert.Equal(component.ComponentId, found.ComponentId);
            Assert.Equal(eComponentType.Catalog, component.ComponentType.EComponentType);
            Assert.Equal("LicenseProductNotFound", (await Assert.ThrowsAsync<CustomException>(() => Get<IProductsService>().GetLicenseProductAsync("NONE" + _unique, null))).Message);
        }

        [Fact]
        public async Task CountsTheInvalidFilesWithTheirLogAndTheValidationIsRefused()
        {
            // The validator's rules (tests/DataAccess/StandIn) check component 7 and allow only .xml.
            Choose(eComponentType.System, componentId: 7);
            StandIn.Write(Path.Combine(_source, "notes.txt"), _unique);
            var io = Get<IIOService>();

            await Fabricate().PreCopyAsync(_source);

            Assert.Equal(1, io.CountInvalidFiles(_name));
            Assert.Contains("notes.txt", File.ReadAllText(io.GetInvalidFilesPath(_name)));
            var refused = await Assert.ThrowsAsync<CustomException>(() => Get<IValidationService>().ValidatePublisherAuthenticationAsync(StandIn.Serial, 7));
            Assert.Equal("Unauthorized", refused.Message);
        }

        [Fact]
        public async Task ACancelledPublicationStopsAndItsTempFolderGoes()
        {
            Choose(eComponentType.Library);
            var cts = new CancellationTokenSource();
            var publication = Fabricate(cts);
            await publication.PreCopyAsync(_source);

            cts.Cancel();
            publication.Copy(_source);
            await publication.CleanOldPublicationAsync();

            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "Publisher", _name, "ControlList.xml")));
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "Publisher", _name)));
        }
    }
}
