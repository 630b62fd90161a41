using System;
using SymeZa.XML;

namespace SymeZa.Comando.Atalhos
{
	/// <summary>
	/// Serializa um comando de atalho.
	/// </summary>
	public class ComandoAtalhoSerializer
	{
		#region CONSTRUTORES

		#region ComandoAtalhoSerializer
		/// <summary>
		/// Construtor padrão.
		/// </summary>
		public ComandoAtalhoSerializer()
		{
		}
		#endregion ComandoAtalhoSerializer

		#endregion CONSTRUTORES

		#region MÉTODOS

		#region Serializar
		/// <summary>
		/// Serializa o objeto do tipo ComandoAtalho que é passado como argumento
		/// </summary>
		/// <param name="comandoAtalho">Comando de atalho</param>
		/// <returns></returns>
		public Nodo Serializar( ComandoAtalho comandoAtalho )
		{
			// A null command, or a command with no key combinations, yields null rather than an
			// empty node.
			if ( comandoAtalho == null ) return null;

			Nodo combinacaoTeclasNodo = new CombinacaoTeclasColecaoSerializer().Serializar( comandoAtalho.CombinacoesTeclas );
			// Commands without any key combination are not written. Callers must skip null nodes.
			if ( combinacaoTeclasNodo == null || combinacaoTeclasNodo.Filhos.Count <= 0 ) return null;
			
			Nodo nodo = new Nodo();
			
			nodo.Nome = "shortcut";
			// The command is stored by the full path of its extension. The factory later resolves
			// it through the same path.
			nodo.Atributos.Add( new Atributo( "command", comandoAtalho.ComandoDefinicao.Extensao.CaminhoCompleto ) );
			nodo.Filhos.Add( combinacaoTeclasNodo );
			
			return nodo;
		}
		#endregion Serializar

		#endregion MÉTODOS

	}
}
