using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Comando;

namespace SymeZa.Interface.Menu
{
	/// <summary>
	/// A context menu: one item for each command definition below it, with the definition's text
	/// and icon. Each time the menu opens, the definitions' "Visivel" and "Habilitado" commands say
	/// whether their items show and can be chosen; choosing one runs its definition.
	/// </summary>
	[IDClasseCodon("contextMenu")]
	public class ContextMenuCodon : CodonAbstrato, ICodonObjeto
	{
		private ContextMenuStrip m_menu;

		public object Objeto
		{
			get
			{
				if (m_menu == null || m_menu.IsDisposed)
				{
					m_menu = ConstruirMenu();
				}
				return m_menu;
			}
		}

		private ContextMenuStrip ConstruirMenu()
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach (ICodon filho in Filhos)
			{
				ComandoDefinicaoCodon definicao = filho as ComandoDefinicaoCodon;
				if (definicao == null)
				{
					continue;
				}
				Icon icone = definicao.ObterIcone();
				ToolStripMenuItem item = new ToolStripMenuItem(definicao.Texto, icone == null ? null : icone.ToBitmap());
				item.Name = definicao.Caminho;
				item.Tag = definicao;
				item.Click += delegate { definicao.Executa(); };
				menu.Items.Add(item);
			}
			AtualizarItens(menu);
			menu.Opening += delegate(object sender, CancelEventArgs e) { AtualizarItens(menu); };
			return menu;
		}

		private static void AtualizarItens(ContextMenuStrip menu)
		{
			foreach (ToolStripItem item in menu.Items)
			{
				ComandoDefinicaoCodon definicao = (ComandoDefinicaoCodon) item.Tag;
				item.Available = !definicao.TemComandoVisivel || definicao.ToBool(definicao.ComandoVisivel.Executa());
				item.Enabled = !definicao.TemComandoHabilitado || definicao.ToBool(definicao.ComandoHabilitado.Executa());
			}
		}
	}
}
