/*
 * Mutable shape of a licence lookup result, including the nested contract. License's second
 * constructor turns this shape into an entity and wraps the contract in a Contract.
 */
using SelroLin.Model.Contracts.DTOs;
using SelroLin.Model.Licenses.Enums;
using System;

namespace SelroLin.Model.Licenses.DTOs
{
    public class LicenseGetResponse
    {
        public string ContractSerialNumber { get; set; }
        public String SerialNumber { get; set; }
        public ProductType ProductType { get; set; }
        public int ErpProductId { get; set; }
        public int ProductId { get; set; }
        public ContractGetResponse Contract { get; set; }
    }
}
