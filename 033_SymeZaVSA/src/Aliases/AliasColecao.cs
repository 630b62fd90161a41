using System;
using System.Collections;

namespace SymeZa.VSA.Aliases
{
	/// <summary>
	/// Colecao de Aliases
	/// </summary>
	public class AliasColecao : DictionaryBase
	{
		// Construtors
		internal AliasColecao()
		{
		}

		// Adiciona
		public void Add( Alias alias )
		{
			// Nao colocar nulos
			if( alias == null )
				return;
            // Ja possui no id ?
            if (Contains(alias.Id))
                return;

			// Adiciona
			Dictionary.Add( alias.Id , alias );
		}

		// Contem
		public bool Contains( string id )
		{
			// Nao contem no dictionary ?
			if( !Dictionary.Contains( id ) )
				return false;

			// No foi possivel obter ?
			if( this[id] == null )
				return false;

			// True only when a key matches exactly and the case-insensitive indexer also finds an
			// alias under that id.
			return true;
		}

		// Propriedade indexadora
		public Alias this[string id]
		{
			get
			{
				// Scans every value with a case-insensitive compare, so "Cor" finds an alias
				// stored as "cor". An unknown id returns null instead of throwing.
				foreach( Alias alias in Dictionary.Values )
				{
					if( string.Compare( id , alias.Id , true ) == 0 )
						return alias;
				}
				return null;
			}
		}

		// *********** NAO USADO ************
		// Obtem todos os valores
		private ICollection Values
		{
			get
			{
				return Dictionary.Values;
			}
		}
	}
}
