/*
 * Describes one line of an order: its product, subscription length, quantities, stored unit and
 * total prices, and the serial numbers it covers. Two read-only properties, which are not
 * serialized, derive prices net of the retroactive charge by subtracting what each
 * OrderItemSerialNumber reports from TotalPrice.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class OrderItem
    {
        public OrderItem(){}

        [DataMember]
        [DataBaseColumnMap("itemID")]
        public int ItemID { get; set; }

        [DataMember]
        [DataBaseColumnMap("orderID")]
        public int OrderID { get; set; }

        [DataMember]
        [DataBaseColumnMapPrefix("subscriptionsLenght")]
        [DataBaseColumnMap]
        public SubscriptionLenght SubscriptionLenght { get; set; }

        [DataMember]
        [DataBaseColumnMap("ContractTypeId")]
        public int? ContractTypeId { get; set; }

        [DataMember]
        [DataBaseColumnMapPrefix("portalProduct")]
        [DataBaseColumnMap]
        public ProductOrderItem ProductOrderItem { get; set; }

        [DataBaseColumnMap("quantity")]
        [DataMember]
        public int Quantity { get; set; }

        [DataMember]
        [DataBaseColumnMap("mediaQuantity")]
        public int MediaQuantity { get; set; }

        [DataMember]
        [DataBaseColumnMap("unitPrice")]
        public decimal UnitPrice { get; set; }

        [DataMember]
        [DataBaseColumnMap("totalPrice")]
        public decimal TotalPrice { get; set; }

        [DataMember]
        [DataBaseColumnMap("extra")]
        public string Extra { get; set; }

        [DataMember]
        [DataBaseColumnMap("customization")]
        public string Customization { get; set; }

        [DataMember]
        public ICollection<OrderItemSerialNumber> SerialNumbers { get; set; }

        [DataMember]
        public string[] Coupons { get; set; }

        [DataMember]
        [DataBaseColumnMap("branchID")]
        public int BranchID { get; set; }

        [DataMember]
        [DataBaseColumnMap("purchaseOrderNumber")]
        public string PurchaseOrderNumber { get; set; }

        public decimal TotalPriceWithoutRetroativity
        {
            get
            {
                // Returns zero, not TotalPrice, when there are no serial numbers or the stored
                // total is zero. Otherwise it subtracts each serial's RetroactivityTotalPrice
                // whether or not that serial's CanChargeRetroactivity is set, e.g. TotalPrice 300
                // with serials at 20 and 40 gives 240.
                if (SerialNumbers == null || SerialNumbers.Count == 0 || TotalPrice == 0)
                    return 0;

                return TotalPrice - SerialNumbers.Sum(sn => sn.RetroactivityTotalPrice);
            }
        }


        public decimal UnitPriceWithoutRetroativity
        {
            get
            {
                // Guards against decimal division by zero, which would throw; with the 240 above
                // and Quantity 3 the result is 80.
                if (Quantity == 0)
                    return 0;

                return TotalPriceWithoutRetroativity / (decimal)Quantity;
            }
        }

    }
}
