using SymeZa.Explorador;

namespace SymeZa.Navegador.Backend
{
	/// <summary>
	/// A aba de grupo que o navegador mostra: o grupo dela é onde um grupo novo é criado.
	/// </summary>
	public static class TabGrupoSelecionada
	{
		public static ItemExplorador TabGrupoAtiva { get; set; }
	}
}
