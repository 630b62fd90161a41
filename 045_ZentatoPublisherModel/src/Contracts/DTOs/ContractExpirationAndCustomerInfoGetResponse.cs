/*
 * Holds the same two values as ContractExpirationAndCustomerGetResponse, but with private setters
 * instead of getter-only properties. The entity's copying constructor takes the other response
 * type, not this one.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;


namespace Zentato.Publisher.Model.Contracts.DTOs
{
    public class ContractExpirationAndCustomerInfoGetResponse
    {
        public DateTime? ContractEndDate { get; private set; }

        public string CustomerId { get; private set; }

        public ContractExpirationAndCustomerInfoGetResponse(DateTime? contractEndDate, string customerId)
        {
            ContractEndDate = contractEndDate;

            CustomerId = customerId;
        }
    }
}
