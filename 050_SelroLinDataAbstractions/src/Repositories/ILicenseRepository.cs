/*
 * Declares an asynchronous license validation lookup keyed by serial number, product code and
 * library identifier.
 */
using System.Threading.Tasks;
using SelroLin.Model.Licenses.Entities;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface ILicenseRepository
    {
        Task<LicenseValidation> GetLicenseValidationAsync(string serialNumber, string productCode, string libraryId);
    }
}
