/*
 * Fixes the BillingType settings for one billing kind. The first installment needs at least 15
 * days, bank-slip days change automatically, the spacer is '.', and the movement type and cash
 * account are fixed. Only the branch can change, and it defaults to CaxiasDoSul.
 */
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    public class InternationalBilling : BillingType
    {
        public override int MinDaysForFirstInstallment
        {
            get { return 15; }
        }

        public override bool AutoChangeBankSlipDaysForFirstInstallment
        {
            get
            {
                return true;
            }
        }

        public override char SequenceRMSpacer
        {
            get { return '.'; }
        }

        private eBranch _billingBranch;
        public override eBranch BillingBranch
        {
            get
            {
                return _billingBranch;
            }
            set
            {
                _billingBranch = value;
            }
        }


        public override string MovementType
        {
            get { return "2.1.02"; }
        }


        /// <summary>
        /// The getter always returns Negotiation and the setter discards its value, so assigning
        /// CashAccount has no effect.
        /// </summary>
        public override eCashAccount CashAccount
        {
            get
            {
                return eCashAccount.Negotiation;
            }
            set
            {

            }
        }

        public InternationalBilling()
        {
            BillingBranch = eBranch.CaxiasDoSul;
        }
    }
}
