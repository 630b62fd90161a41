/*
 * Pricing result for a simulation, carrying the priced items and a list of commercial rules
 * alongside the inherited Pricing data; neither list is created by the constructor.
 */
#region Using Directives

using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion Using Directives

namespace Symeza.Entities
{
    [DataContract]
    public class SimulationPricing : Pricing
    {
        #region Properties

        [DataMember]
        public List<PricingItem> Items { get; set; }

        #endregion Properties

        [DataMember]
        public List<CommercialRule> AppliedRules { get; set; }
        #region Constructors
        public SimulationPricing()
		{
		}

        #endregion Constructors
    }
}
