/*
 * Quote line holding product and subscription IDs, quantity, media quantity, unit price and serial
 * numbers; it is serialized but has no column maps.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Symeza.Entities
{
    [DataContract]
    public class QuoteItem
	{
        #region Constructors
        public QuoteItem(){}
        #endregion

        #region Properties
        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public int SubscriptionId { get; set; }

        [DataMember]
        public int Quantity { get; set; }

        [DataMember]
        public int MediaQuantity { get; set; }

        [DataMember]
        public decimal UnitPrice { get; set; }

        /// <summary>
        /// Null until assigned; holds the OrderItemSerialNumber entries for this line.
        /// </summary>
        [DataMember]
        public List<OrderItemSerialNumber> OrderItemSerialNumbers { get; set; }
        #endregion

    }
}
