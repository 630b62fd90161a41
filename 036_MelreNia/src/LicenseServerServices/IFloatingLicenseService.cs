using System.ServiceModel;

namespace SymeZa.LicenseServerServices.Interfaces
{
    /// <summary>
    /// O contrato do serviço de licenças flutuantes, aberto por LicenseService; nenhuma operação
    /// é chamada pelo atualizador.
    /// </summary>
    [ServiceContract]
    public interface IFloatingLicenseService
    {
    }
}
