/*
 * Transfer shape of a contract: an id and an optional start date.
 */
using System;






namespace SelroLin.Model.Contracts.DTOs

{
    public class ContractGetResponse

    {

        public int Id { get; set; }

        public DateTime? StartDate { get; set; }

    }

}
