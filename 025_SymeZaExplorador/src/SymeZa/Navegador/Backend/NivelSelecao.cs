using System.Collections.Generic;
using SymeZa.Explorador;
using SymeZa.Navegador.Backend.ExploradorNavegador;

namespace SymeZa.Navegador.Backend
{
	/// <summary>
	/// Um nível do navegador: o grupo escolhido nele, os itens visíveis desse grupo e o nível
	/// abaixo, do grupo escolhido entre eles.
	/// </summary>
	public class NivelSelecao
	{
		private readonly List<ItemExplorador> m_itens = new List<ItemExplorador>();

		public NivelSelecao(object grupoSelecionado)
		{
			GrupoSelecionado = grupoSelecionado;
			ForcarAtualizacao();
		}

		public object GrupoSelecionado { get; private set; }

		public NivelSelecao NivelSelecaoFilho { get; set; }

		/// <summary>
		/// Os itens que o nível mostra: os filhos do grupo que não estão invisíveis.
		/// </summary>
		public IList<ItemExplorador> Itens
		{
			get { return m_itens; }
		}

		/// <summary>
		/// Lê de novo os filhos do grupo, que um comando mudou.
		/// </summary>
		public void ForcarAtualizacao()
		{
			m_itens.Clear();
			GrupoExploradorNavegador grupo = GrupoSelecionado as GrupoExploradorNavegador;
			if (grupo == null || grupo.GrupoExp.Filhos == null)
			{
				return;
			}
			foreach (ItemExplorador item in grupo.GrupoExp.Filhos)
			{
				if (!item.Invisivel && !GestorVisibilidadeItensNavegador.GetGestorVisibilidadeItensNavegador().ContainsItemExplorador(item.Id))
				{
					m_itens.Add(item);
				}
			}
		}
	}
}
