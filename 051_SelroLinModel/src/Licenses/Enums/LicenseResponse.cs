/*
 * License check results numbered from 0; Ok is 0 and InternalError is 11.
 */
namespace SelroLin.Model.Licenses.Enums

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

        InternalError,

        /// <summary>
        /// An alias of Ok rather than a new value; which name ToString returns for 0 is not fixed.
        /// </summary>
        Success = Ok

    }

}
