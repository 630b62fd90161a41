/*
 * Registers the publisher's client, security, serializer, data and application services on one
 * service collection by chaining extension methods.
 */
using Microsoft.Extensions.DependencyInjection;
using Zentato.Publisher.Data.Extensions;
using Zentato.Publisher.Application.Extensions;
using Zentato.Publisher.Security.Extensions;

namespace Zentato.Publisher.Bootstrap.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureDependencies(this IServiceCollection services)
        {
            services
                .ResolveClientsDependencies()
                .ResolveSecurityDependencies()
                .ResolveCustomClientsDependencies()
                .ResolveSerializerDependencies()
                .ResolveDataDependencies()
                .ResolveApplicationDependencies();

            // Returns the same instance the caller passed in, so further registrations can be
            // chained onto it.
            return services;
        }
    }
}
