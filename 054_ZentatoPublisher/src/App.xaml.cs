using System;
using System.Reflection;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Symeza.DataAccess.Infrastructure;
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Bootstrap.Extensions;
using Zentato.Publisher.Command;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Infraestructure.Helpers;
using Zentato.Publisher.Infraestructure.Managers;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Stores;
using Zentato.Publisher.ViewModels;
using Zentato.Publisher.Views;
using Zentato.Publisher.Views.UserControlViews;

namespace Zentato.Publisher
{
    /// <summary>
    /// The start: the arguments (-p integration file, -u save-copy folder, -tk token), security with
    /// the token, composition through 001, the licence check, a newer publisher, then the main window
    /// on the components (or, with an integration file, on its catalog's save-copy step).
    /// </summary>
    public partial class App
    {
        public const string ApplicationName = "Zentato Publisher";

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var jwt = StartupArgs.GetJwt(e.Args);
            Security.Configurations.SecurityInternalDefaults.InitializeSecurityProperties((int)ApplicationType.Publisher, "", jwt);
            // 004's requests sign with 008's token.
            Zentato.Security.Configurations.SecurityInternalDefaults.InitializeSecurityProperties((int)ApplicationType.Publisher, "", jwt);

            var provider = new ServiceCollection().ConfigureDependencies().BuildServiceProvider();
            var publisherConfig = provider.GetRequiredService<PublisherConfig>();
            ExceptionHandler.Initialize(publisherConfig);
            StartupArgs.SetInitializationProperties(e.Args, publisherConfig);
            var integrationFilePath = StartupArgs.GetIntegrationFilePath(e.Args);
            if (!string.IsNullOrEmpty(integrationFilePath))
            {
                publisherConfig.SetIntegrationFilePath(integrationFilePath);
                publisherConfig.SetSourceIsCatalog(true);
                publisherConfig.SetPublicationIni(XmlObjectSerializer<PublicationIni>.Load(integrationFilePath));
            }

            try
            {
                var ini = publisherConfig.PublicationIni;
                await provider.GetRequiredService<IValidationService>().ValidatePublisherAuthenticationAsync(ini?.SerialNumber, ini?.ComponentId, ini?.ProductId);

                var update = await provider.GetRequiredService<IUpdatesRepository>().GetUpdateAsync(Assembly.GetExecutingAssembly().GetName().Version.ToString(), ApplicationName);
                if (update != null && update.HasNewVersion)
                {
                    // The update's commands restart the publisher; this one shuts down.
                    if (!AutoUpdateManager.UpdateZentatoPublisher(e.Args, update))
                    {
                        Shutdown();
                    }

                    return;
                }

                var navigationStore = new NavigationStore();
                var modalNavigationStore = new ModalNavigationStore();
                MainWindow = new MainWindow(navigationStore, modalNavigationStore);
                MainWindow.Show();
                navigationStore.CurrentViewModel = await FirstViewModelAsync(provider, publisherConfig, navigationStore, modalNavigationStore);
            }
            catch (Exception exception)
            {
                MessageWindow.Show(ExceptionHandler.HandleException(exception, provider.GetRequiredService<ILogService>()), ApplicationName, eMessageType.Error);
                Shutdown();
            }
        }

        private static async System.Threading.Tasks.Task<ViewModelBase> FirstViewModelAsync(IServiceProvider provider, PublisherConfig publisherConfig, NavigationStore navigationStore, ModalNavigationStore modalNavigationStore)
        {
            T Get<T>() => provider.GetRequiredService<T>();

            if (publisherConfig.SourceIsCatalog)
            {
                await new ProcessCatalogPublicationCommand(modalNavigationStore, publisherConfig, Get<IProductsService>(), Get<IComponentsService>(), Get<ILogService>()).ExecuteAsync(null);
                if (publisherConfig.Component != null && !modalNavigationStore.IsOpen)
                {
                    publisherConfig.SetComponentType(await Get<IComponentTypesService>().GetComponentTypeAsync(publisherConfig.Component.ComponentId, publisherConfig.PublicationIni.SerialNumber));
                    publisherConfig.SetSourceFolder(publisherConfig.PublicationIni.PublicationPath);
                    return new SaveCopyViewModel(navigationStore, modalNavigationStore, publisherConfig, Get<IValidationService>(), Get<IComponentsService>(), Get<ILogService>(), Get<IIOService>(), Get<IBackupService>(), Get<IStorageService>(), Get<IPublicationProcessFactory>());
                }
            }

            return new ComponentsViewModel(navigationStore, modalNavigationStore, publisherConfig, Get<IValidationService>(), Get<IComponentsService>(), Get<ILogService>(), Get<IIOService>(), Get<IBackupService>(), Get<IStorageService>(), Get<IComponentTypesService>(), Get<IPublicationProcessFactory>());
        }
    }
}
