/*
 * Immutable entity holding a contract end date, which may be null, and a customer id. It is built
 * from raw values or copied from ContractExpirationAndCustomerGetResponse.
 */
using System;
using Zentato.Publisher.Model.Contracts.DTOs;

namespace Zentato.Publisher.Model.Contracts.Entities
{
    public sealed class ContractExpirationAndCustomerInfo
    {
        public DateTime? ContractEndDate { get; }

        public string CustomerId { get; }

        public ContractExpirationAndCustomerInfo(DateTime? contractEndDate, string customerId)
        {
            ContractEndDate = contractEndDate;

            CustomerId = customerId;
        }

        /// <summary>
        /// A null response throws NullReferenceException at the first property read.
        /// </summary>
        public ContractExpirationAndCustomerInfo(ContractExpirationAndCustomerGetResponse response)
        {
            ContractEndDate = response.ContractEndDate;

            CustomerId = response.CustomerId;
        }
    }
}
