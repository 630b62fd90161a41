/*
 * A docked list control that shows one detail-view row per DialogoErro and keeps the DialogosErro
 * collection in step with the rows. AdicionarItem fills eight cells from the error record and
 * stores the DialogoErro in the row's Tag, which delete, clear and double-click read back. Mouse
 * moves show a tooltip only for a cell whose text is wider than its column, and double-click opens
 * a message box for each selected row. After InitializeComponent builds the designer layout,
 * Traduzir replaces the header and menu texts, and only then are the list events wired.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SymeZa.Utilitarios
{
	public class ListaErrosCtrl : System.Windows.Forms.UserControl
	{
		#region Membros de acesso

		/// <summary>
		/// Created on first access, so DialogosErro never returns null.
		/// </summary>
		private DialogoErroCollection m_dialogosErro;		/// <summary>
		/// Colecção de diálogos de erro. Use propriedade DialogosErro.
		/// </summary>		
        public DialogoErroCollection DialogosErro
        {
            get
            {
                if (m_dialogosErro == null)
                {
                    m_dialogosErro = new DialogoErroCollection();
                }
                return m_dialogosErro;
            }
        }

		#endregion

		#region Membros de instância

        private System.Windows.Forms.ToolTip m_toolTip = new ToolTip();
        // Required designer variable.
		private System.ComponentModel.Container components=null;

		private System.Windows.Forms.ListView m_lista;
		private System.Windows.Forms.ColumnHeader coluna1;
		private System.Windows.Forms.ColumnHeader coluna2;
		private System.Windows.Forms.ColumnHeader coluna3;
		private System.Windows.Forms.ColumnHeader coluna4;
		private System.Windows.Forms.ColumnHeader coluna5;
		private System.Windows.Forms.ColumnHeader coluna6;
		private System.Windows.Forms.ContextMenuStrip menuContexto;
		private System.Windows.Forms.ToolStripMenuItem menuExcluir;
		private System.Windows.Forms.ColumnHeader coluna7;
		private System.Windows.Forms.ToolStripSeparator menuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuLimparLista;
        private System.Windows.Forms.ColumnHeader coluna0;
        private System.Windows.Forms.ToolStripMenuItem menuCopiar;

        #endregion

		#region Construtores e destrutores
		/// <summary>
		/// InitializeComponent must run first because Traduzir and the event wiring touch the
		/// controls it creates.
		/// </summary>
		public ListaErrosCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            Traduzir();

            m_lista.DoubleClick +=new EventHandler(m_lista_DoubleClick);
            m_lista.KeyDown += new KeyEventHandler(m_lista_KeyDown);
            m_lista.MouseMove +=new MouseEventHandler(m_lista_MouseMove);

		}
		#endregion

		#region Código gerado pelo Designer
        private void InitializeComponent()
		{
            this.m_lista = new System.Windows.Forms.ListView();
            this.coluna0 = new System.Windows.Forms.ColumnHeader();
            this.coluna1 = new System.Windows.Forms.ColumnHeader();
            this.coluna2 = new System.Windows.Forms.ColumnHeader();
            this.coluna3 = new System.Windows.Forms.ColumnHeader();
            this.coluna4 = new System.Windows.Forms.ColumnHeader();
            this.coluna5 = new System.Windows.Forms.ColumnHeader();
            this.coluna6 = new System.Windows.Forms.ColumnHeader();
            this.coluna7 = new System.Windows.Forms.ColumnHeader();
            this.menuContexto = new System.Windows.Forms.ContextMenuStrip();
            this.menuExcluir = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuLimparLista = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCopiar = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // m_lista
            // 
            this.m_lista.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_lista.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.coluna0,
            this.coluna1,
            this.coluna2,
            this.coluna3,
            this.coluna4,
            this.coluna5,
            this.coluna6,
            this.coluna7});
            this.m_lista.ContextMenuStrip = this.menuContexto;
            this.m_lista.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lista.FullRowSelect = true;
            this.m_lista.GridLines = true;
            this.m_lista.LabelWrap = false;
            this.m_lista.Location = new System.Drawing.Point(0, 0);
            this.m_lista.Name = "m_lista";
            this.m_lista.Size = new System.Drawing.Size(150, 130);
            this.m_lista.TabIndex = 0;
            this.m_lista.View = System.Windows.Forms.View.Details;
            // 
            // coluna0
            // 
            this.coluna0.Text = "";
            this.coluna0.Width = 26;
            // 
            // coluna1
            // 
            this.coluna1.Text = "Acão";
            this.coluna1.Width = 300;
            // 
            // coluna2
            // 
            this.coluna2.Text = "Etapa";
            this.coluna2.Width = 160;
            // 
            // coluna3
            // 
            this.coluna3.Text = "Informações Adicionais";
            this.coluna3.Width = 160;
            // 
            // coluna4
            // 
            this.coluna4.Text = "Excessão";
            this.coluna4.Width = 160;
            // 
            // coluna5
            // 
            this.coluna5.Text = "Outras Excessões";
            this.coluna5.Width = 160;
            // 
            // coluna6
            // 
            this.coluna6.Text = "Assemblies Carregados";
            this.coluna6.Width = 160;
            // 
            // coluna7
            // 
            this.coluna7.Text = "StackTrace";
            this.coluna7.Width = 160;
            // 
            // menuContexto
            // 
            this.menuContexto.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCopiar,
            this.menuExcluir,
            this.menuItem1,
            this.menuLimparLista});
            this.menuContexto.Opening += new System.ComponentModel.CancelEventHandler(this.menuContexto_Opening);
            // 
            // menuExcluir
            // 
            this.menuExcluir.Text = "Excluir Erro(s)";
            this.menuExcluir.Click += new System.EventHandler(this.menuExcluir_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // menuLimparLista
            // 
            this.menuLimparLista.Text = "Limpar Lista";
            this.menuLimparLista.Click += new System.EventHandler(this.menuLimparLista_Click);
            // 
            // menuCopiar
            // 
            this.menuCopiar.Text = "Copiar";
            this.menuCopiar.Visible = false;
            this.menuCopiar.Click += new System.EventHandler(this.menuCopiar_Click);
            // 
            // ListaErrosCtrl
            // 
            this.Controls.Add(this.m_lista);
            this.Name = "ListaErrosCtrl";
            this.Size = new System.Drawing.Size(150, 130);
            this.ResumeLayout(false);

        }
		#endregion

        #region Métodos

        /// <summary>
		/// Limpa os recursos que estejam em uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{				if(components != null)
				{
					components.Dispose();
				}
			}			base.Dispose( disposing );
        }

		/// <summary>
		/// Cell 0 is a running number, count plus one: with three rows the new one shows "4"; rows
		/// are not renumbered when others are removed. Both the row and the collection are updated
		/// so deletion and clearing can remove the same object from each.
		/// </summary>
		public void AdicionarItem(DialogoErro dialogoErro)
		{
            string[] valores = new string[8];

            valores[0] = (m_lista.Items.Count + 1).ToString();
            valores[1] = dialogoErro.InformacaoErro.Acao;
            valores[2] = dialogoErro.InformacaoErro.Etapa;
            valores[3] = dialogoErro.InformacaoErro.InformacoesAdicionais;
            valores[4] = dialogoErro.InformacaoErro.Excessao;
            valores[5] = dialogoErro.InformacaoErro.Excessoes;
            valores[6] = dialogoErro.InformacaoErro.AssembliesCarregados;
            valores[7] = dialogoErro.InformacaoErro.StackTrace;

            ListViewItem item = new ListViewItem(valores);
            item.Tag = dialogoErro;
			m_lista.Items.Add(item);
			DialogosErro.Add(dialogoErro);
		}

		private void ExcluirItem()
		{
			// Selected rows are copied first because removing rows from Items changes
			// SelectedItems while it would be enumerated.
			ArrayList itensParaRemover = new ArrayList();
			foreach(ListViewItem item in m_lista.SelectedItems)
			{
				itensParaRemover.Add(item);
			}

			foreach(ListViewItem item in itensParaRemover)
			{
				m_lista.Items.Remove(item);
				DialogosErro.Remove((DialogoErro)item.Tag);
			}
		}

		/// <summary>
		/// Sums column widths from the row's left edge and returns the first column whose right
		/// edge reaches x; with left 0 and widths 26, 300, x = 100 gives coluna1. Returns null past
		/// the last column; with no rows the sum starts at 0.
		/// </summary>
		private ColumnHeader PegarColunaMouse(int x)
		{
			int w = 0;
			if (m_lista.Items.Count > 0)
			{
				// Row bounds start at the horizontally scrolled origin.
				w = m_lista.Items[0].Bounds.Left;
			}
			foreach(ColumnHeader coluna in m_lista.Columns)
			{
				w += coluna.Width;
				if (w >= x)
				{
					return coluna;
				}
			 }
			return null;
		}

        /// <summary>
        /// Caps tooltip text at 300 characters plus "..."; a 450-character text yields 303
        /// characters, and text of exactly 300 characters also gets the suffix.
        /// </summary>
        private string TamanhoMaximoTexto(string texto)
        {
            if (texto.Length < 300)
            {
                // Menor que o tamanho maximo que aceita o tooltip
                return texto;
            }
            // Retorna subtring do tamanho máximo do tooltip
            return texto.Substring(0, 300) + "...";
        }

		/// <summary>
		/// Measures the cell text in the list's font with a 1200-pixel layout width and reports
		/// whether it is wider than the column, that is, whether the cell is visually cut.
		/// </summary>
		private bool TextoGrande(ColumnHeader coluna, ListViewItem item)
		{
			int textWidth;
			using (Graphics g = m_lista.CreateGraphics())
			{
				textWidth = (int)g.MeasureString(item.SubItems[coluna.Index].Text, m_lista.Font, 1200, StringFormat.GenericDefault).Width;
			}
			if (textWidth > coluna.Width)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// One message box per selected row; Ação is always added, while Etapa and Outros are added
		/// only when non-empty, using literal labels instead of translated keys.
		/// </summary>
		private void m_lista_DoubleClick(object sender, System.EventArgs e)
		{
			foreach (ListViewItem itemErro in m_lista.SelectedItems)
			{
				DialogoErro dialogErro = itemErro.Tag as DialogoErro;
				SymeZa.Unconformity.NoTreatedUnconformity unconformityError = new SymeZa.Unconformity.NoTreatedUnconformity(dialogErro.InformacaoErro.Exception, this);
				unconformityError.AddInformation("Ação", dialogErro.InformacaoErro.Acao);
				if (!String.IsNullOrEmpty(dialogErro.InformacaoErro.Etapa))
				{
					unconformityError.AddInformation("Etapa", dialogErro.InformacaoErro.Etapa);
				}
				if(!String.IsNullOrEmpty(dialogErro.InformacaoErro.InformacoesAdicionais))
				{
					unconformityError.AddInformation("Outros", dialogErro.InformacaoErro.InformacoesAdicionais);
				}
				SymeZa.Unconformity.UMB.UnconformityMessageBox umb = new SymeZa.Unconformity.UMB.UnconformityMessageBox(unconformityError);
				umb.Show();
				umb = null;
				unconformityError = null;
			}
		}

		private void menuExcluir_Click(object sender, System.EventArgs e)
		{
			ExcluirItem();
		}

		private void m_lista_KeyDown(object sender, KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Delete )
			{
				ExcluirItem();
			}
		}
		/// <summary>
		/// Row whose tooltip was last set; the text is assigned only when the row under the cursor
		/// changes, so moving across cells of that row keeps the first text.
		/// </summary>
		private ListViewItem m_itemAtivo = null;
		private void m_lista_MouseMove(object sender, MouseEventArgs e)
		{
			// Uses the current screen cursor position converted to list coordinates rather than
			// the event arguments.
			Point mousePos = Control.MousePosition;
			mousePos = new Point(mousePos.X,Control.MousePosition.Y);
			mousePos = m_lista.PointToClient(mousePos);
			ListViewItem item = m_lista.GetItemAt(mousePos.X, mousePos.Y);
			
			if (item == null)
			{
				m_itemAtivo = null;
				m_toolTip.RemoveAll();
				return;
			}
			ColumnHeader coluna = PegarColunaMouse(mousePos.X);
			
			// No tooltip when the cursor is past the last column or the text fits; clearing
			// m_itemAtivo lets the same row get a tooltip again when it is reentered.
			if (coluna == null || !TextoGrande(coluna, item))
			{
				m_itemAtivo = null;
				m_toolTip.RemoveAll();
				return;
			}

            // AutomaticDelay derives the initial, reshow and auto-pop delays from 1000 ms.
            m_toolTip.AutomaticDelay = 1000;
			if (m_itemAtivo != item)
			{
                m_toolTip.SetToolTip(m_lista, TamanhoMaximoTexto(item.SubItems[coluna.Index].Text));
				m_itemAtivo = item;
			}
		}

		/// <summary>
		/// Each row's DialogoErro is removed from the collection before the rows are cleared, so
		/// both end up empty together.
		/// </summary>
		private void menuLimparLista_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in m_lista.Items)
			{
				DialogosErro.Remove((DialogoErro)item.Tag);
			}
			m_lista.Items.Clear();
		}

		/// <summary>
		/// Copiar is visible only when the list has at least one row.
		/// </summary>
		private void menuContexto_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (m_lista.Items.Count > 0)
			{
				menuCopiar.Visible = true;
			}
			else
			{
				menuCopiar.Visible = false;
			}
		}

		/// <summary>
		/// Copies the cell of the first selected row in the column under the cursor's current
		/// position; nothing is copied when that position lies past the last column.
		/// </summary>
		private void menuCopiar_Click(object sender, System.EventArgs e)
		{
			if (m_lista.SelectedItems.Count > 0)
			{
				Point mousePos = Control.MousePosition;
				mousePos = new Point(mousePos.X,Control.MousePosition.Y);
				mousePos = m_lista.PointToClient(mousePos);
				ListViewItem item = m_lista.SelectedItems[0];
			
				if (item == null)
				{
					m_itemAtivo = null;
					m_toolTip.RemoveAll();
					return;
				}
				ColumnHeader coluna = PegarColunaMouse(mousePos.X);
				if (coluna != null)
				{
					Clipboard.SetDataObject(item.SubItems[coluna.Index].Text);
				}

				if (m_itemAtivo != item)
				{
					m_itemAtivo = item;
				}
			}
		}
		
		/// <summary>
		/// Header 0 keeps its empty text since its column holds the row number.
		/// </summary>
		private void Traduzir()
		{
			coluna1.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_texto_Acao}");
			coluna2.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_texto_Etapa}");
			coluna3.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_texto_InformacoesAdicionais}");
			coluna4.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_texto_Excessao}");
			coluna5.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_texto_OutrasExcessoes}");
			coluna6.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_texto_AssembliesCarregados}");
			coluna7.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_texto_StackTrace}");

			menuCopiar.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_menu_Copiar}");
			menuExcluir.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_menu_Excluir}");
			menuLimparLista.Text = SymeZa.Globalizacao.Translator.Translate("${janela_ListaErros_comum:jnl_menu_LimparLista}");
		}

        #endregion
    }
}
