/*
 * Hosts an EditorXMLMDI filling the window, with a two-panel status bar that shows the current
 * node and the compile messages raised by the editor. Open, save, compile and close-tab calls are
 * passed straight to the editor. EditarNodo hands the editor's current node and file to the first
 * service in Servicos that accepts them. On closing with unsaved files the user chooses to save,
 * discard or cancel. After the window closes, the runtime entry "JanelaEditarEntidade" is set to
 * null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SymeZa.Globalizacao;
using SymeZa.VSA;
using SymeZa.XML;
using SymeZa.EditorXML;
using SymeZa.Explorador.Servicos;

namespace SymeZa.Explorador.FrontEnd 
{
	public class FormEditarEntidade : System.Windows.Forms.Form 
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.StatusBarPanel spnNodo;
		private System.Windows.Forms.StatusBarPanel spnErro;
		private System.Windows.Forms.StatusBar status;

		#region [ Propriedades ]

		private EditorXMLMDI m_editorXmlMDI;
		/// <summary>
		/// Created lazily on first read, and its two status events are wired only then. A value
		/// assigned through the setter gets no handlers and is not added to Controls.
		/// </summary>
		private EditorXMLMDI EditorXmlMDI
		{
			get
			{
				if( m_editorXmlMDI == null )
				{
					m_editorXmlMDI = new EditorXMLMDI();
					m_editorXmlMDI.Dock = System.Windows.Forms.DockStyle.Fill;
					m_editorXmlMDI.AoNodoStatus += new AoNodoStatusHandler( m_editorXmlMDI_AoNodoStatus );
					m_editorXmlMDI.AoCompilarStatus += new AoCompilarStatusHandler( m_editorXmlMDI_AoCompilarStatus );
				}
				return m_editorXmlMDI;
			}
			set
			{
				m_editorXmlMDI = value;
			}
		}

		private ServicoEditorNodoColecao m_servicos;
		public ServicoEditorNodoColecao Servicos
		{
			get
			{
				if (m_servicos == null)
					m_servicos = new ServicoEditorNodoColecao();
				return m_servicos;
			}
			set { m_servicos = value; }
		}

		#endregion [ Fim Propriedades ]

		#region [ Construtor ]

		public FormEditarEntidade() 
		{
			// The editor is added before the status bar. The bar, docked to the bottom by default,
			// then sits further back, so it is docked first and the filling editor takes the space
			// above it.
			InicializarComponentes();
			InitializeComponent();
			// Copies the icon of whatever form is active at construction time; with none active,
			// the default icon stays.
			if( ActiveForm != null ) 
			{
				this.Icon = ActiveForm.Icon;
				
			}
		}
		#endregion [ Fim Construtor ]

		#region Disposable

		private void InitializeComponent() 
		{
			this.status = new System.Windows.Forms.StatusBar();
			this.spnNodo = new System.Windows.Forms.StatusBarPanel();
			this.spnErro = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.spnNodo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spnErro)).BeginInit();
			this.SuspendLayout();
			// 
			// status
			// 
			this.status.Location = new System.Drawing.Point(0, 464);
			this.status.Name = "status";
			this.status.Panels.AddRange(new StatusBarPanel[] {
            this.spnNodo,
            this.spnErro});
			this.status.ShowPanels = true;
			this.status.Size = new System.Drawing.Size(888, 22);
			this.status.SizingGrip = false;
			this.status.TabIndex = 0;
			// 
			// spnNodo
			// 
			this.spnNodo.MinWidth = 100;
			this.spnNodo.Width = 300;
			// 
			// spnErro
			// 
			this.spnErro.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.spnErro.MinWidth = 100;
			this.spnErro.Width = 588;
			// 
			// FormEditarEntidade
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(888, 486);
			this.Controls.Add(this.status);
			this.Name = "FormEditarEntidade";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Editor de Entidades";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormEditarEntidade_Closing);
			this.Closed += new System.EventHandler(this.FormEditarEntidade_Closed);
			((System.ComponentModel.ISupportInitialize)(this.spnNodo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spnErro)).EndInit();
			this.ResumeLayout(false);

		}

		protected override void Dispose( bool disposing ) 
		{
			if( disposing ) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion[Disposable]

		private void InicializarComponentes()
		{
			this.Controls.Add( this.EditorXmlMDI );

		}

		public void Abrir( String arquivo )
		{
			EditorXmlMDI.Abrir( arquivo );
		}

		public void Salvar()
		{
			EditorXmlMDI.Salvar();
		}

		public void SalvarTodos()
		{
			EditorXmlMDI.SalvarTodos();
		}

		public void Compilar()
		{
			EditorXmlMDI.Compilar();
		}

		public void CompilarTodos()
		{
			EditorXmlMDI.CompilarTodos();
		}

		private void FormEditarEntidade_Closed( object sender, System.EventArgs e )
		{
			// Clears the runtime object registered under this name once the window is gone.
			VSARuntime.GetRuntime().SetarObjetoComInstancia( "JanelaEditarEntidade", null)	;
		}

		private void m_editorXmlMDI_AoNodoStatus( String nodoAtual )
		{
			this.spnNodo.Text = nodoAtual;
		}

		private void m_editorXmlMDI_AoCompilarStatus( String msg )
		{
			this.spnErro.Text = msg;
		}
  
		private void FormEditarEntidade_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( !EditorXmlMDI.ArquivosSalvos )
			{
				// Yes (the default button) saves everything and lets the close continue; No closes
				// without saving; Cancel keeps the window open.
				DialogResult dresult = MessageBox.Show(
				Translator.Translate( "${mensagens_EditorXML_sugestao:msg_texto_SalvarDocumentosAntesFechar}" ),
				Translator.Translate( "${mensagens_EditorXML_sugestao:msg_texto_SalvarAntesFechar}" ),
				MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1);

				if (dresult == DialogResult.Yes)
				{
					this.SalvarTodos();
				}

				else if( dresult == DialogResult.Cancel )
				{
					e.Cancel = true;

				}
			}
		}

        /// <summary>
        /// Fecha tab atual.
        /// </summary>
		public void FecharTabAtual()
        {
			// Uses the field directly; it is already set because the constructor reads
			// EditorXmlMDI.
			m_editorXmlMDI.FecharTabAtual();
        }

		/// <summary>
		/// Edita o nodo atual.
		/// </summary>
		public void EditarNodo()
		{
			Nodo nodo = EditorXmlMDI.EditarNodo();
			String arquivo = EditorXmlMDI.GetArquivo();

			// Nothing is edited when the editor has no current node or file.
			if (nodo == null || arquivo == null)
				return;

			// Only the first service whose TemEditar accepts the node edits it, so the order of
			// Servicos decides. If none accepts, nothing happens.
			foreach (ServicoEditorNodoAbstrato servico in Servicos)
			{
				if (servico.TemEditar(nodo, arquivo))
				{
					servico.Editar(nodo, arquivo);
					return;
				}
			}
		}
    }
}
