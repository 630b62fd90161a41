/*
 * Fills one service collection with the client, security, custom client, serializer, data and
 * application registrations through a single call.
 */
using Microsoft.Extensions.DependencyInjection;
using SelroLin.Data.Extensions;
using SelroLin.Security.Extensions;
using SelroLin.Application.Extensions;

namespace SelroLin.Bootstrap.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureDependencies(this IServiceCollection services)
        {
            // These run in this order on the same collection; if two register one service type,
            // the later wins when a single instance is resolved.
            services
                .ResolveClientsDependencies()
                .ResolveSecurityDependencies()
                .ResolveCustomClientsDependencies()
                .ResolveSerializerDependencies()
                .ResolveDataDependencies()
                .ResolveApplicationDependencies();

            // Returning the collection lets callers keep chaining.
            return services;
        }
    }
}
