/*
 * Error codes naming why a validation failed, mostly a missing or invalid record in the account,
 * license, component and publication chain, or bad parameters or authorization.
 */
namespace SelroLin.Application.Exceptions.Errors;

public enum ValidationErrors
{
    DivergentCustomer,
    InvalidComponent,
    InvalidComponentType,
    MissingAccountAddress,
    MissingAccount,
    MissingActiveContract,
    MissingComponent,
    MissingComponentType,
    MissingLicense,
    MissingLicenseProduct,
    MissingProductUseRight,
    MissingProgramPublication,
    MissingProgramPublicationId,
    MissingPublicationPackageItem,
    NotInternalUser,
    ParametersNotInformedCorrectly,
    InvalidAuthorization,
}
