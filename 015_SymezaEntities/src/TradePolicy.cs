/*
 * Data contract for a trade policy: a dated, country-scoped set of commercial rules that can be
 * locked.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using Symeza.DataAccess.DataAnnotations.Attributes;

#endregion Using Directives

namespace Symeza.Entities
{
	[DataContract]
	public class TradePolicy
	{
		#region Constructors

		public TradePolicy()
		{
		}

		#endregion Constructors

		#region Public Properties

		[DataMember]
		[DataBaseColumnMap("tradePolicyID")]
		public int TradePolicyID { get; set; }

		[DataMember]
		[DataBaseColumnMap("description")]
		public string Description { get; set; }

		[DataMember]
		[DataBaseColumnMap("startDate")]
		public DateTime StartDate { get; set; }

		/// <summary>
		/// Nullable, so a policy may have no end date, while StartDate always holds a value.
		/// </summary>
		[DataMember]
		[DataBaseColumnMap("endDate")]
		public DateTime? EndDate { get; set; }

		[DataMember]
		[DataBaseColumnMap("countryCode")]
		public string CountryCode { get; set; }

		[DataMember]
		[DataBaseColumnMap("locked")]
		public bool Locked { get; set; }

        /// <summary>
        /// Not column-mapped, so the rules are filled apart from the policy row;
        /// TradePolicyCollection.GetCurrent skips policies whose collection is null.
        /// </summary>
        [DataMember]
        public CommercialRuleCollection CommercialRules { get; set; }

		#endregion Public Properties
	}
}
