/*
 * Error code for failing to get registration data during configuration.
 */
namespace SelroLin.Application.Exceptions.Errors;

public enum ConfigurationErrors
{
    UnableToGetRegistrationData,
}
