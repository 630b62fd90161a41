using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SymeZa.Explorador.FrontEnd;
using SymeZa.XML;

namespace SymeZa.EditorXML
{
	/// <summary>
	/// Receives the path of the node selected in the editor, its names from the root
	/// ("ENTITY/ATTRIBUTES/ATTRIBUTE"), or an empty text when none is.
	/// </summary>
	public delegate void AoNodoStatusHandler(String nodoAtual);

	/// <summary>
	/// Receives the result of compiling a file: its name and "OK", or the XML error with its line.
	/// </summary>
	public delegate void AoCompilarStatusHandler(String msg);

	/// <summary>
	/// Editor of XML files, one tab for each open file: the tree of its nodes beside its text. The
	/// text is edited freely (the tab's title is marked with "*" until it is saved); compiling reads
	/// the text as XML again and remakes the tree, or reports where the text fails. A file is
	/// compiled when it opens. The entity editor's context menu, when there is one, is the menu of
	/// the tree and of the text; a right click selects the node under the mouse.
	/// </summary>
	public class EditorXMLMDI : UserControl
	{
		private readonly TabControl m_abas;

		public event AoNodoStatusHandler AoNodoStatus;
		public event AoCompilarStatusHandler AoCompilarStatus;

		public EditorXMLMDI()
		{
			m_abas = new TabControl();
			m_abas.Name = "abas";
			m_abas.Dock = DockStyle.Fill;
			m_abas.SelectedIndexChanged += delegate { InformarNodo(); };
			Controls.Add(m_abas);
		}

		private PaginaXML PaginaAtual
		{
			get { return m_abas.SelectedTab as PaginaXML; }
		}

		public bool ArquivosSalvos
		{
			get
			{
				foreach (PaginaXML pagina in m_abas.TabPages)
				{
					if (!pagina.Salvo)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// A file already open is only shown again; a file that cannot be read throws.
		/// </summary>
		public void Abrir(String arquivo)
		{
			string caminho = Path.GetFullPath(arquivo);
			foreach (PaginaXML aberta in m_abas.TabPages)
			{
				if (string.Compare(aberta.Arquivo, caminho, true) == 0)
				{
					m_abas.SelectedTab = aberta;
					return;
				}
			}
			PaginaXML pagina = new PaginaXML(caminho, File.ReadAllText(caminho), MenuContextoEditarEntidade.ContextMenuEditarEntidade);
			pagina.Arvore.AfterSelect += delegate { InformarNodo(); };
			m_abas.TabPages.Add(pagina);
			m_abas.SelectedTab = pagina;
			Compilar(pagina);
		}

		public void Salvar()
		{
			if (PaginaAtual != null)
			{
				PaginaAtual.Salvar();
			}
		}

		public void SalvarTodos()
		{
			foreach (PaginaXML pagina in m_abas.TabPages)
			{
				pagina.Salvar();
			}
		}

		public void Compilar()
		{
			if (PaginaAtual != null)
			{
				Compilar(PaginaAtual);
			}
		}

		public void CompilarTodos()
		{
			foreach (PaginaXML pagina in m_abas.TabPages)
			{
				Compilar(pagina);
			}
		}

		/// <summary>
		/// Closes the tab shown, saved or not.
		/// </summary>
		public void FecharTabAtual()
		{
			PaginaXML pagina = PaginaAtual;
			if (pagina != null)
			{
				// The tab beside it is shown first, with the focus outside the page that goes.
				m_abas.SelectedIndex = m_abas.SelectedIndex > 0 ? m_abas.SelectedIndex - 1 : m_abas.TabCount - 1;
				m_abas.Focus();
				m_abas.TabPages.Remove(pagina);
				pagina.Dispose();
				InformarNodo();
			}
		}

		/// <summary>
		/// The node selected in the tab shown, as it was last compiled; null when none is.
		/// </summary>
		public Nodo EditarNodo()
		{
			if (PaginaAtual == null || PaginaAtual.Arvore.SelectedNode == null)
			{
				return null;
			}
			return PaginaAtual.Arvore.SelectedNode.Tag as Nodo;
		}

		/// <summary>
		/// The file of the tab shown; null when no file is open.
		/// </summary>
		public string GetArquivo()
		{
			return PaginaAtual == null ? null : PaginaAtual.Arquivo;
		}

		private void Compilar(PaginaXML pagina)
		{
			string mensagem = Path.GetFileName(pagina.Arquivo) + ": ";
			try
			{
				pagina.Compilar();
				mensagem += "OK";
			}
			catch (XmlException e)
			{
				mensagem += e.Message;
			}
			if (AoCompilarStatus != null)
			{
				AoCompilarStatus(mensagem);
			}
		}

		private void InformarNodo()
		{
			if (AoNodoStatus == null)
			{
				return;
			}
			string caminho = "";
			for (TreeNode no = PaginaAtual == null ? null : PaginaAtual.Arvore.SelectedNode; no != null; no = no.Parent)
			{
				caminho = caminho == "" ? no.Name : no.Name + "/" + caminho;
			}
			AoNodoStatus(caminho);
		}

		/// <summary>
		/// The tab of one file. The file is written back in UTF-8 with the line ends it had.
		/// </summary>
		private class PaginaXML : TabPage
		{
			private readonly bool m_linhasCRLF;

			public PaginaXML(string arquivo, string texto, ContextMenuStrip menu)
			{
				Arquivo = arquivo;
				ToolTipText = arquivo;
				m_linhasCRLF = texto.Contains("\r\n");
				Arvore = new TreeView();
				Arvore.Name = "arvore";
				Arvore.Dock = DockStyle.Left;
				Arvore.Width = 260;
				Arvore.HideSelection = false;
				Arvore.ContextMenuStrip = menu;
				Arvore.NodeMouseClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
				{
					if (e.Button == MouseButtons.Right)
					{
						Arvore.SelectedNode = e.Node;
					}
				};
				Texto = new TextBox();
				Texto.Name = "texto";
				Texto.Multiline = true;
				Texto.AcceptsTab = true;
				Texto.WordWrap = false;
				Texto.ScrollBars = ScrollBars.Both;
				Texto.Dock = DockStyle.Fill;
				Texto.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
				Texto.ContextMenuStrip = menu;
				Texto.Text = texto;
				Texto.TextChanged += delegate
				{
					Salvo = false;
					AtualizarTitulo();
				};
				Controls.Add(Texto);
				Controls.Add(new Splitter { Dock = DockStyle.Left });
				Controls.Add(Arvore);
				Salvo = true;
				AtualizarTitulo();
			}

			public string Arquivo { get; private set; }

			public bool Salvo { get; private set; }

			public TreeView Arvore { get; private set; }

			public TextBox Texto { get; private set; }

			public void Salvar()
			{
				string texto = Texto.Text.Replace("\r\n", "\n");
				File.WriteAllText(Arquivo, m_linhasCRLF ? texto.Replace("\n", "\r\n") : texto, new UTF8Encoding(false));
				Salvo = true;
				AtualizarTitulo();
			}

			/// <summary>
			/// Throws XmlException, leaving the tree as it was, when the text is not XML.
			/// </summary>
			public void Compilar()
			{
				Nodo raiz = new Nodo();
				raiz.AbreStringXML(Texto.Text);
				Arvore.BeginUpdate();
				Arvore.Nodes.Clear();
				Arvore.Nodes.Add(CriarNo(raiz));
				Arvore.ExpandAll();
				Arvore.EndUpdate();
			}

			private static TreeNode CriarNo(Nodo nodo)
			{
				StringBuilder texto = new StringBuilder(nodo.Nome);
				foreach (Atributo atributo in nodo.Atributos.GetArray())
				{
					texto.Append(' ').Append(atributo.Nome).Append("=\"").Append(atributo.Valor).Append('"');
				}
				TreeNode no = new TreeNode(texto.ToString());
				no.Name = nodo.Nome;
				no.Tag = nodo;
				foreach (Nodo filho in nodo.Filhos)
				{
					no.Nodes.Add(CriarNo(filho));
				}
				return no;
			}

			private void AtualizarTitulo()
			{
				Text = Path.GetFileName(Arquivo) + (Salvo ? "" : " *");
			}
		}
	}
}
