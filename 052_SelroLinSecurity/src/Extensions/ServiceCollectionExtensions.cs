/*
 * Registers AuthProvider as the scoped IAuthProvider, so each dependency-injection scope gets its
 * own instance, and returns the collection for chaining.
 */
using Microsoft.Extensions.DependencyInjection;
using Zentato.Network.Abstractions.Http.Interfaces;
using SelroLin.Security.Providers;

namespace SelroLin.Security.Extensions;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection ResolveSecurityDependencies(this IServiceCollection services)
    {
        services.AddScoped<IAuthProvider, AuthProvider>();
        return services;
    }
}
