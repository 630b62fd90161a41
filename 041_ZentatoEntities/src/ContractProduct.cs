/*
 * A distribution product of the contract kind: its constructor stores ProductGroupType.Contract,
 * and the class adds a renewal penalty flag and a contract type.
 */
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public class ContractProduct : DistributionProduct
    {
        public bool ChargeRenewalPenalty { get; set; }
        internal virtual InternalContractType InternalContractType { get; set; }
        public int ContractTypeId { get; set; }

        public ContractProduct()
        {
            ProductGroupId = (int)ProductGroupType.Contract;
        }
    }
}
