/*
 * Hosts a TabControlLinha that fills the window above a bottom panel holding a close button, and
 * applies every tab page through Aplicar when the window closes. The constructor builds the
 * designer controls, then translates their texts, then adds the tab control at runtime. The
 * button, the AcceptButton key and the window's close box all raise Closing, so Aplicar runs on
 * each of those closes. Aplicar is public, so callers can also apply without closing.
 */
using System;
using System.Windows.Forms;
using SymeZa.Explorador.FrontEnd.AtributosLinha;
using SymeZa.Globalizacao;

namespace SymeZa.Explorador.FrontEnd.AtributosLinha
{
	public class FormVersoes : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;
		private TabControlLinha m_tabControlLinhas;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button m_bFechar;
		
		private System.Windows.Forms.Button m_botaoFechar;

		/// <summary>
		/// Assigning a new control here does not add it to Controls, but Aplicar then walks the
		/// pages of the assigned control.
		/// </summary>
		public TabControlLinha TabControlLinhas
		{
			get { return m_tabControlLinhas; }
			set { m_tabControlLinhas = value; }
		}

		public System.Windows.Forms.Button BotaoFechar
		{
			get { return m_botaoFechar; }
			set { m_botaoFechar = value; }
		}

		public FormVersoes()
		{
			InitializeComponent();
			Translate();
			InicializarComponentes();
		}

		#region [ Métodos ]

		private void Translate()
		{
			m_bFechar.Text = Translator.Translate("${window_LibraryReindex:btnFechar}");
			this.Text = Translator.Translate("${window_LibraryReindex:FormText}");
		}

		#endregion [ Fim Métodos ]

		#region [ Override ]

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion [ Fim Override ]

		#region [ Componentes ]

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_bFechar = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_bFechar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 120);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(314, 28);
            this.panel1.TabIndex = 0;
            // 
            // m_bFechar
            // 
            this.m_bFechar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bFechar.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_bFechar.Location = new System.Drawing.Point(232, 4);
            this.m_bFechar.Name = "m_bFechar";
            this.m_bFechar.Size = new System.Drawing.Size(80, 24);
            this.m_bFechar.TabIndex = 3;
            this.m_bFechar.Text = "Fechar";
            this.m_bFechar.Click += new System.EventHandler(this.m_bFechar_Click);
            // 
            // FormVersoes
            // 
            this.AcceptButton = this.m_bFechar;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(314, 148);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormVersoes";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reindexar Biblioteca";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormVersoes_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion [ Fim Componentes ]

		#region [ Eventos ]

		private void m_bFechar_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void FormVersoes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Applies before the window closes; e.Cancel is never set, so the close always goes
			// ahead.
			Aplicar();
		}

		#endregion [ Fim Eventos]

		#region [ Inicialização]

		private void InicializarComponentes()
		{
            // Leaves a 5-pixel margin around the docked children.
            this.DockPadding.All = 5;
			TabControlLinhas	=	new SymeZa.Explorador.FrontEnd.AtributosLinha.TabControlLinha();
			TabControlLinhas.Dock = DockStyle.Fill;
			this.Controls.Add(TabControlLinhas);
			// Docking lays out back-most controls first, so bringing the Fill control to the front
			// lets panel1 keep its bottom strip and the tabs take the rest.
			TabControlLinhas.BringToFront();
			TabControlLinhas.TabIndex = 2;
		}

		public void Aplicar()
		{
			// foreach casts each page to TabPageLinha, so a page of any other type throws
			// InvalidCastException.
			foreach (TabPageLinha tabPagePlinha in this.TabControlLinhas.TabPages)
			{
				tabPagePlinha.Aplicar();
			}
		}

		#endregion
	}
}
