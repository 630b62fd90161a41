using Microsoft.Extensions.DependencyInjection;
using SelroLin.Application.Abstractions.Services;

namespace SelroLin.Infrastructure.Security
{
    /// <summary>
    /// Deactivation of the product, handed on to the service layer's DeactivationService.
    /// </summary>
    public static class Deactivation
    {
        /// <summary>
        /// Deactivates the serial number's activation on the activation server.
        /// </summary>
        public static void DeactivateZentatoOnServer(string serialNumber)
        {
            using (var services = Authentication.BuildServices(out _))
            {
                services.GetRequiredService<IDeactivationService>().DeactivateZentatoOnServerAsync(serialNumber).GetAwaiter().GetResult();
            }
        }
    }
}
