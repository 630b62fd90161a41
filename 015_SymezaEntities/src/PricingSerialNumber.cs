/*
 * Carries a serial number's maturity date and whether it may be charged retroactively, and derives
 * the overdue months through Pricing.GetRetroactivityMonths.
 */
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class PricingSerialNumber
    {
        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public DateTime? MaturityDate { get; set; }

        [DataMember]
        public bool CanChargeRetroactivity { get; set; }

        public int RetroactivityMonths { get { return Pricing.GetRetroactivityMonths(this.MaturityDate); } }
        /// <summary>
        /// True only when charging is allowed and at least one month is overdue; it is recomputed
        /// from the clock on every read.
        /// </summary>
        public bool HasRetroactivity { get { if (!this.CanChargeRetroactivity) { return false; } return this.RetroactivityMonths > 0; } }
    }

}
