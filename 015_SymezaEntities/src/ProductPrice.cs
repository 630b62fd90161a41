/*
 * A product's base price for a country from a start date to an optional end date, with its
 * approval state and last request, mapped to database columns. ReadjustPrice builds a new price,
 * unapproved and active, raised by a percentage from this one; it leaves this instance unchanged.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;
using Symeza.Entities.Interfaces;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductPrice : IRule
    {
        public ProductPrice()
        {
        }

        [DataMember, DataBaseColumnMap("productCountryID")]
        public int ProductPriceID { get; set; }

        [DataMember, DataBaseColumnMap("basePrice")]
        public decimal Price { get; set; }

        [DataMember, DataBaseColumnMap("active")]
        public bool Active { get; set; }

        [DataMember, DataBaseColumnMap("portalProductsproductID")]
        public int ProductId { get; set; }

        [DataMember, DataBaseColumnMap("portalProductsDescription")]
        public string ProductName { get; set; }

        [DataMember, DataBaseColumnMap, DataBaseColumnMapPrefix("countries")]
        public Country Country { get; set; }

        [DataMember, DataBaseColumnMap("startDate")]
        public DateTime StartDate { get; set; }

        [DataMember, DataBaseColumnMap("endDate")]
        public DateTime? EndDate { get; set; }

        [DataMember, DataBaseColumnMap("isApproved")]
        public bool IsApproved { get; set; }

        [DataMember]
        public Request LastRequest { get; set; }

        /// <summary>
        /// Price 100 with percentage 5 gives 105, and a negative percentage lowers it. The result
        /// takes productID and the country abbreviation passed in, and has no EndDate and
        /// ProductPriceID 0.
        /// </summary>
        public ProductPrice ReadjustPrice(int productID, decimal percentage, decimal price, string country, DateTime startDate)
        {
            var newPrice = this.Price + (this.Price * (percentage / 100));

            return new ProductPrice
            {
                ProductId = productID,
                Country = new Country
                {
                    Abbreviature = country
                },
                Price = newPrice,
                StartDate = startDate,
                IsApproved = false,
                Active = true
            };
        }

        /// <summary>
        /// Same computation, but the country abbreviation is taken from this price, so Country must
        /// be set.
        /// </summary>
        public ProductPrice ReadjustPrice(int productID, decimal percentage, DateTime startDate)
        {
            var newPrice = this.Price + (this.Price * (percentage / 100));

            return new ProductPrice
            {
                ProductId = productID,
                Country = new Country
                {
                    Abbreviature = this.Country.Abbreviature
                },
                Price = newPrice,
                StartDate = startDate,
                IsApproved = false,
                Active = true
            };
        }

    }
}
