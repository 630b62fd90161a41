/*
 * Value type for one serial number under an order item, holding its maturity and postponed end
 * dates and a per-month retroactivity price. Retroactivity months come from
 * Pricing.GetRetroactivityMonths on the maturity date and are recomputed on every read. For that
 * reason the derived properties carry no [DataMember] and are not serialized.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public struct OrderItemSerialNumber
    {
        [DataBaseColumnMap("serialNumber")]
        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("maturityDate")]
        public DateTime? MaturityDate { get; set; }

        [DataBaseColumnMap("EndDatePostponed")]
        [DataMember]
        public DateTime? EndDatePostponed { get; set; }

        [DataMember]
        public bool CanChargeRetroactivity { get; set; }

        [DataMember]
        public int SubscriptionID { get; set; }

        public int RetroactivityMonths
        {
            get { return Pricing.GetRetroactivityMonths(MaturityDate); }
        }

        public bool HasRetroactivity
        {
            get
            {
                // CanChargeRetroactivity gates only this flag; RetroactivityTotalPrice does not
                // check it.
                if (!CanChargeRetroactivity)
                    return false;

                return RetroactivityMonths > 0;
            }
        }

        [DataMember]
        [DataBaseColumnMap("portalProductID")]
        public int ProductID { get; set; }

        [DataMember]
        [DataBaseColumnMap("retroactivityUnitPrice")]
        public decimal RetroactivityUnitPrice { get; set; }

        public decimal RetroactivityTotalPrice
        {
            get
            {
                // Months times unit price, e.g. 3 months at 20 gives 60.
                return RetroactivityMonths * RetroactivityUnitPrice;
            }
        }
    }
}
