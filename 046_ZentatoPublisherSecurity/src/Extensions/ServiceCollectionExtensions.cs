/*
 * Registers AuthProvider as the scoped IAuthProvider implementation and returns the same service
 * collection, so the call can be chained with other registrations.
 */
using Microsoft.Extensions.DependencyInjection;
using Zentato.Network.Abstractions.Http.Interfaces;
using Zentato.Publisher.Security.Providers;

namespace Zentato.Publisher.Security.Extensions
{
    public static class ServiceCollectionExtensions
    {
        ///<summary> Security properties registration </summary>
        public static IServiceCollection ResolveSecurityDependencies(this IServiceCollection services)
        {
            services.AddScoped<IAuthProvider, AuthProvider>();

            return services;
        }
    }
}
