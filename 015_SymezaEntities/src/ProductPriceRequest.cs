/*
 * Request carrying the product price it concerns, mapped from columns with the productsCountries
 * prefix.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductPriceRequest : Request
    {
        [DataMember, DataBaseColumnMap, DataBaseColumnMapPrefix("productsCountries")]
        public ProductPrice ProductPrice { get; set; }
    }
}
