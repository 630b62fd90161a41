/*
 * Holds a contract id and an optional start date, both set once, built either directly or from a
 * ContractGetResponse.
 */
using SelroLin.Model.Contracts.DTOs;

using System;






namespace SelroLin.Model.Contracts.Entities

{
    public class Contract

    {

        public int ContractId { get; private set; }

        public DateTime? StartDate { get; private set; }

        public Contract(int contractId, DateTime? startDate)

        {

            ContractId = contractId;

            StartDate = startDate;

        }

        /// <summary>
        /// Copies Id into ContractId and copies StartDate as is; the response must not be null.
        /// </summary>
        public Contract(ContractGetResponse contractGetResponse) : this(contractId: contractGetResponse.Id, startDate: contractGetResponse.StartDate)

        {

        }

    }

}
