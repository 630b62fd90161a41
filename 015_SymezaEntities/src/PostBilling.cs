/*
 * Billing type whose settings are fixed constants: 15 minimum days for the first installment, an
 * automatic bank-slip day change, '.' as SequenceRMSpacer, movement type 2.1.02 and the
 * Negotiation cash account. Only the branch varies, and it is supplied through the constructor.
 */
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    public class PostBilling : BillingType
    {
        public override int MinDaysForFirstInstallment
        {
            get { return 15; }
        }

        public override bool AutoChangeBankSlipDaysForFirstInstallment
        {
            get { return true; }
        }

        public override char SequenceRMSpacer
        {
            get { return '.'; }
        }

        private eBranch _billingBranch;
        public override eBranch BillingBranch {
            get { return _billingBranch; }
            set { this._billingBranch = value;  }
        }

        public override string MovementType
        {
            get { return "2.1.02"; }
        }

        public override eCashAccount CashAccount
        {
            get
            {
                return eCashAccount.Negotiation;
            }
            // The setter discards any value, so CashAccount always reads Negotiation whatever a
            // caller assigns.
            set { }
        }

        public PostBilling(eBranch billingBranch)
        {
            this.BillingBranch = billingBranch;
        }

    }
}
