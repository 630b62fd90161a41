/*
 * Supplies BillingType settings for a second billing kind. The first installment needs at least
 * one day, bank-slip days are not changed automatically, the spacer is '/', and the movement type
 * is fixed. Branch and cash account both come from the constructor.
 */
using Symeza.Entities.Enums;
using System;

namespace Symeza.Entities
{
    public class LicensePreBilling : BillingType
    {
        public override int MinDaysForFirstInstallment
        {
            get { return 1; }
        }

        public override bool AutoChangeBankSlipDaysForFirstInstallment
        {
            get
            {
                return false;
            }
        }

        public override char SequenceRMSpacer
        {
            get { return '/'; }
        }


        private Enums.eBranch _billingBranch;
        public override Enums.eBranch BillingBranch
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
            get { return "2.1.13"; }
        }


        public override eCashAccount CashAccount { get; set; }

        public LicensePreBilling(eBranch billingBranch, string cashAccount)
        {
            BillingBranch = billingBranch;
            // Enum.Parse is case-sensitive and accepts a member name or a number, so "Negotiation"
            // yields eCashAccount.Negotiation; null throws ArgumentNullException and an unknown
            // name throws ArgumentException.
            CashAccount = (eCashAccount) Enum.Parse(typeof (eCashAccount), cashAccount);
        }
    }
}
