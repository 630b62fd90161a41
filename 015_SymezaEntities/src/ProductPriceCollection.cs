/*
 * Selects from a list of prices the one in force at a date, the current ones per country, and the
 * ones scheduled next. The current and next selections read DateTime.Now. Country matching reads
 * Country.Abbreviature on each entry it checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Symeza.Entities
{
    public class ProductPriceCollection : List<ProductPrice>
    {
        /// <summary>
        /// Latest approved price starting on or before date for the country, matched by a
        /// case-sensitive string.Compare. End dates are not checked here; the result is null when
        /// nothing matches.
        /// </summary>
        public ProductPrice GetByDate(DateTime date, string countryCode)
        {
            return this.Where(p => p.StartDate <= date && p.IsApproved && string.Compare(p.Country.Abbreviature, countryCode) == 0).OrderByDescending(p => p.StartDate).FirstOrDefault();
        }

        public ProductPrice GetCurrent(string countryCode)
        {
            // SingleOrDefault throws InvalidOperationException if two current prices for the
            // country share the latest start date.
            return this.GetCurrent().Where(p => string.Compare(p.Country.Abbreviature, countryCode) == 0).SingleOrDefault();
        }

        public List<ProductPrice> GetCurrent()
        {
            // A price is current when it is approved, started strictly before now, and has no end
            // or an end after now.
            var currentProductPrices = this.Where(productPrice => productPrice.IsApproved &&
                                                                  DateTime.Now > productPrice.StartDate &&
                                                                  (productPrice.EndDate == null || 
                                                                   DateTime.Now < productPrice.EndDate.Value));

            // For each country abbreviation, keeps the entries whose start equals the latest start
            // among the current ones, so ties keep all of them. The inner query runs again for
            // each entry.
            var productPrices = currentProductPrices.Where(productPrice1 => productPrice1.StartDate ==
                                                                             currentProductPrices
                                                                                 .Where(
                                                                                     productPrice2 =>
                                                                                     productPrice2.Country.Abbreviature
                                                                                     ==
                                                                                     productPrice1.Country.Abbreviature)
                                                                                 .Select(
                                                                                     productPrice2 =>
                                                                                     productPrice2.StartDate)
                                                                                 .Max());
            return productPrices.ToList();
        }

        public List<ProductPrice> GetNext()
        {
            // Next prices are approved ones, or pending ones: not approved, no approval date, and
            // no approval user or one with UserID 0. Unapproved entries need LastRequest set, or
            // this throws NullReferenceException.
            var productsPriceApprove = this.Where(productPrice => productPrice.IsApproved ||
                                           (!productPrice.IsApproved &&
                                            productPrice.LastRequest.ApprovalDate == null &&
                                            (productPrice.LastRequest.ApprovalUser == null ||
                                             productPrice.LastRequest.ApprovalUser.UserID == 0)));

            // Of those, keeps prices starting after now whose end, if any, lies after their start.
            var nextProductsPrices = productsPriceApprove.Where(productPrice => productPrice.StartDate >
                                                                                 DateTime.Now && (productPrice.EndDate ==
                                                                                                      null ||
                                                                                                  productPrice.EndDate !=
                                                                                                  null &&
                                                                                                  productPrice.EndDate.
                                                                                                      Value > productPrice.StartDate));
            return nextProductsPrices.ToList();
        }
    }
}
