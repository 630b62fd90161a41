/*
 * Billing type with 1 minimum day for the first installment, no automatic bank-slip day change,
 * '/' as SequenceRMSpacer and movement type 2.1.15. Unlike PostBilling, its cash account can be
 * set, and the constructor takes it as text.
 */
using System;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    public class ServicePreBilling : BillingType
    {
        public override int MinDaysForFirstInstallment
        {
            get { return 1; }
        }

        public override bool AutoChangeBankSlipDaysForFirstInstallment
        {
            get { return false; }
        }

        public override char SequenceRMSpacer
        {
            get { return '/'; }
        }

        public override string MovementType
        {
            get { return "2.1.15"; }
        }

        private eBranch _billingBranch;
        public override eBranch BillingBranch
        {
            get { return _billingBranch; }
            set { this._billingBranch = value; }
        }

        public override eCashAccount CashAccount
        {
            get;
            set;
        }

        public ServicePreBilling(eBranch billingBranch, String cashAccount)
        {
            this.BillingBranch = billingBranch;
            // Enum.Parse is case-sensitive and throws when the text is null or matches neither a
            // member name nor a number; for example, "Negotiation" yields
            // eCashAccount.Negotiation.
            this.CashAccount = (eCashAccount)Enum.Parse(typeof(eCashAccount), cashAccount);
        }
    }
}
