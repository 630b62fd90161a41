/*
 * Failure reasons carried by ApplicationVersionGetResponse, numbered from InvalidRequest at 0.
 */
namespace Zentato.Publisher.Model.Exceptions
{
    public enum ApplicationVersionErrors
    {
        InvalidRequest,

        InvalidVersion,

        ApplicationVersionNotFound,

        InvalidApplicationName
    }
}
