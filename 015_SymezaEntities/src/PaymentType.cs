/*
 * Lookup entity for a payment type. It holds a description, whether the type uses parcels along
 * with a minimum parcel value, group names, a control key, a cash account, an e-commerce flag and
 * a payment behavior enum. Each property maps to one column.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract()]
    public class PaymentType
    {
        public PaymentType() { }

        /// <summary>
        /// The property is named Id but maps to the paymentTypeID column, so code and column use
        /// different names for it.
        /// </summary>
        [DataBaseColumnMap("paymentTypeID")]
        [DataMember]
        public int Id { get; set; }

        [DataBaseColumnMap("description")]
        [DataMember]
        public string Description { get; set; }

        [DataBaseColumnMap("hasParcel")]
        [DataMember]
        public bool HasParcel { get; set; }

        /// <summary>
        /// PaymentTypeIDRM is a separate int from Id and maps to its own column.
        /// </summary>
        [DataBaseColumnMap("paymentTypeIDRM")]
        [DataMember]
        public int PaymentTypeIDRM { get; set; }

        [DataBaseColumnMap("controlKey")]
        [DataMember]
        public string ControlKey { get; set; }

        [DataBaseColumnMap("parcelMinimumValue")]
        [DataMember]
        public decimal ParcelMinimumValue { get; set; }

        [DataMember]
        [DataBaseColumnMap("CashAccount")]
        public string CashAccount { get; set; }

        [DataBaseColumnMap("group")]
        [DataMember]
        public string Group { get; set; }

        [DataBaseColumnMap("InternalGroup")]
        [DataMember]
        public string InternalGroup { get; set; }

        [DataBaseColumnMap("IsEcommerceEnabled")]
        [DataMember]
        public bool IsEcommerceEnabled { get; set; }

        [DataMember]
        [DataBaseColumnMap("paymentBehavior")]
        public ePaymentBehavior PaymentBehavior { get; set; }
    }
}
