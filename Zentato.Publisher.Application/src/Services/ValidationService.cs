using System.Threading.Tasks;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Results.Entities;

namespace Zentato.Publisher.Application.Services
{
    internal sealed class ValidationService : IValidationService
    {
        private readonly IValidationRepository _validationRepository;

        public ValidationService(IValidationRepository validationRepository)
        {
            _validationRepository = validationRepository;
        }

        /// <summary>
        /// 401/403 (the licence refused) throw Unauthorized, 404/412 CouldNotConnectWithService, any
        /// other failure UnexpectedError.
        /// </summary>
        public async Task<OperationResult> ValidatePublisherAuthenticationAsync(string serialNumber, int? componentId = null, int? productId = null)
        {
            OperationResult result = await _validationRepository.PostPublisherAuthenticateAsync(serialNumber, componentId, productId);

            switch (result?.StatusCode)
            {
                case 200:
                    return result;
                case 401:
                case 403:
                    throw new CustomException("Unauthorized");
                case 404:
                case 412:
                    throw new CustomException("CouldNotConnectWithService");
                default:
                    throw new CustomException("UnexpectedError");
            }
        }
    }
}
