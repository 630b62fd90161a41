/*
 * Error code for failing to get the licenses.
 */
namespace SelroLin.Application.Exceptions.Errors;

public enum LicenseErrors
{
    UnableToGetLicenses,
}
