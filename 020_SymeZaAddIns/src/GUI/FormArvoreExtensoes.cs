using System.Drawing;
using System.Windows.Forms;

namespace SymeZa.AddIns.GUI
{
	/// <summary>
	/// Shows the extension tree of the loaded add-ins; a link shows the path it points to.
	/// </summary>
	public class FormArvoreExtensoes : Form
	{
		private TreeView m_arvore = new TreeView();

		public FormArvoreExtensoes()
		{
			this.Text = "Extensões";
			this.ClientSize = new Size(400, 500);
			this.StartPosition = FormStartPosition.CenterScreen;
			m_arvore.Dock = DockStyle.Fill;
			this.Controls.Add(m_arvore);
			AdicionarFilhos(m_arvore.Nodes, GestorAddIns.GetGestorAddIns().Root);
			m_arvore.ExpandAll();
		}

		private void AdicionarFilhos(TreeNodeCollection nodos, Extensao extensao)
		{
			for (int i = 0; i < extensao.Filhos.Count; i++)
			{
				Extensao filho = extensao.Filhos[i];
				Link link = filho as Link;
				TreeNode nodo = nodos.Add(link == null ? filho.ID : filho.ID + " -> " + link.Caminho);
				nodo.Tag = filho;
				if (link == null)
				{
					AdicionarFilhos(nodo.Nodes, filho);
				}
			}
		}
	}
}
