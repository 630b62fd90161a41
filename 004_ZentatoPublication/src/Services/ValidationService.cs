/*
 * Sends downloader, publisher and update authentication requests through a publications repository
 * and turns each returned OperationResult into one with a user-facing status message. The
 * constructor builds a JSON web API requester with an auth header and gives it to the repository,
 * which all three validation calls then share. Each public method posts one request and passes the
 * result through the same normalization step, which edits the result in place and returns that
 * same object.
 */
namespace Zentato.Publication.Services
{
    using System;
    using Enums;
    using Entities.Results;
    using Repositories;
    using Resources;
    using Symeza.DataAccess.Services;
    using Symeza.DataAccess.Enums;
    using Zentato.Security.Providers;

    public class ValidationService
    {
        private readonly PublicationsRepository _publicationsRepository;

        public ValidationService()
        {
            // The auth header is read once, when this service is constructed, and handed to the
            // requester used for all later posts.
            var webApiRequester = new WebApiRequester(eMediaType.Json, AuthHeaderProvider.GetAuthHeader());
            _publicationsRepository = new PublicationsRepository(webApiRequester);
        }

        public OperationResult ValidateDownloaderAuthentication(int accountId, int productId)
        {
            OperationResult response = _publicationsRepository.PostDownloaderAuthenticate(accountId, productId);

            return ValidateResponse(response);
        }

        /// <summary>
        /// componentId and productId may be left out, in which case null is passed on to the
        /// repository.
        /// </summary>
        public OperationResult ValidatePublisherAuthentication(string serialNumber, int? componentId = null, int? productId = null)
        {
            OperationResult response = _publicationsRepository.PostPublisherAuthenticate(serialNumber, componentId, productId);

            return ValidateResponse(response);
        }

        public OperationResult ValidateUpdateAuthentication(string serialNumber)
        {
            OperationResult response = _publicationsRepository.PostUpdateAuthenticate(serialNumber);

            return ValidateResponse(response);
        }


        /// <summary>
        /// Status codes are checked before the message, so a 500, 412/404 or 401/403 result has its
        /// message replaced whatever the server sent. A non-empty message is treated as a
        /// validation error name only when none of those codes matched. For example, a result with
        /// code 200 and message "MissingAccount" becomes a failure with code 400 and the
        /// MissingAccount resource text. A non-200 code with an empty message gets the
        /// unexpected-error text. A 200 with an empty message is returned untouched.
        /// </summary>
        private OperationResult ValidateResponse(OperationResult response)
        {
            if (response.StatusCode == 500)
            {
                response.StatusMessage = PublicationResources.UnexpectedError;
            }
            else if (response.StatusCode == 412 || response.StatusCode == 404)
            {
                response.StatusMessage = PublicationResources.CouldNotConnectWithService;
            }
            else if (response.StatusCode == 401 || response.StatusCode == 403)
            {
                response.StatusMessage = PublicationResources.Unauthorized;
            }
            else if (!string.IsNullOrEmpty(response.StatusMessage))
            {
                // Success and StatusCode are only rewritten in this branch; the code-based
                // branches keep the values the repository set.
                response.Success = false;
                response.StatusCode = 400;

                response.StatusMessage = GetErrorMessage(response.StatusMessage);
            }
            else if (response.StatusCode != 200)
            {
                response.StatusMessage = PublicationResources.UnexpectedError;
            }

            return response;
        }

        private string GetErrorMessage(string error)
        {
            ValidationErrors validationError;

            // Enum.TryParse here is case-sensitive and also accepts numeric strings. A string that
            // doesn't parse, or that parses to a value with no case below, falls through to the
            // unexpected-error text.
            if (Enum.TryParse(error, out validationError))
            {
                switch (validationError)
                {
                    case ValidationErrors.DivergentCustomer:
                        return PublicationResources.DivergentCustomer;
                    case ValidationErrors.InvalidComponent:
                        return PublicationResources.InvalidComponent;
                    case ValidationErrors.InvalidComponentType:
                        return PublicationResources.InvalidComponentType;
                    case ValidationErrors.MissingAccountAddress:
                        return PublicationResources.MissingAccountAddress;
                    case ValidationErrors.MissingAccount:
                        return PublicationResources.MissingAccount;
                    // MissingLicense is shown with the MissingActiveContract message, and the two
                    // program-publication cases further down also share one message.
                    case ValidationErrors.MissingActiveContract:
                    case ValidationErrors.MissingLicense:
                        return PublicationResources.MissingActiveContract;
                    case ValidationErrors.MissingComponent:
                        return PublicationResources.MissingComponent;
                    case ValidationErrors.MissingComponentType:
                        return PublicationResources.MissingComponentType;
                    case ValidationErrors.MissingLicenseProduct:
                        return PublicationResources.MissingLicenseProduct;
                    case ValidationErrors.MissingProductUseRight:
                        return PublicationResources.MissingProductUseRight;
                    case ValidationErrors.MissingProgramPublication:
                    case ValidationErrors.MissingProgramPublicationId:
                        return PublicationResources.MissingProgramPublication;
                    case ValidationErrors.MissingPublicationPackageItem:
                        return PublicationResources.MissingPublicationPackageItem;
                    case ValidationErrors.NotInternalUser:
                        return PublicationResources.NotInternalUser;
                    case ValidationErrors.ParametersNotInformedCorrectly:
                        return PublicationResources.ParametersNotInformedCorrectly;
                }
            }

            return PublicationResources.UnexpectedError;
        }
    }
}
