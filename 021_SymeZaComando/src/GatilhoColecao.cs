using System;
using System.Collections.Generic;
using SymeZa.Comando;
using System.Collections;

namespace SymeZa.Comando
{
	#region public class GatilhoColecao : DictionaryBase - Classe que guarda uma coleção de gatilho de alguma classe
	/// <summary>
	/// Classe que guarda uma coleção de gatilho de alguma classe
	/// </summary>
	public class GatilhoColecao : DictionaryBase
	{
		#region public GatilhoColecao() - Construtor da Classe
		/// <summary>
		/// Construtor da Classe
		/// </summary>
		public GatilhoColecao()
		{
		}
		#endregion public GatilhoColecao() - Construtor da Classe
		#region public void Adicionar(string chave, Gatilho gatilho) - Adicionar um gatilho
		/// <summary>
		/// Adicionar um gatilho
		/// </summary>
		/// <param name="chave">Chave de acesso</param>
		/// <param name="gatilho">Gatilho a ser guardado</param>
		public void Adicionar(string chave, Gatilho gatilho)
		{
			// Keys are stored in lower case, so lookups ignore case. Adding a key that differs
			// only in case throws, as with any duplicate key.
			chave = chave.ToLower();
			this.Dictionary.Add(chave, gatilho);
		}
		#endregion public void Adicionar(string chave, Gatilho gatilho) - Adicionar um gatilho
		#region public void Remover(Gatilho gatilho) - Remove um Gatilho
		/// <summary>
		/// Remove um Gatilho
		/// </summary>
		/// <param name="gatilho">Gatilho o qual deseja remover</param>
		public void Remover( Gatilho gatilho )
		{
			object chaveEncontrada = null;
			foreach ( DictionaryEntry entrada in this.Dictionary )
			{
				// The match is by reference. Only the first entry holding this object is removed.
				if ( entrada.Value == (object) gatilho )
				{
					chaveEncontrada = entrada.Key;
					break;
				}
			}
			// Removing a gatilho that is not in the collection does nothing.
			if ( chaveEncontrada != null ) this.Dictionary.Remove( chaveEncontrada );
		}
		#endregion public void Remover(Gatilho gatilho) - Remove um Gatilho
		#region public void Limpar() - Remove todos os gatilhos
		/// <summary>
		/// Remove todos os gatilhos
		/// </summary>
		public void Limpar()
		{
			this.Dictionary.Clear();
		}
		#endregion public void Limpar() - Remove todos os gatilhos
		#region public bool Contem(string chave) - verifica se contem um gatilho
		/// <summary>
		/// verifica se contem um gatilho
		/// </summary>
		/// <param name="chave">Chave que deseja verificar se existe</param>
		/// <returns>True caso a chave exista</returns>
		public bool Contem(string chave)
		{
			// Lower-cased with the current culture, the same way Adicionar stores keys, so both
			// must keep using the same casing rule.
			chave = chave.ToLower();
			return this.Dictionary.Contains(chave);
		}
		#endregion public bool Contem(string chave) - verifica se contem um gatilho
		#region public Gatilho this[string chave] - retorna um gatilho conforme a chave
		/// <summary>
		/// retorna um gatilho conforme a chave
		/// </summary>
		public Gatilho this[string chave]
		{
			get
			{
				chave = chave.ToLower();
				// Returns null for a missing key, because Hashtable returns null instead of
				// throwing.
				return (Gatilho) this.Dictionary[chave];
			}
		}
		#endregion public Gatilho this[string chave] - retorna um gatilho conforme a chave
		#region public ICollection Values - Retorna todos os valores da coleção
		/// <summary>
		/// Retorna todos os valores da coleção
		/// </summary>
		public ICollection Values
		{
			get
			{
				return this.Dictionary.Values;
			}
		}
		#endregion public ICollection Values - Retorna todos os valores da coleção
	}
	#endregion public class GatilhoColecao : DictionaryBase - Classe que guarda uma coleção de gatilho de alguma classe
}
