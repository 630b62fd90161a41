using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Zentato.Publisher.Data.Abstractions.Managers;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Data.Manager;
using Zentato.Publisher.Data.Repositories;
using Zentato.Publisher.Data.Serializers;

namespace Zentato.Publisher.Data.Extensions
{
    /// <summary>Registration of the data layer; all singletons, one HttpClient for every client.</summary>
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection ResolveClientsDependencies(this IServiceCollection services)
        {
            services.AddSingleton<HttpClient>();
            return services;
        }

        public static IServiceCollection ResolveCustomClientsDependencies(this IServiceCollection services)
        {
            services.AddSingleton<ZentatoNetworkClient>();
            services.AddSingleton<PublicationsNetworkClient>();
            services.AddSingleton<UpdateFunctionNetworkClient>();
            services.AddSingleton<CalendarNetworkClient>();
            return services;
        }

        public static IServiceCollection ResolveSerializerDependencies(this IServiceCollection services)
        {
            services.AddSingleton<IJsonSerializer, JsonSerializer>();
            return services;
        }

        public static IServiceCollection ResolveDataDependencies(this IServiceCollection services)
        {
            services.AddSingleton<IAzureManager, AzureManager>();
            services.AddSingleton<ICalendarRepository, CalendarRepository>();
            services.AddSingleton<IComponentsRepository, ComponentsRepository>();
            services.AddSingleton<IComponentTypesRepository, ComponentTypesRepository>();
            services.AddSingleton<IContractsRepository, ContractsRepository>();
            services.AddSingleton<IProductsRepository, ProductsRepository>();
            services.AddSingleton<IPublicationsRepository, PublicationsRepository>();
            services.AddSingleton<ISasRepository, SasRepository>();
            services.AddSingleton<IUpdatesRepository, UpdatesRepository>();
            services.AddSingleton<IValidationRepository, ValidationRepository>();
            return services;
        }
    }
}
