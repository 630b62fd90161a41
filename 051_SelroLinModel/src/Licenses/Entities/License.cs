/*
 * Licence entity built either from raw values or from a LicenseGetResponse. The second path
 * delegates to the first, wrapping the response's contract in a new Contract, and then sets
 * ProductId.
 */
using SelroLin.Model.Contracts.Entities;
using SelroLin.Model.Licenses.DTOs;

namespace SelroLin.Model.Licenses.Entities
{
    public class License
    {
        public string ContractSerialNumber { get; private set; }
        public int ERPProductId { get; private set; }
        public Contract CurrentContract { get; private set; }
        /// <summary>
        /// Only the response-based constructor sets ProductId; the value-based constructor leaves
        /// it at 0.
        /// </summary>
        public int ProductId { get; private set; }

        public License(string contractSerialNumber, int eRPProductId, Contract currentContract)
        {
            ContractSerialNumber = contractSerialNumber;
            ERPProductId = eRPProductId;
            CurrentContract = currentContract;
        }

        public License(LicenseGetResponse licenseGetResponse) : this(licenseGetResponse.SerialNumber, licenseGetResponse.ErpProductId, new Contract(licenseGetResponse.Contract))
        {
            ProductId = licenseGetResponse.ProductId;
        }
    }
}
