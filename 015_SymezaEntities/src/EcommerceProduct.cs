/*
 * Describes a store product as a flat set of ids, flags, names and image paths plus nested group,
 * price and repository objects, for DataContractSerializer transfer and for loading through the
 * DataBaseColumnMap attribute. Every property carries both [DataMember] and a bare
 * [DataBaseColumnMap] with no column name. The class holds no logic of its own.
 */
using System.Runtime.Serialization;
using Symeza.Entities.Enums;
using Symeza.DataAccess.DataAnnotations.Attributes;
namespace Symeza.Entities
{
    [DataContract]
    public class EcommerceProduct
    {
        /// <summary>
        /// The empty constructor initialises nothing, so the strings, ProductGroup, price
        /// collections and Repository properties start null and the flags start false until a
        /// caller or loader sets them.
        /// </summary>
        public EcommerceProduct()
        {

        }

        [DataMember]
        [DataBaseColumnMap]
        public int ProductId { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public bool ProductChargeRenewalPenalty { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public int ProductTypeId { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public int ProductDepartmentId { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public int ProductClassificationId { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public bool ProductActive { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public bool ProductTradingWithSubscription { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public bool ProductOptionalCats { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public string ProductName { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public string ProductImage { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public string ProductImageThumb { get; set; }

        /// <summary>
        /// These nested objects also get a bare [DataBaseColumnMap], but unlike the nested entities
        /// in Order they have no DataBaseColumnMapPrefix.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap]
        public ProductGroup ProductGroup { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public ProductPriceCollection BasePrices { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public PricingCollection PricingCollection { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public Repository TradePolicyRepository { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public Repository ProductDetailsRepository { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        public Repository TechnicalInformationsRepository { get; set; }


    }
}
