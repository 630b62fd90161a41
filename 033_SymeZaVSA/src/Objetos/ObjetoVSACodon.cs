using SymeZa.Comando;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.Objetos
{
	/// <summary>
	/// Codon que fornece a instancia de um objeto VSA
	/// </summary>
	[IDClasseCodon( "ObjetoVSA" )]
	public class ObjetoVSACodon : CodonAbstrato, ICodonObjeto
	{
		// Campos
		[XMLAtributoString("idObjeto" , "" , true)]
		private string m_idObjeto = "";
		
		// Construtor
		public ObjetoVSACodon() : base(){}

		// Propriedades
		public string IDObjeto
		{
			get{ return m_idObjeto; }
		}

		// Obtem a instancia
		public object Objeto
		{
			// Looked up in the runtime on every read, never cached.
			get{ return VSARuntime.GetRuntime().ObterInstanciaObjeto( IDObjeto ); }
		}
	}
}
