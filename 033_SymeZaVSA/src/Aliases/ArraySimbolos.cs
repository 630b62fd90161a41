using System;
using System.Collections;

namespace SymeZa.VSA.Aliases
{
	/// <summary>
	/// Array de Strings onde cada String representa um simbolo {simbolo} 
	/// </summary>
	public class ArraySimbolos : CollectionBase
	{
		// Construtores
		public ArraySimbolos()
		{
		}
		
		// Adiciona
		public void Add( string simbolo )
		{
			// Se eh nulo, vai embora
			if( simbolo == null )
				return;

			// Se eh vazio, vai embora
			if( simbolo.Equals( "" ) )
				return;
			
			// Adiciona ?
			if( !Contains( simbolo ) )
				List.Add( simbolo );
		}

		// Contem ?
		public bool Contains( string simbolo )
		{
			// Uses the same case-insensitive match as IndexOf, so "Cor" and "COR" count as one
			// symbol and only the first spelling added is kept.
			return IndexOf( simbolo ) == -1 ? false : true;
		}

		// Obtem o indice
		public int IndexOf( string simbolo )
		{
			for( int index = 0 ; index < Count ; index++ )
			{
				if( Equals( simbolo , index ) )
					return index;
			}

			return -1;
		}

		// Verifica se o index eh o desejado
		public bool Equals( string simbolo, int index )
		{
			// Ignores case. A null symbol never matches a stored one, because Add refuses null.
			return string.Compare( simbolo , (string)List[index] , true ) == 0 ? true : false;
		}

		// Propriedade indexadora
		public string this[int index]
		{
			get
			{
				// An index out of range returns null instead of throwing.
				if( index < 0 || index >= List.Count )
					return null;
				else
					return (string)List[index];
			}
		}	
	}
}
