using Microsoft.Extensions.DependencyInjection;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Bootstrap.Extensions;
using SelroLin.Infrastructure.App;
using SelroLin.Model.Commom.Entities;
using System;

namespace SelroLin.Infrastructure.Security
{
    /// <summary>
    /// The licence check of the start, handed on to the service layer's ValidationService (through
    /// SelroLin.Bootstrap's ConfigureDependencies) with the configuration the start has read.
    /// </summary>
    public static class Authentication
    {
        /// <summary>
        /// True once the licence of the serial number, product and library has been validated; a
        /// refused or failed validation throws.
        /// </summary>
        public static bool IsValidZentato()
        {
            using (var services = BuildServices(out UpdateConfig updateConfig))
            {
                services.GetRequiredService<IValidationService>().IsValidZentatoAsync(updateConfig).GetAwaiter().GetResult();
            }

            return true;
        }

        /// <summary>
        /// The service layer over the update configuration that AppInfo holds.
        /// </summary>
        internal static ServiceProvider BuildServices(out UpdateConfig updateConfig)
        {
            var configurations = AppInfo.GetInstance().UpdateConfig ?? throw new InvalidOperationException("The update configuration is not loaded");

            updateConfig = new UpdateConfig();
            updateConfig.SetSerialNumber(configurations.SerialNumber);
            updateConfig.SetProductKey(configurations.ProductKey);
            updateConfig.SetSystemId(configurations.SystemId);
            updateConfig.SetInstalledProductPath(configurations.InstalledProductPath);
            updateConfig.SetConfigFilePath(configurations.ConfigFilePath);

            return new ServiceCollection().AddSingleton(updateConfig).ConfigureDependencies().BuildServiceProvider();
        }
    }
}
