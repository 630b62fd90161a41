using Zentato.Publisher.Model.Contracts.Entities;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for contracts-related operations.</para>
    /// </summary>
    public interface IContractsRepository
    {
        /// <summary>
        /// <para>Gets the contract's expiration date and customer's information.</para>
        /// </summary>
        /// <param name="serialNumber">License serial number.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<ContractExpirationAndCustomerInfo?> GetContractExpirationAndCustomerInformationAsync(string serialNumber);
    }
}
