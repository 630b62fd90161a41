using System.Threading.Tasks;
using Zentato.Publisher.Model.Results.Entities;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface IValidationService
    {
        /// <summary>
        /// Whether the serial number may publish the component or product (the publisher's
        /// Authenticate call); a refusal throws CustomException with the key of its message.
        /// </summary>
        Task<OperationResult> ValidatePublisherAuthenticationAsync(string serialNumber, int? componentId = null, int? productId = null);
    }
}
