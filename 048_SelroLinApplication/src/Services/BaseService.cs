/*
 * Turns a raw OperationResult into one carrying a user-facing message from UpdateResources, for
 * the services that derive from this base. ValidateResponse sorts a response by status code first.
 * When no known code matches but the response still carries a message, that message is read as the
 * name of a ValidationErrors member. GetErrorMessage then swaps it for the matching localized
 * text.
 */
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Application.Resources;
using SelroLin.Model.Results.Entities;
using System;

namespace SelroLin.Application.Services
{
    internal abstract class BaseService
    {
        /// <summary>
        /// Checks run in a fixed order and the first match returns. A 500, 404, 412, 401 or 403
        /// keeps its code, and any incoming message is discarded. Success is left untouched in
        /// those branches; only the final branch sets it.
        /// </summary>
        protected OperationResult ValidateResponse(OperationResult response)
        {
            if (response.StatusCode == 500)
            {
                response.StatusMessage = UpdateResources.UnexpectedError;
                return response;
            }

            if (response.StatusCode == 412 || response.StatusCode == 404)
            {
                response.StatusMessage = UpdateResources.CouldNotConnectWithService;
                return response;
            }

            if (response.StatusCode == 401 || response.StatusCode == 403)
            {
                response.StatusMessage = UpdateResources.Unauthorized;
                return response;
            }

            // A response with no message passes through. A 200 keeps its empty message, while any
            // other code, such as 302, gets the generic unexpected-error text.
            if (string.IsNullOrEmpty(response.StatusMessage))
            {

                if (response.StatusCode != 200)
                {

                    response.StatusMessage = UpdateResources.UnexpectedError;
                }

                return response;
            }

            // Reaching here means an unmatched code with a message. For example, status 200 with
            // message "MissingAccount" becomes Success false, status 400 and the MissingAccount
            // resource text.
            response.Success = false;
            response.StatusCode = 400;
            response.StatusMessage = GetErrorMessage(response.StatusMessage);

            return response;
        }

        protected string GetErrorMessage(string error)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // member, so an unknown message makes ValidateResponse throw rather than fall back. A
            // numeric string that names no member still parses and lands on the default branch.
            if (Enum.Parse(typeof(ValidationErrors), error) is ValidationErrors errorCode)
            {
                switch (errorCode)
                {
                    case ValidationErrors.DivergentCustomer:
                        return UpdateResources.DivergentCustomer;
                    case ValidationErrors.InvalidComponent:
                        return UpdateResources.InvalidComponent;
                    case ValidationErrors.InvalidComponentType:
                        return UpdateResources.InvalidComponentType;
                    case ValidationErrors.MissingAccountAddress:
                        return UpdateResources.MissingAccountAddress;
                    case ValidationErrors.MissingAccount:
                        return UpdateResources.MissingAccount;
                    // Stacked cases map several enum members to one resource text, as here and for
                    // the two publication members below.
                    case ValidationErrors.MissingLicense:
                    case ValidationErrors.MissingActiveContract:
                        return UpdateResources.MissingActiveContract;
                    case ValidationErrors.MissingComponent:
                        return UpdateResources.MissingComponent;
                    case ValidationErrors.MissingComponentType:
                        return UpdateResources.MissingComponentType;
                    case ValidationErrors.MissingLicenseProduct:
                        return UpdateResources.MissingLicenseProduct;
                    case ValidationErrors.MissingProductUseRight:
                        return UpdateResources.MissingProductUseRight;
                    case ValidationErrors.MissingProgramPublication:
                    case ValidationErrors.MissingProgramPublicationId:
                        return UpdateResources.MissingProgramPublication;
                    case ValidationErrors.MissingPublicationPackageItem:
                        return UpdateResources.MissingPublicationPackageItem;
                    case ValidationErrors.NotInternalUser:
                        return UpdateResources.NotInternalUser;
                    case ValidationErrors.ParametersNotInformedCorrectly:
                        return UpdateResources.ParametersNotInformedCorrectly;
                    default:
                        return UpdateResources.UnexpectedError;
                }
            }

            return UpdateResources.UnexpectedError;
        }
    }
}
