/*
 * Extends a commercial rule with sales information and a salesman discount, and decides whether
 * two such rules are the same. CompareTo first defers to the base comparison, then checks the
 * sales info lists, then the discount value and finally its operator, stopping at the first
 * difference.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Comparers;
using System;
using System.Runtime.Serialization;

#endregion Usings

namespace Symeza.Entities
{
	[DataContract]
	public class SalesmanCommercialRule : CommercialRule
	{
		#region Properties

		[DataMember]
		public ICollection<CommercialRuleSalesInfo> SalesInfo { get; set; }

		[DataMember]
		[DataBaseColumnMap]
		[DataBaseColumnMapPrefix("salesmanDiscount")]
		public CommercialRuleValue PercentualDiscount { get; set; }

		#endregion Properties
		
		#region Methods

		/// <summary>
		/// Returns only 0 or 1: 0 when every check matches, 1 on any difference, so it tests
		/// sameness rather than ordering; a non-salesman argument throws only after the base
		/// comparison has returned 0.
		/// </summary>
		public override int CompareTo(object obj)
		{
			if (base.CompareTo(obj) != 0)
				return 1;
				
			var salesmanRule = obj as SalesmanCommercialRule;

            if (salesmanRule == null)
			    throw new ArgumentException("Object is not a SalesmanCommercialRule");

            if (!SalesInfoAreEquals(salesmanRule))
			    return 1;

            if (!PercentualDiscount.Value.Equals(salesmanRule.PercentualDiscount.Value))
			    return 1;

            if (string.Compare(PercentualDiscount.Operator, salesmanRule.PercentualDiscount.Operator) != 0)
			    return 1;

			return 0;
		}

        /// <summary>
        /// Replaces a null SalesInfo with an empty collection on both rules, changing both objects,
        /// then compares items pairwise in order with CommercialRuleSalesInfoComparer, so equal
        /// items in a different order count as different.
        /// </summary>
        private bool SalesInfoAreEquals(SalesmanCommercialRule paymentTermCommercialRule)
        {
			if (SalesInfo == null)
                SalesInfo = new Collection<CommercialRuleSalesInfo>();

			if (paymentTermCommercialRule.SalesInfo == null)
				paymentTermCommercialRule.SalesInfo = new Collection<CommercialRuleSalesInfo>();

			if (SalesInfo.Count == 0 && paymentTermCommercialRule.SalesInfo.Count == 0)
				return true;

            return SalesInfo.SequenceEqual(paymentTermCommercialRule.SalesInfo, new CommercialRuleSalesInfoComparer());
        }
		
		#endregion Methods
	}

    
}
