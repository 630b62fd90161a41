/*
 * Read-only response holding a nullable contract end date and a customer id, both set once in the
 * constructor; ContractExpirationAndCustomerInfo copies its values from it.
 */
using System;

namespace Zentato.Publisher.Model.Contracts.DTOs
{
    public class ContractExpirationAndCustomerGetResponse
    {
        public DateTime? ContractEndDate { get; }

        public string CustomerId { get; }

        public ContractExpirationAndCustomerGetResponse(DateTime? contractEndDate, string customerId)
        {
            ContractEndDate = contractEndDate;

            CustomerId = customerId;
        }
    }
}
