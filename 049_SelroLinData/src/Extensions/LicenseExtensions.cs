/*
 * Builds a License entity from a license response and maps the nested contract response through
 * the contract mapper, so a null contract becomes a null Contract rather than an error.
 */
using SelroLin.Model.Licenses.DTOs;
using SelroLin.Model.Licenses.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class LicenseExtensions
    {
        internal static License MapToEntity(this LicenseGetResponse licenseGetResponse)
        {
            if (licenseGetResponse is null)
                return null!;

            return new License(licenseGetResponse.ContractSerialNumber, licenseGetResponse.ErpProductId, licenseGetResponse.Contract.MapToEntity());
        }
    }
}
