using SymeZa.XML;

namespace SymeZa.Comando.Atalhos
{
	/// <summary>
	/// Fabrica comandos de atalho.
	/// </summary>
	public class ComandoAtalhoFactory
	{
		#region CONSTRUTORES

		#region ComandoAtalhoFactory
		/// <summary>
		/// Construtor padrão.
		/// </summary>
		public ComandoAtalhoFactory()
		{
		}
		#endregion ComandoAtalhoFactory

		#endregion CONSTRUTORES

		#region MÉTODOS

		#region Fabricar
		/// <summary>
		/// Fabrica comandos de atalho a partir de um nodo.
		/// </summary>
		/// <param name="nodo">Nodo.</param>
		/// <param name="teclasEditaveis">Indica se as teclas podem ser editaveis.</param>
		/// <returns>Comando de atalho.</returns>
		public ComandoAtalho Fabricar( Nodo nodo, bool teclasEditaveis )
		{
			// Missing "command" or "keys" data leaves that property at the ComandoAtalho default,
			// so either one may be unset.
			if ( nodo == null ) return null;

			ComandoAtalho comandoAtalho = new ComandoAtalho();
			
			if ( nodo.Atributos.Exists( "command" ) )
			{
				// The lookup can return null if the path does not load as a ComandoDefinicaoCodon.
				comandoAtalho.ComandoDefinicao = Fabricar_ObterComandoDefinicao( nodo.Atributos[ "command" ].Valor );
			}

			if ( nodo.Filhos.Exists( "keys" ) )
			{
				comandoAtalho.CombinacoesTeclas = new CombinacaoTeclasColecaoFactory().Fabricar( nodo.Filhos[ "keys" ], teclasEditaveis );
			}

			return comandoAtalho;
		}

		/// <summary>
		/// Obtém o comando a partir do nome do comando.
		/// </summary>
		/// <param name="comando">Nome do comando.</param>
		/// <returns>ComandoAtalho.</returns>
		private ComandoDefinicaoCodon Fabricar_ObterComandoDefinicao( string comando )
		{
			// The value is the full extension path written by ComandoAtalhoSerializer.
			return SymeZa.AddIns.GestorAddIns.GetGestorAddIns().CarregarCodon( comando, false ) as ComandoDefinicaoCodon;
		}
		#endregion Fabricar

		#endregion MÉTODOS

	}
}
