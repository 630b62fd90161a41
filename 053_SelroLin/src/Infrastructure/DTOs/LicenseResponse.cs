/*
 * Possible outcomes of a license check, from Ok to internal errors; the values are implicit,
 * numbered 0 to 11 in declaration order.
 */
namespace SelroLin.Infrastructure.DTOs
{
    public enum LicenseResponse
    {
        Ok,
        Inexistent,
        ProductCodeDiffersFromDB,
        Blocked,
        Expired,
        Invalid,
        NotAplicable,
        Canceled,
        ForceActivation,
        ErrorOnRetrievingLicense,
        ErrorOnRetrievingLicenseProduct,
        InternalError
    }
}
