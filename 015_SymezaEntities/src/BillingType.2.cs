/*
 * Two concrete billing types that BillingType.Create returns for lending, internal-use and
 * donation orders. Each fixes every setting except the branch, which its constructor stores. The
 * two classes differ only in MovementType.
 */
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    public class ContractInclusionBilling : BillingType
    {
        private eBranch _billingBranch;

        public override int MinDaysForFirstInstallment { get { return 1; } }
        public override bool AutoChangeBankSlipDaysForFirstInstallment { get { return false; } }
        public override char SequenceRMSpacer { get { return '/'; } }
        public override string MovementType { get { return "2.1.09"; } }
        /// <summary>
        /// BillingBranch is the only setting that can change, and _billingBranch holds it.
        /// </summary>
        public override eBranch BillingBranch { get { return _billingBranch; } set { _billingBranch = value; } }
        /// <summary>
        /// CashAccount always reads Negotiation, and its setter accepts a value and discards it, so
        /// assigning to it has no effect.
        /// </summary>
        public override eCashAccount CashAccount { get { return eCashAccount.Negotiation; } set { } }

        public ContractInclusionBilling(eBranch billingBranch)
        {
            BillingBranch = billingBranch;
        }
    }

    public class DonationBilling : BillingType
    {
        private eBranch _billingBranch;

        public override int MinDaysForFirstInstallment { get { return 1; } }
        public override bool AutoChangeBankSlipDaysForFirstInstallment { get { return false; } }
        public override char SequenceRMSpacer { get { return '/'; } }
        /// <summary>
        /// DonationBilling has the same settings as ContractInclusionBilling apart from this
        /// movement code.
        /// </summary>
        public override string MovementType { get { return "2.1.03"; } }
        public override eBranch BillingBranch { get { return _billingBranch; } set { _billingBranch = value; } }
        public override eCashAccount CashAccount { get { return eCashAccount.Negotiation; } set { } }

        public DonationBilling(eBranch billingBranch)
        {
            BillingBranch = billingBranch;
        }
    }
}
