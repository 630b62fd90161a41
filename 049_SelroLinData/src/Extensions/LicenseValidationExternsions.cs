/*
 * Turns a license validation response into a LicenseValidation entity, passing its response,
 * deactivate flag and plugin response through unchanged; a null input gives null.
 */
using SelroLin.Model.Licenses.DTOs;
using SelroLin.Model.Licenses.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class LicenseValidationExternsions
    {
        internal static LicenseValidation MapToEntity(this LicenseValidationGetResponse licenseValidationGetResponse)
        {
            if (licenseValidationGetResponse is null)
                return null!;

            return new LicenseValidation(licenseValidationGetResponse.Response, licenseValidationGetResponse.Deactivate, licenseValidationGetResponse.PluginGetResponse);
        }
    }
}
