/*
 * Kinds of commercial rule, numbered one to five, one per area a rule can affect, from product to
 * salesman.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion Using Directives

namespace Symeza.Entities.Enums
{
	[DataContract]
	public enum eCommercialRuleType
	{
		[EnumMember]
		Product = 1,

		[EnumMember]
		Order = 2,

		[EnumMember]
		Freight = 3,

		[EnumMember]
		PaymentTerm = 4,

		[EnumMember]
		Salesman = 5
	}
}
