using SymeZa.Comando;
using SymeZa.AddIns;
using SymeZa.VSA.DicionarioHosts;
using SymeZa.AddIns.Codons;

namespace SymeZa.VSA.Objetos
{
	/// <summary>
	/// Comando abstrato que possui um instancia de um objeto VSA
	/// </summary>
	public class ComandoAbstratoVSA : ComandoAbstrato
	{
		// Atributos
		[XMLAtributoString("idObjeto" , "" , true)]
		private string m_idObjeto = "";
		
		// Atributos
		[XMLAtributoString("inverte" , "N")]
		private string m_inverte = "";

		// Construtor
		public ComandoAbstratoVSA() : base(){}

		// Id do objeto
		public string IDObjeto
		{
			get{ return m_idObjeto; }
		}

		// Objeto VSA
		protected object ObjetoVSA
		{
			get{ return VSARuntime.GetRuntime().ObterInstanciaObjeto( IDObjeto ); }
		}

		// Inverte o comando
		public bool Inverte
		{
			// Any value other than "N", in any case, inverts the result, including an empty
			// string.
			get{ return string.Compare( m_inverte , "N" , true ) == 0 ? false : true; }
		}

		// Processa
		protected sealed override object ExecutarComando()
		{
			// Executa
			bool retorno = ExecutarComandoVSA();
			
			// Testa se inverte
			if( Inverte )
				retorno = !retorno;

			// Inversion applies to every subclass. Because this method is sealed, subclasses
			// override only ExecutarComandoVSA.
			return retorno;
		}

		// Metodo que executa o processamento
		protected virtual bool ExecutarComandoVSA()
		{
			// The default result is false, which becomes true when inverted.
			return false;
		}
	}
}
