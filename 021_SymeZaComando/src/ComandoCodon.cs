/*
 * Runs a command by creating, through the owning add-in, an instance of the class named in the
 * classe attribute and calling its Executa with arguments collected from the parametros attribute
 * and from children. The base class's Executa is what calls ExecutarComando, so prerequisite
 * checks, suspension, result negation and the AoExecutar event all wrap this call.
 */
using System;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns;
using System.Collections;

namespace SymeZa.Comando
{
	/// <summary>
	/// Um codon que executa os comandos
	/// </summary>
	[IDClasseCodon("comando")]
    public class ComandoCodon : ComandoAbstrato
    {
		#region m_classe - Variável que recebera a classe a ser instanciado para executar o comando
		[XMLAtributoString("classe", "")]
		private string m_classe;
		#endregion m_classe - Variável que recebera a classe a ser instanciado para executar o comando
		#region m_parametros - Array de strings contendo cada parametro da lista de parametros
		[XMLAtributoArrayString("parametros", "")]
		private string[] m_parametros;
		#endregion m_parametros - Array de strings contendo cada parametro da lista
		#region public ComandoCodon() - Construtor da classe
		/// <summary>
		/// Construtor da classe
		/// </summary>
		public ComandoCodon()
		{
		}
		#endregion public ComandoCodon() - Construtor da classe
		#region public string Classe - Expõe as propriedades da classe do comando
		/// <summary>
		/// Expõe as propriedades da classe do comando
		/// </summary>
		public string Classe
		{
			get
			{
				return this.m_classe;
			}
			set
			{
				this.m_classe = value;
			}
		}
		#endregion public string Classe - Expõe as propriedades da classe do comando
		#region public string[] Parametros - Expõe as propriedades de parametros
		/// <summary>
		/// Expõe a lista de Strings de parametros
		/// </summary>
		public string[] Parametros
		{
			get
			{
				return this.m_parametros;
			}
			set
			{
				this.m_parametros = value;
			}
		}
		#endregion public string[] Parametros - Expõe as propriedades de parametros
		#region protected override object ExecutarComando() - SOBREDEFINIÇÃO do método da classe de base
		/// <summary>
		/// SOBREDEFINIÇÃO do método da classe de base
		/// </summary>
		/// <returns>Chama o comando da classe base</returns>
		protected override object ExecutarComando()
		{
			// If the created object is not an IComando, nothing runs and the result is null, which
			// Executa then stores as the last result.
			object instancia = this.AddIn.CriarInstancia(this.Classe);
			if (instancia is IComando == false) return null;

			object resultado = (instancia as IComando).Executa(ConstruirListaParametros());
			
			return resultado;
		}

		/// <summary>
		/// Builds the argument array in a fixed order: first the attribute strings, then the child
		/// values in child order. Example: parametros {"a", "", "b"} plus a child parametro1 whose
		/// Objeto is "x" gives {"a", "b", "x"}.
		/// </summary>
		private object[] ConstruirListaParametros()
		{
			ArrayList listaParametros = new ArrayList();
			int p = 0;
			for (p = 0; p < this.Parametros.Length; p++)
			{
                // Null and empty strings from the attribute are dropped, so they do not take a
                // position in the argument array.
                if (this.Parametros[p] != null && this.Parametros[p].Equals("") == false)
                {
                    listaParametros.Add(this.Parametros[p]);
                }
			}
			for (p = 0; p < Filhos.Count; p++)
			{
                // Only children whose Caminho starts with "parametro" supply arguments; the check
                // is case-sensitive.
                if (this.Filhos[p].Caminho.StartsWith("parametro") == true)
                {
                    // A child holding a value wins over a child command. This check is only on
                    // null, so an empty string from a ParametroCodon is still passed.
                    if (this.Filhos[p] is ICodonObjeto && (this.Filhos[p] as ICodonObjeto).Objeto != null)
                    {
                        listaParametros.Add((this.Filhos[p] as ICodonObjeto).Objeto);
                    }
                    else if (this.Filhos[p] is ComandoAbstrato)
                    {
                        (this.Filhos[p] as ComandoAbstrato).Executa();
                        // The child command goes through Executa, so if it is suspended or its
                        // prerequisite fails, its previous result is used.
                        if ((this.Filhos[p] as ComandoAbstrato).UltimoResultado != null) listaParametros.Add((this.Filhos[p] as ComandoAbstrato).UltimoResultado);
                    }
                }
			}
			// With no arguments the callee receives null, not an empty array.
			if (listaParametros.Count == 0) return null;
			object[] lista = new object[listaParametros.Count];
			for (int x = 0; x < listaParametros.Count; x++)
			{
				lista[x] = listaParametros[x];
			}
			return lista;
		}
		#endregion protected override object ExecutarComando() - SOBREDEFINIÇÃO do método da classe de base
	}
}
