using Microsoft.Extensions.DependencyInjection;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Factory;
using Zentato.Publisher.Application.Services;
using Zentato.Publisher.Model.Commom.Entities;

namespace Zentato.Publisher.Application.Extensions
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>The services and the one PublisherConfig of the run, all singletons.</summary>
        public static IServiceCollection ResolveApplicationDependencies(this IServiceCollection services)
        {
            services.AddSingleton<PublisherConfig>();
            services.AddSingleton<IValidationService, ValidationService>();
            services.AddSingleton<IComponentsService, ComponentsService>();
            services.AddSingleton<IComponentTypesService, ComponentTypesService>();
            services.AddSingleton<IProductsService, ProductsService>();
            services.AddSingleton<ILogService, LogService>();
            services.AddSingleton<IIOService, IOService>();
            services.AddSingleton<IBackupService, BackupService>();
            services.AddSingleton<IStorageService, StorageService>();
            services.AddSingleton<IPublicationProcessFactory, PublicationProcessFactory>();

            return services;
        }
    }
}
