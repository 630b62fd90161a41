using SymeZa.LicenseServerServices.Interfaces;

namespace SymeZa.LicenseServerServices.Services
{
    /// <summary>
    /// O serviço de licenças flutuantes, base do LicenseService do atualizador.
    /// </summary>
    public class FloatingLicenseService : IFloatingLicenseService
    {
    }
}
