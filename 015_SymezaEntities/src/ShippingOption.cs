/*
 * Shipping choice holding an ID, a description, a base price and a TranspRmID string, each mapped
 * to a column and serialized.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class ShippingOption
    {
        #region Constructors

        public ShippingOption(){}

        #endregion

        #region Properties

        [DataMember]
        [DataBaseColumnMap("shippingOptionsID")]
        public int Id { get; set; }
        
        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        /// <summary>
        /// BasePrice is a non-nullable decimal, so an option whose price was never set reads 0.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("basePrice")]
        public decimal BasePrice { get; set; }

        /// <summary>
        /// TranspRmID is text, not an integer key.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("transpRmID")]
        public string TranspRmID { get; set; }

        #endregion
    }
}
