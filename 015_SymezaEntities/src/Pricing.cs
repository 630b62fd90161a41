/*
 * Holds an item's current price and a price for each payment term, and adjusts them for freight,
 * for months charged retroactively and for a salesman discount. Each adjustment changes
 * CurrentPrice and rebuilds PaymentTerms. Terms with more than one installment have their totals
 * recomputed through CalculateInstallmentsTotal, so each installment is a whole number of cents.
 * Retroactivity is applied once per instance, guarded by the flag that SetRetroactivityValues
 * sets. The static helpers count overdue months from a maturity date and even out per-item totals;
 * PricingSerialNumber also uses the month count.
 */
using Symeza.Entities.Common;
using Symeza.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    /// <summary>
    /// KnownType entries let the data contract serializer carry ProductPricing, ShoppingPricing and
    /// SimulationPricing instances through members and collections declared as Pricing.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ProductPricing))]
    [KnownType(typeof(ShoppingPricing))]
    [KnownType(typeof(SimulationPricing))]
    public class Pricing
    {
        /// <summary>
        /// Preço atual do item/produto
        /// </summary>
        [DataMember]
        public decimal CurrentPrice { get; set; }

        /// <summary>
        /// Meio de pagamento atual
        /// </summary>
        [DataMember]
        public int CurrentPaymentTermID { get; set; }

        /// <summary>
        /// Assinaturas
        /// </summary>
        [DataMember]
        public List<SubscriptionLenght> Subscriptions { get; set; }

        /// <summary>
        /// Meios de pagamento disponíveis
        /// </summary>
        [DataMember]
        public List<PricingPaymentTerm> PaymentTerms { get; set; }

        /// <summary>
        /// Já foi calculado a retroatividade?
        /// </summary>
        [DataMember]
        public bool AlreadyCalculatedRetroactivity { get; set; }

        /// <summary>
        /// Margem que o vendedor tem para aplicar desconto no preço
        /// </summary>
        [DataMember]
        public decimal SalesmanDiscountMargin { get; set; }

        /// <summary>
        /// Operador
        /// </summary>
        [DataMember]
        public string SalesmanDiscountOperator { get; set; }

        /// <summary>
        /// Total do desconto
        /// </summary>
        [DataMember]
        public decimal SalesmanDiscountTotal { get; set; }

        /// <summary>
        /// Percentage last accepted by CalculateSalesmanDiscount; SalesmanDiscountTotal holds the
        /// money amount that came from it.
        /// </summary>
        [DataMember]
        public decimal SalesmanDiscount { get; set; }

        /// <summary>
        /// Aplica frete a pricing.
        /// </summary>
        /// <param name="freight">Frete</param>
        public void AddFreight(decimal freight)
        {
            // Freight is added to CurrentPrice as is and to each term's price. For a term with
            // more than one installment the sum goes through CalculateInstallmentsTotal, so it may
            // come out a few cents higher. With null PaymentTerms only CurrentPrice changes.
            CurrentPrice += freight;
            if (PaymentTerms == null) { return; }
            List<PricingPaymentTerm> pricingPaymentTerms = new List<PricingPaymentTerm>();
            foreach (var item in PaymentTerms)
            {
                PricingPaymentTerm pricingPaymentTerm = new PricingPaymentTerm();
                pricingPaymentTerm = item;
                pricingPaymentTerm.Price = item.InstallmentsQuantity == 1 ? item.Price + freight : CalculateInstallmentsTotal(item.Price + freight, item.InstallmentsQuantity);
                pricingPaymentTerms.Add(pricingPaymentTerm);
            }
            this.PaymentTerms = pricingPaymentTerms;
        }

        /// <summary>
        /// Calcular retroatividade
        /// </summary>
        /// <param name="maturityDate">Data de vencimento</param>
        public void CalculateRetroactivity(DateTime? maturityDate, decimal? currentPrice = null)
        {
            // Order matters: zero overdue months returns before the subscription check, so a
            // pricing with no subscriptions only throws when there is something to charge. The
            // throw also comes before the AlreadyCalculatedRetroactivity check.
            int retroactivityMonths = GetRetroactivityMonths(maturityDate);
            if (retroactivityMonths == 0) { return; }

            if (this.Subscriptions == null || this.Subscriptions.Count == 0) { throw new Exception("There must be at least one available subscription."); }
            if (AlreadyCalculatedRetroactivity) { return; }

            // The shortest subscription sets the monthly rate. A zero price on it is filled in
            // from CurrentPrice, which changes that subscription entry itself.
            SubscriptionLenght subscriptionLenght = this.Subscriptions.OrderBy(s => s.Lenght).First();
            if (subscriptionLenght.Price == 0)
            {
                subscriptionLenght.Price = this.CurrentPrice;
            }
            decimal retroactivityPriceOfMonth = 0;
            // A given currentPrice is taken as the monthly rate directly. Otherwise the shortest
            // subscription's price is divided by its length, except that length 12 is divided by
            // 10: price 1200 gives 120 a month, and 3 overdue months give 360.
            if (currentPrice != null)
            {
                retroactivityPriceOfMonth = (decimal)currentPrice;
            }
            else
            {
                int divisor = subscriptionLenght.Lenght == 12 ? 10 : subscriptionLenght.Lenght;
                retroactivityPriceOfMonth = subscriptionLenght.Price / divisor;
            }
            decimal retroactivityPrice = retroactivityPriceOfMonth * retroactivityMonths;
            // CurrentPrice gets the amount rounded to cents, midpoint away from zero, while the
            // payment terms get the unrounded amount in SetRetroactivityValues.
            this.CurrentPrice += decimal.Round(retroactivityPrice, 2, MidpointRounding.AwayFromZero);
            SetRetroactivityValues(retroactivityPrice);
        }

        /// <summary>
        /// Calcula retroatividade com base no total vendido de um número X de itens em caso de descontinuação ou algo que ofereça o valor baseado em um número X de itens e não diretamente o valor.
        /// </summary>
        public void CalculateRetroactivity(decimal totalPrice, int itemsQuantity)
        {
            // Spreads a total over itemsQuantity to get the new unit price and charges the
            // difference from the old one. A total of 300 over 3 items with CurrentPrice 80 gives
            // 100, and 20 is added to every payment term. itemsQuantity 0 throws
            // DivideByZeroException, and a lower new unit price gives a negative amount.
            if (AlreadyCalculatedRetroactivity) { return; }

            decimal currentPrice = totalPrice / itemsQuantity;
            decimal retroactivityPrice = currentPrice - this.CurrentPrice;
            this.CurrentPrice = currentPrice;
            SetRetroactivityValues(retroactivityPrice);

        }

        /// <summary>
        /// Retorna um preço total ajustado para trabalhar com os itens de retroatividade. 
        /// </summary>
        public static decimal AdjustItemRetroactivityTotalPrice(decimal sumTotal, int itemQuantity)
        {
            // Rounds the unit price to cents, midpoint away from zero, and multiplies back so the
            // total splits evenly: 100 over 3 gives 33.33 and returns 99.99. Zero itemQuantity
            // throws DivideByZeroException.
            decimal value = decimal.Round(sumTotal / itemQuantity, 2, MidpointRounding.AwayFromZero);
            return value * itemQuantity;
        }

        /// <summary>
        /// Retorna a quantidade de meses de retroatividade.
        /// </summary>
        public static int GetRetroactivityMonths(DateTime? maturityDate)
        {
            // Only year and month count. Any maturity on or after the first day of the current
            // month, or null, gives 0, and days are ignored otherwise.
            var now = SystemTime.Now();
            var actualDate = new DateTime(now.Year, now.Month, 1);
            if (maturityDate >= actualDate || maturityDate == null) { return 0; }

            int retroactivityMonths = 0;
            if (actualDate.Year == maturityDate.Value.Year)
            {
                retroactivityMonths = actualDate.Month - maturityDate.Value.Month;
            }
            else
            {
                // Across years the count is the full years in between, plus the months left in the
                // maturity year, plus the months of this year. A maturity in November two years
                // back with the current month March gives 12 + 1 + 3 = 16.
                if (actualDate.Year - maturityDate.Value.Year > 1)
                {
                    retroactivityMonths = (actualDate.Year - maturityDate.Value.Year - 1) * 12;
                }
                retroactivityMonths += (12 - maturityDate.Value.Month) + actualDate.Month;

            }
            return retroactivityMonths;
        }

        /// <summary>
        /// discount is a percentage; anything above SalesmanDiscountMargin is ignored and nothing
        /// changes. CurrentPrice 200 with discount 10 sets SalesmanDiscountTotal to 20 and
        /// CurrentPrice to 180.
        /// </summary>
        public void CalculateSalesmanDiscount(decimal discount, int pricingPaymentTermID)
        {
            if (discount > this.SalesmanDiscountMargin) { return; }

            this.SalesmanDiscount = discount;

            this.SalesmanDiscountTotal = this.CurrentPrice * (discount / 100);
            this.CurrentPrice -= this.SalesmanDiscountTotal;

            List<PricingPaymentTerm> pricingPaymentTerms = new List<PricingPaymentTerm>();
            if (this.PaymentTerms != null)
            {
                foreach (var item in this.PaymentTerms)
                {
                    // The rebuilt terms copy only the listed fields; Prices and PaymentBehavior
                    // are left at their defaults.
                    PricingPaymentTerm pricingPaymentTerm = new PricingPaymentTerm()
                    {
                        ControlKey = item.ControlKey,
                        Costs = item.Costs,
                        Group = item.Group,
                        HasInstallments = item.HasInstallments,
                        HasInterest = item.HasInterest,
                        InstallmentMinValue = item.InstallmentMinValue,
                        InstallmentsQuantity = item.InstallmentsQuantity,
                        InternalGroup = item.InternalGroup,
                        TermDescription = item.TermDescription,
                        TermId = item.TermId,
                        TypeDescription = item.TypeDescription,
                        TypeId = item.TypeId
                    };
                    // Each term is discounted on its own price, rounded to cents, and then spread
                    // again over its installments. The term whose TermId equals
                    // pricingPaymentTermID overwrites SalesmanDiscountTotal and CurrentPrice with
                    // its own values, replacing the figures computed from CurrentPrice above.
                    decimal discountValue = decimal.Round(item.Price * (discount / 100), 2, MidpointRounding.AwayFromZero);
                    pricingPaymentTerm.Price = item.InstallmentsQuantity == 1 ? item.Price - discountValue : CalculateInstallmentsTotal(item.Price - discountValue, item.InstallmentsQuantity);
                    pricingPaymentTerms.Add(pricingPaymentTerm);
                    if (pricingPaymentTermID == item.TermId)
                    {
                        this.SalesmanDiscountTotal = discountValue;
                        this.CurrentPrice = pricingPaymentTerm.Price;
                    }
                    this.PaymentTerms = pricingPaymentTerms;
                }
            }
        }

        #region Métodos Auxiliares

        /// <summary>
        /// Calcula o valor da parcela.
        /// </summary>
        private decimal CalculateInstallmentsTotal(decimal totalPrice, int installmentsQuantity)
        {
            // Both arguments must be positive. A freight, discount or retroactivity that brings a
            // multi-installment term's price to zero or below throws ArgumentException.
            if (totalPrice <= 0) { throw new ArgumentException("TotalPrice must be grater than zero", "totalPrice"); }
            if (installmentsQuantity <= 0) { throw new ArgumentException("InstallmentsQuantity must be grater than zero", "installmentsQuantity"); }

            // Math.Round here uses banker's rounding. If the rounded installment times the count
            // falls short of the total, the total is raised by one cent and tried again until it
            // is covered. 100 over 3 gives 99.99, so 100.01 is tried, giving 33.34 each and a
            // result of 100.02.
            var price = Math.Round(totalPrice / installmentsQuantity, 2);
            var newTotalPrice = price * installmentsQuantity;
            if (newTotalPrice < totalPrice)
            {
                totalPrice = (totalPrice + 0.01m);
                newTotalPrice = CalculateInstallmentsTotal(totalPrice, installmentsQuantity);
            }

            return newTotalPrice;
        }

        /// <summary>
        /// Adds the same amount to every payment term. It marks the pricing as done even when
        /// PaymentTerms is null, so both CalculateRetroactivity overloads return early on later
        /// calls.
        /// </summary>
        private void SetRetroactivityValues(decimal retroactivityPrice)
        {
            List<PricingPaymentTerm> pricingPaymentTerms = new List<PricingPaymentTerm>();

            if (this.PaymentTerms != null)
            {
                foreach (var item in this.PaymentTerms)
                {
                    PricingPaymentTerm pricingPaymentTerm = new PricingPaymentTerm()
                    {
                        ControlKey = item.ControlKey,
                        Costs = item.Costs,
                        Group = item.Group,
                        HasInstallments = item.HasInstallments,
                        HasInterest = item.HasInterest,
                        InstallmentMinValue = item.InstallmentMinValue,
                        InstallmentsQuantity = item.InstallmentsQuantity,
                        InternalGroup = item.InternalGroup,
                        TermDescription = item.TermDescription,
                        TermId = item.TermId,
                        TypeDescription = item.TypeDescription,
                        TypeId = item.TypeId
                    };
                    pricingPaymentTerm.Price = item.InstallmentsQuantity == 1 ? item.Price + retroactivityPrice : CalculateInstallmentsTotal(item.Price + retroactivityPrice, item.InstallmentsQuantity);
                    pricingPaymentTerms.Add(pricingPaymentTerm);
                }
                this.PaymentTerms = pricingPaymentTerms;
            }
            AlreadyCalculatedRetroactivity = true;

        }

        #endregion
    }
}
