using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Symeza.DataAccess.Infrastructure;
using Xunit;
using Zentato.Publisher;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Command;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Infraestructure.Helpers;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Components.Enums;
using Zentato.Publisher.Resources.PublisherResources;
using Zentato.Publisher.Stores;
using Zentato.Publisher.ViewModels;
using StandIn = Tests.Publication.Publisher;

namespace Tests.ZentatoPublisher
{
    /// <summary>
    /// The publisher program's jobs (054) as App.OnStartup and the view models join the commands,
    /// up to the WPF windows, which Mono lacks.
    /// </summary>
    public partial class PublisherTests
    {
        private readonly NavigationStore _navigation = new NavigationStore();
        private readonly ModalNavigationStore _modal = new ModalNavigationStore();

        private SaveCopyViewModel SaveCopy() =>
            new SaveCopyViewModel(_navigation, _modal, _config, Get<IValidationService>(), Get<IComponentsService>(), Get<ILogService>(), Get<IIOService>(), Get<IBackupService>(), Get<IStorageService>(), Get<IPublicationProcessFactory>());

        private static async Task Until(Func<bool> done)
        {
            for (var i = 0; i < 1200 && !done(); i++)
            {
                await Task.Delay(100);
            }

            Assert.True(done());
        }

        [Fact]
        public async Task TheStartReadsItsArgumentsAndANewerPublisherHandsItsCommandsToTheExecutor()
        {
            var none = new string[0];
            var plain = new PublisherConfig();
            StartupArgs.SetInitializationProperties(none, plain);
            Assert.Equal(string.Empty, StartupArgs.GetIntegrationFilePath(none) + StartupArgs.GetJwt(none));
            Assert.False(plain.UploadOnly || plain.ContinuePublication);

            var args = new[] { "-p", "\"" + Path.Combine(_work, "pub.ini") + "\"", "-u", "\"" + _work + "\"", "-tk", "TOKEN" };
            StartupArgs.SetInitializationProperties(args, _config);
            Assert.Equal(Path.Combine(_work, "pub.ini"), StartupArgs.GetIntegrationFilePath(args));
            Assert.Equal("TOKEN", StartupArgs.GetJwt(args));
            Assert.True(_config.UploadOnly && _config.ContinuePublication);
            Assert.Equal(_work, _config.SaveCopyFolder);

            // A newer release. Mono cannot compile AutoUpdateManager.UpdateZentatoPublisher (it shows the WPF
            // MessageWindow on failure): its steps run here on the unpacked release, the executor (003) and one new file.
            StandIn.Post("v1/Updates/Releases", new { ApplicationName = App.ApplicationName, Version = "99.0", FileUri = "http://127.0.0.1/pub.zip" });
            var update = await Get<IUpdatesRepository>().GetUpdateAsync(typeof(StartupArgs).Assembly.GetName().Version.ToString(), App.ApplicationName);
            Assert.True(update.HasNewVersion);
            Assert.Equal("http://127.0.0.1/pub.zip", update.FileUri);

            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var release = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pub_au")).FullName;
            var newFile = "pub_au_" + _name + ".txt";
            File.WriteAllText(Path.Combine(release, newFile), _unique);
            foreach (var file in new[] { "SymeZa.ExecutorDeComandos.exe", "Symeza.Cryptography.dll" })
            {
                File.Copy(Path.Combine(bin, file), Path.Combine(release, file), true);
            }

            var manager = typeof(StartupArgs).Assembly.GetType("Zentato.Publisher.Infraestructure.Managers.AutoUpdateManager");
            var commands = (XElement)manager.GetMethod("CreateCommandToCopy", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { release, bin, args });
            var commandFile = Path.Combine(Path.GetTempPath(), "pub_au.comandos");
            commands.Save(commandFile);
            // The executor starts; the publisher's shutdown for the update needs WPF.
            Assert.Throws<Exception>(() => CommandExecutor.Execute($"\"{commandFile}\"", Path.Combine(release, "SymeZa.ExecutorDeComandos.exe")));

            Assert.Equal(new[] { "copiar", "copiar", "copiar", "executarArquivo", "deletar" }, commands.Elements("comando").Select(c => (string)c.Attribute("id")));
            Assert.Equal("\"-p\" \"\"" + Path.Combine(_work, "pub.ini") + "\"\" \"-u\" \"\"" + _work + "\"\" \"-tk\" \"TOKEN\" ", (string)commands.Elements("comando").ElementAt(3).Elements().Last().Attribute("valor"));
            // The executor copies the new file beside the publisher and deletes the release's folder.
            await Until(() => File.Exists(Path.Combine(bin, newFile)) && !Directory.Exists(release));
            File.Delete(Path.Combine(bin, newFile));
        }

        [Fact]
        public async Task ChoosesAComponentBySearchTextAndGoesToItsSourceFolder()
        {
            Choose(eComponentType.Library);
            var components = new ComponentsViewModel(_navigation, _modal, _config, Get<IValidationService>(), Get<IComponentsService>(), Get<ILogService>(), Get<IIOService>(), Get<IBackupService>(), Get<IStorageService>(), Get<IComponentTypesService>(), Get<IPublicationProcessFactory>());
            await components.Loading;

            components.TextSearch = _name.ToUpper();
            var chosen = Assert.Single(components.FilteredComponents);
            chosen.ChooseCommand.Execute(null);

            await Until(() => _navigation.CurrentViewModel is SourceFolderViewModel);
            Assert.Same(chosen, ((SourceFolderViewModel)_navigation.CurrentViewModel).ComponentViewModel);
            Assert.Same(chosen.Component, _config.Component);
            Assert.Equal(eComponentType.Library, chosen.Component.ComponentType.EComponentType);

            // A component whose type the server does not know shows that error and stays on the list.
            var before = _navigation.CurrentViewModel;
            var untyped = new ComponentsViewModel(_navigation, _modal, _config, Get<IValidationService>(), Get<IComponentsService>(), Get<ILogService>(), Get<IIOService>(), Get<IBackupService>(), Get<IStorageService>(), new NoComponentType(), Get<IPublicationProcessFactory>());
            await untyped.Loading;
            untyped.TextSearch = _name.ToUpper();
            Assert.Single(untyped.FilteredComponents).ChooseCommand.Execute(null);
            await Until(() => _modal.CurrentViewModel is ErrorMessageViewModel);
            Assert.Equal(PublisherResources.ResourceManager.GetString("ComponentTypeNotFound"), ((ErrorMessageViewModel)_modal.CurrentViewModel).Message);
            Assert.Same(before, _navigation.CurrentViewModel);

            // A lookup that fails shows its error, as the commands do, and leaves the list empty.
            var failing = new ComponentsViewModel(_navigation, _modal, _config, Get<IValidationService>(), new NoComponents(), Get<ILogService>(), Get<IIOService>(), Get<IBackupService>(), Get<IStorageService>(), Get<IComponentTypesService>(), Get<IPublicationProcessFactory>());
            await failing.Loading;
            Assert.Equal(PublisherResources.ResourceManager.GetString("ComponentsNotFound"), Assert.IsType<ErrorMessageViewModel>(_modal.CurrentViewModel).Message);
            Assert.Empty(failing.FilteredComponents);
        }

        /// <summary>A service that finds no components.</summary>
        private sealed class NoComponents : IComponentsService
        {
            public Task<System.Collections.Generic.IEnumerable<Component>> GetComponentsAsync() => throw new Zentato.Publisher.Application.Exceptions.CustomException("ComponentsNotFound");

            public Task<Component> GetComponentByProductIdAsync(string serialNumber, int productId) => throw new NotSupportedException();
        }

        /// <summary>A server that knows no component type.</summary>
        private sealed class NoComponentType : IComponentTypesService
        {
            public Task<ComponentType> GetComponentTypeAsync(int componentId, string serialNumber) => throw new Zentato.Publisher.Application.Exceptions.CustomException("ComponentTypeNotFound");
        }

        [Fact]
        public async Task ProcessesACatalogPublicationFromItsIntegrationFile()
        {
            var productId = new Random().Next(1000, int.MaxValue);
            var component = Choose(eComponentType.Catalog);
            var library = "LIB" + _unique;
            StandIn.Post("v1/VendorUpdate/ProductRelatedComponents", new { SerialNumber = StandIn.Serial, ProductId = productId, Name = _name, FriendlyName = "Catalog", ComponentId = component.ComponentId, ComponentTypeId = 8 });
            StandIn.Post("v1/LicenseProducts", new { Id = productId, Name = "Kitchens", Active = true, Library = library });
            var file = Path.Combine(_work, "pub.ini");
            XmlObjectSerializer<PublicationIni>.Save(new PublicationIni { SerialNumber = StandIn.Serial, LibraryId = library, ProductId = productId, PublicationPath = _source }, file);
            _config.SetPublicationIni(XmlObjectSerializer<PublicationIni>.Load(file));
            var command = new ProcessCatalogPublicationCommand(_modal, _config, Get<IProductsService>(), Get<IComponentsService>(), Get<ILogService>());

            await command.ExecuteAsync(null);

            Assert.False(_modal.IsOpen);
            Assert.Equal("Kitchens", _config.LicenseProduct.Name);
            Assert.Equal(component.ComponentId, _config.Component.ComponentId);

            _config.PublicationIni.LibraryId = "NONE" + _unique;
            await command.ExecuteAsync(null);
            Assert.Equal(PublisherResources.ResourceManager.GetString("LicenseProductNotFound"), Assert.IsType<ErrorMessageViewModel>(_modal.CurrentViewModel).Message);
        }

        [Fact]
        public async Task ThePublicationShowsItsPhaseAndTheStepsItReports()
        {
            Choose(eComponentType.Library);
            _config.SetSourceFolder(_source);
            var saveCopy = SaveCopy();
            Assert.Equal(new[] { "#FFBDBDBD", "#FFBDBDBD", "#FF1E88E5", "#FFBDBDBD" }, saveCopy.ProgressPhaseBarViewModel.PhasesSpot1);

            // No control list in temp: the publication runs at once.
            saveCopy.PublishCommand.Execute(null);

            var running = Assert.IsType<RunningPublicationViewModel>(_navigation.CurrentViewModel);
            Assert.Equal(new[] { "#FFBDBDBD", "#FFBDBDBD", "#FFBDBDBD", "#FF1E88E5" }, running.ProgressPhaseBarViewModel.PhasesSpot1);
            // Mono cannot compile PublicationProcessCommand.ExecuteAsync (its end shows the WPF MessageWindow), so it
            // stops at once: the steps it runs, in its order, are UploadAndFinish's; a step they report reaches the screen.
            await Until(() => running.PublicationProcessCommand.CanExecute(null));
            ((PublicationProcessCommand)running.PublicationProcessCommand).ChangeProgress(ePublicationSteps.CleanTempFolder);
            Assert.Equal(PublisherResources.ResourceManager.GetString("CleanTempFolder"), running.CurrentAction);
            Assert.True(running.IsIndeterminate);
        }

        [Fact]
        public async Task ContinuesAnInterruptedPublicationOrCancelsIt()
        {
            Choose(eComponentType.Library);
            _config.SetSourceFolder(_source);
            var interrupted = Fabricate();
            await interrupted.PreCopyAsync(_source);
            interrupted.Copy(_source);
            await interrupted.PreUploadAsync();

            SaveCopy().PublishCommand.Execute(null);
            var question = Assert.IsType<ContinuePublicationViewModel>(_modal.CurrentViewModel);
            question.ContinueCommand.Execute(null);

            Assert.True(_config.ContinuePublication);
            Assert.False(_modal.IsOpen);
            var running = Assert.IsType<RunningPublicationViewModel>(_navigation.CurrentViewModel);
            running.CancelCommand.Execute(null);
            Assert.IsType<SaveCopyViewModel>(_navigation.CurrentViewModel);
            Assert.False(_modal.IsOpen);
        }

        [Fact]
        public void TheSourceFolderLeadsToTheFolderThatKeepsACopy()
        {
            Choose(eComponentType.Library);
            var sourceFolder = new SourceFolderViewModel(_navigation, _modal, new ComponentViewModel(_config.Component), _config, Get<IValidationService>(), Get<IComponentsService>(), Get<ILogService>(), Get<IIOService>(), Get<IBackupService>(), Get<IStorageService>(), Get<IPublicationProcessFactory>());
            sourceFolder.SourceFolder = _source;

            sourceFolder.NextCommand.Execute(null);
            var saveCopy = Assert.IsType<SaveCopyViewModel>(_navigation.CurrentViewModel);
            saveCopy.FolderChose = _work;

            Assert.Equal(_source, _config.SourceFolder);
            Assert.Equal(_work, _config.SaveCopyFolder);
        }
    }
}
