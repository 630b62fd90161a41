using SymeZa.AddIns.Codons;
using SymeZa.AddIns;

namespace SymeZa.Comando
{
	/// <summary>
	/// Codon que expõe um parametro
	/// </summary>
	[IDClasseCodon("Parametro")]
	public class ParametroCodon : CodonAbstrato, ICodonObjeto
	{
		#region m_valor - Variável que armazena o valor do parametro
		/// <summary>
		/// Parameter value taken from the "Valor" attribute. It is an empty string when the
		/// attribute is absent.
		/// </summary>
		[XMLAtributoString("Valor", "")]
		private string m_valor = "";
		#endregion m_valor - Variável que armazena o valor do parametro
		#region public string Valor - Expõe a propriedade Valor
		/// <summary>
		/// Expõe a propriedade Valor
		/// </summary>
		public string Valor
		{
			get
			{
				return this.m_valor;
			}
		}
		#endregion public string Valor - Expõe a propriedade Valor
		#region public ParametroCodon() : base() - Construtor da classe
		/// <summary>
		/// Construtor da classe
		/// </summary>
		public ParametroCodon() : base()
		{
		}
		#endregion public ParametroCodon() - Construtor da classe

		public object Objeto
		{
			get 
			{
				// Returns the raw text. ComandoCodon adds it as a parameter because it is never
				// null.
				return this.m_valor;
			}
		}
	}
}
