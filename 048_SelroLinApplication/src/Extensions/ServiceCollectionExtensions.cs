using Microsoft.Extensions.DependencyInjection;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Services;
using SelroLin.Model.Commom.Entities;

namespace SelroLin.Application.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    ///     Register all application dependencies
    /// </summary>
    /// <param name="services"></param>
    /// <returns></returns>
    public static IServiceCollection ResolveApplicationDependencies(this IServiceCollection services)
    {
        // Every service is a singleton, so any state it holds is shared across the whole updater
        // run.
        // The update configuration that the services share, started with the program's arguments.
        services.AddSingleton(_ =>
        {
            UpdateConfig updateConfig = new UpdateConfig();
            updateConfig.SetStartupArgs(Environment.GetCommandLineArgs());
            return updateConfig;
        });
        services.AddSingleton<ILogService, LogService>();
        services.AddSingleton<ILogInsightsService, LogInsightsService>();
        services.AddSingleton<IPublicationsService, PublicationsService>();
        services.AddSingleton<IProductsService, ProductsService>();
        services.AddSingleton<ILicenseService, LicenseService>();
        services.AddSingleton<IValidationService, ValidationService>();
        services.AddSingleton<IConfigurationService, ConfigurationService>();
        services.AddSingleton<IIOService, IOService>();
        services.AddSingleton<IDeactivationService, DeactivationService>();
        services.AddSingleton<IInstallationService, InstallationService>();
        services.AddSingleton<IHardwareInformationService, HardwareInformationService>();
        services.AddSingleton<IDownloadService, DownloadService>();

        return services;
    }
}
