#region Using Directives

using System.Runtime.Serialization;

#endregion Using Directives

namespace Symeza.Entities.Enums
{
	/// <summary>
	/// Explicit codes 1–6 with no 0 member, so reordering members keeps their codes but an unset
	/// field matches none. Renaming changes the serialized name.
	/// </summary>
	[DataContract]
	public enum eCommercialRuleClassification
	{
		/// <summary>
		/// Normal - Essa regra poderá ser sobre-escrita por qualquer regra que a suceda de acordo com o Tipo da Regra
		/// </summary>
		[EnumMember]
		Normal = 1,

		/// <summary>
		/// Cumulativa - Essa regra será acrescentada de qualquer modo na soma final de acordo com o tipo da regra
		/// </summary>
		[EnumMember]
		Cumulative = 2,

		/// <summary>
		/// Restritiva - Essa regra irá ser aplicada apenas sobre o que já temos construído anteriormente
		/// </summary>
		[EnumMember]
		Restrictive = 3,

		/// <summary>
		/// Embargo - Essa regra irá ignorar todas as regras anteriores e aplicar essa regra por cima do que já já aprovado
		/// </summary>
		[EnumMember]
		Exclusive = 4,

		/// <summary>
		/// SuperCumulative - Essa regra irá ser somada a todas as regras
		/// </summary>
		[EnumMember]
		SuperCumulative = 5,

		/// <summary>
		/// Nullify - Essa regra irá zerar todas as regras do tipo 
		/// </summary>
		[EnumMember]
		Nullify = 6
	}
}
