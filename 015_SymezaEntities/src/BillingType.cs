/*
 * Chooses the billing strategy for an order. Create first maps the order's products and salesman
 * branch to a branch through GetBrach, then picks a subclass. The order objective decides first.
 * Next, a store country other than BR with none of payment types 19, 18, 14 or 21 gives
 * InternationalBilling. Otherwise a finance check, together with the branch and the company,
 * decides between pre-billing and post-billing. Subclasses supply their fixed settings through the
 * abstract properties.
 */
using Symeza.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Symeza.Entities
{
    public abstract class BillingType
    {
        public abstract int MinDaysForFirstInstallment { get; }
        public abstract bool AutoChangeBankSlipDaysForFirstInstallment { get; }
        public abstract char SequenceRMSpacer { get; }
        public abstract eBranch BillingBranch { get; set; }
        public abstract string MovementType { get; }
        public abstract eCashAccount CashAccount { get; set; }

        public static BillingType Create(List<PaymentType> orderPaymentTypes, List<ProductOrderItem> orderProducts, bool accountRequiresInvoice, int orderSalesmanBranchID, int companyID, eOrderObjective orderObjective, string portalStoreCountryCode)
        {
            // The branch is resolved before the argument checks below. PreSale returns null, so a
            // caller can receive no billing type at all.
            eBranch branch = GetBrach(orderProducts, orderSalesmanBranchID);

            switch (orderObjective)
            {
                case eOrderObjective.Lending:
                    return new ContractInclusionBilling(branch);
                case eOrderObjective.Donation:
                    return new DonationBilling(branch);
                case eOrderObjective.PreSale:
                    return null;
                case eOrderObjective.InternalUse:
                    return new ContractInclusionBilling(branch);
            }

            // These null and empty checks run only for objectives that the switch above did not
            // return for.
            if (orderPaymentTypes == null) throw new ArgumentNullException(nameof(orderPaymentTypes));
            if (orderProducts == null) throw new ArgumentNullException(nameof(orderProducts));
            if (orderPaymentTypes.Count == 0) throw new ArgumentException("OrderPaymentTerms cannot be empty.");
            if (orderProducts.Count == 0) throw new ArgumentException("orderProducts cannot be empty.");

            // InternationalBilling is returned only when the upper-cased country code is not "BR"
            // and none of payment type Ids 19, 18, 14 or 21 is present. Any one of those Ids keeps
            // the order on the domestic path.
            if (portalStoreCountryCode.ToUpper() != "BR")
                if (!orderPaymentTypes.Exists(p => p.Id == 19))
                    if (!orderPaymentTypes.Exists(p => p.Id == 18))
                        if (!orderPaymentTypes.Exists(p => p.Id == 14))
                            if (!orderPaymentTypes.Exists(p => p.Id == 21))
                                return new InternationalBilling();

            bool isToGenerateFinance = IsToGenerateFinance(orderPaymentTypes, accountRequiresInvoice);

            // Example: with finance enabled, branch CampoBom and companyID 1, all-contract items
            // give ServicePreBilling and any other mix gives LicensePreBilling. Both take the cash
            // account of the first payment type only. Company 3, or any other branch, falls
            // through to PostBilling.
            if (isToGenerateFinance && (branch == eBranch.CaxiasDoSul || branch == eBranch.CampoBom) && companyID != 3)
            {
                if (AllOrderItemsAreContract(orderProducts))
                    return new ServicePreBilling(branch, orderPaymentTypes.First().CashAccount);
                else
                    return new LicensePreBilling(branch, orderPaymentTypes.First().CashAccount);
            }
            else
            {
                return new PostBilling(branch);
            }
        }

        /// <summary>
        /// Finance is generated only when the account does not require an invoice and no payment
        /// type's cash account parses to Negotiation.
        /// </summary>
        private static bool IsToGenerateFinance(List<PaymentType> orderPaymentTypes, bool accountRequiresInvoice)
        {
            bool compareCashAccounts = orderPaymentTypes.Exists(p => CashAccountsAreEqual(eCashAccount.Negotiation, p.CashAccount));

            if (accountRequiresInvoice || compareCashAccounts)
                return false;

            return true;
        }

        /// <summary>
        /// Checks run in priority order. Any license component forces CaxiasDoSul. Failing that,
        /// all-contract items give CampoBom. Failing that, all-service items map salesman branches
        /// 1 to 5, and every other case falls back to CaxiasDoSul. Example: all-service items with
        /// branch 3 give Florianopolis, while branch 7 gives CaxiasDoSul.
        /// </summary>
        private static eBranch GetBrach(List<ProductOrderItem> orderProducts, int orderSalesmanBranchID)
        {
            if (OrderItemsContainsZentatoLicense(orderProducts))
                return eBranch.CaxiasDoSul;

            if (AllOrderItemsAreContract(orderProducts))
                return eBranch.CampoBom;

            if (AllOrderItemsAreService(orderProducts))
            {
                switch (orderSalesmanBranchID)
                {
                    case 1:
                        return eBranch.SaoPaulo;
                    case 2:
                        return eBranch.CaxiasDoSul;
                    case 3:
                        return eBranch.Florianopolis;
                    case 4:
                        return eBranch.CaxiasDoSul;
                    case 5:
                        return eBranch.BeloHorizonte;
                }
            }

            return eBranch.CaxiasDoSul;
        }

        private static bool OrderItemsContainsZentatoLicense(List<ProductOrderItem> orderProducts)
        {
            foreach (var itens in orderProducts)
            {
                // Items with a null or empty Components list, or a null first component, are
                // skipped. Otherwise any component with GroupID "010", "020" or "110" ends the
                // search with true.
                if (itens.Components != null && itens.Components.Count > 0 && itens.Components[0] != null)
                {
                    if (itens.Components.Exists(c => (c.GroupID == "010") || (c.GroupID == "020") || (c.GroupID == "110")))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool AllOrderItemsAreContract(List<ProductOrderItem> orderProducts)
        {
            // The matching count is compared with the total, so an empty list counts as
            // all-contract (0 == 0) and GetBrach then returns CampoBom.
            return (orderProducts.Count(p => p.ProductGroupId == 2) == orderProducts.Count);
        }

        private static bool AllOrderItemsAreService(List<ProductOrderItem> orderProducts)
        {
            return (orderProducts.Count(p => p.ProductClassificationId == 2) == orderProducts.Count);
        }

        private static bool CashAccountsAreEqual(eCashAccount cashAccount, string cashAccountValue)
        {
            // Enum.Parse throws if the string is null or is not an eCashAccount name or number.
            // Otherwise the parsed value is compared with the given one.
            var value = Enum.Parse(typeof(eCashAccount), cashAccountValue);

            if (cashAccount.CompareTo(value) == 0)
                return true;

            return false;
        }
    }
}
