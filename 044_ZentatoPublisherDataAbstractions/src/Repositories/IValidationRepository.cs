using Zentato.Publisher.Model.Results.Entities;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for validation-related operations.</para>
    /// </summary>
    public interface IValidationRepository
    {
        /// <summary>
        /// <para>Returns whether the license is valid for use.</para>
        /// </summary>
        /// <param name="serialNumber">License serial number.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<OperationResult?> PostPublisherAuthenticateAsync(string serialNumber, int? componentId = null, int? productId = null);
    }
}
