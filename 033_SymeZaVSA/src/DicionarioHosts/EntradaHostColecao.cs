using System;
using System.Collections;

namespace SymeZa.VSA.DicionarioHosts
{
	/// <summary>
	/// Armazena as EntradaHost's
	/// </summary>
	internal class EntradaHostColecao : CollectionBase
	{
		// Construtor
		public EntradaHostColecao()
		{
		}

		// Adiciona
		public void Add( EntradaHost entrada )
		{
			// Se entrada nula, retorna
			if( entrada == null )
				return;
			
			// Se jah tem essa entrada, retorna
			if( Contains( entrada.Id ) )
				return;
			
			// Adiciona
			List.Add( entrada );
		}

		// Adiciona
		public void Add( string id , VSAHost host )
		{
			// Adiciona
			Add( new EntradaHost( id , host ) );
		}

		// Obtem a entrada
		public EntradaHost this[int index]
		{
			get
			{
				// An index out of range returns null instead of throwing.
				if( index >= 0 && index < List.Count )
					return List[index] as EntradaHost;

				return null;
			}
		}

		// Obtem pelo ID
		public EntradaHost this[string id]
		{
			// An unknown id gives index -1, so this returns null.
			get{ return this[IndexOf(id)]; }
		}

		// Obtem o indice
		public int IndexOf( string id )
		{
			for( int index = 0 ; index < Count ; index++ )
			{
				// Ids compare ignoring case, and Add skips an entry whose id is already present.
				if( string.Compare( id , this[index].Id , true ) == 0 )
					return index;
			}

			return -1;
		}

		// Contem
		public bool Contains( string id )
		{
			return IndexOf( id ) == -1 ? false : true;
		}
	}
}
