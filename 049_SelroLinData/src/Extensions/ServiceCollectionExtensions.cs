/*
 * Registers the data layer's services in a dependency injection container, grouped into the HTTP
 * client, network clients, the serializer, and repositories with the manager. Every registration
 * is a singleton, so each interface resolves to one shared instance for the life of the provider.
 * The repositories and AzureManager shown take network clients and the serializer in their
 * constructors, so the client and serializer methods must also be called before the provider is
 * built. Each method returns the same collection so calls can be chained.
 */
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Clients;
using SelroLin.Data.Repositories;
using SelroLin.Data.Manager;
using SelroLin.Data.Abstractions.Managers;
using SelroLin.Data.Serializers;

namespace SelroLin.Data.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection ResolveClientsDependencies(this IServiceCollection services)
        {
            // One HttpClient instance is shared by every consumer that resolves HttpClient from
            // this container.
            services.AddSingleton<HttpClient>();
            return services;
        }

        public static IServiceCollection ResolveCustomClientsDependencies(this IServiceCollection services)
        {
            services.AddSingleton<IZentatoNetworkClient, ZentatoNetworkClient>();
            services.AddSingleton<IUpdateFunctionNetworkClient, UpdateFunctionNetworkClient>();
            services.AddSingleton<IActivationNetworkClient, ActivationNetworkClient>();
            services.AddSingleton<IHardwareInformationNetworkClient, HardwareInformationNetworkClient>();
            return services;
        }

        public static IServiceCollection ResolveSerializerDependencies(this IServiceCollection services)
        {
            services.AddSingleton<IJsonSerializer, JsonSerializer>();
            return services;
        }
        public static IServiceCollection ResolveDataDependencies(this IServiceCollection services)
        {
            services.AddSingleton<IUpdatesRepository, UpdatesRepository>();
            services.AddSingleton<ILicenseRepository, LicenseRepository>();
            services.AddSingleton<IValidationRepository, ValidationRepository>();
            services.AddSingleton<IProductsRepository, ProductsRepository>();
            services.AddSingleton<IPublicationsRepository, PublicationsRepository>();
            services.AddSingleton<ISasRepository, SasRepository>();
            services.AddSingleton<IDeactivationRepository, DeactivationRepository>();
            // AzureManager is registered here with the repositories even though it lives in the
            // Manager namespace; it needs IJsonSerializer from the serializer registrations.
            services.AddSingleton<IAzureManager, AzureManager>();
            services.AddSingleton<ILogSinkRepository, LogSinkRepository>();
            services.AddSingleton<IHardwareInformationRepository, HardwareInformationRepository>();

            return services;
        }
    }
}
