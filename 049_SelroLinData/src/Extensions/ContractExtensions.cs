/*
 * Converts a contract response into a Contract entity built from its Id and StartDate, and returns
 * null when the response itself is null.
 */
using SelroLin.Model.Contracts.DTOs;
using SelroLin.Model.Contracts.Entities;

namespace SelroLin.Data.Extensions
{
    internal static class ContractExtensions
    {
        internal static Contract MapToEntity(this ContractGetResponse contractGetResponse)
        {
            if (contractGetResponse is null)
                return null!;

            return new Contract(contractGetResponse.Id, contractGetResponse.StartDate);
        }
    }
}
