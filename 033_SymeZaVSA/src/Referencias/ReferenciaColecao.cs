using System.Collections;

namespace SymeZa.VSA.Referencias
{
	/// <summary>
	/// Um conjunto de referencias
	/// </summary>
	public class ReferenciaColecao : DictionaryBase
	{
		// Construtor
		public ReferenciaColecao()
		{
		}

		// indexador pelo nome
		public Referencia this[string nome]
		{
			// Keys are the reference names. DictionaryBase compares them case-sensitively, and an
			// unknown name gives null.
			get{ return Dictionary[nome] as Referencia; }
		}

		// Adiciona
		public void Add( Referencia objeto )
		{
			// Objeto nulo?
			if( objeto == null )
				return;
				
			// Nao tem ?
			if( this[objeto.Nome] == null )
				Dictionary.Add( objeto.Nome , objeto );
		}

		// Adiciona colecao
		public void Add( ReferenciaColecao colecao ) 
		{
			// Merging keeps the existing entry when a name is already present.
			foreach( Referencia referencia in colecao.Values )
				Add( referencia );
		}
		
		// Obtem todos os valores
		public ICollection Values
		{
			get
			{
				return Dictionary.Values;
			}
		}
	}
}
