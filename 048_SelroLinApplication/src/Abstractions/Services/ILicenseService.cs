using SelroLin.Model.Licenses.Entities;

namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Licence validation and the licence's last update (LicenseService).
    /// </summary>
    public interface ILicenseService
    {
        Task<LicenseValidation> GetLicenseValidationAsync(string serialNumber, string productCode, string libraryId);
        Task PutLicenseLastUpdateAsync();
    }
}
