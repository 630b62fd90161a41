/*
 * Error codes for version queries; InvalidRequest is 0, the default value.
 */
namespace SelroLin.Model.Exceptions.ValidationErrors

{
    public enum ApplicationsVersionsErrors

    {

        InvalidRequest,

        InvalidVersion,

        ApplicationVersionNotFound,

        InvalidApplicationName

    }

}
