/*
 * Levels a cost applies to, product, order or payment terms, numbered from one.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion Using Directives

namespace Symeza.Entities.Enums
{
	[DataContract]
	public enum eCostType
	{
		[EnumMember]
		Product = 1,

		[EnumMember]
		Order = 2,

		[EnumMember]
		PaymentTerms = 3
	}
}
