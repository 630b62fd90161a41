/*
 * Shows a read-only dialog that lists FromTo entries, one grid row each, with a from description,
 * a to description and a reason. The list constructor builds the designer layout first, then fills
 * the grid, then swaps the designer's default Portuguese texts for translated ones. Each
 * description falls back in steps: first the entry's own description, then a lookup through
 * ExploradorCtrl.PegaDescricao by id, then the raw id. The OK button carries DialogResult.OK, so a
 * ShowDialog call returns when it is pressed.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SymeZa.Explorador.FromTo.FrontEnd
{
	public class FormUsedFromTo : Form
	{
		private DataGridView m_dataGrid;
		private Label m_labelWarning;
		private DataGridViewTextBoxColumn m_from;
		private DataGridViewTextBoxColumn m_to;
		private DataGridViewTextBoxColumn m_reason;
		private Button m_btOk;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// With this constructor neither Initialize nor Translate runs, so the grid stays empty and
		/// the designer texts remain.
		/// </summary>
		public FormUsedFromTo()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The chained this() must run first, because Initialize and Translate use controls that
		/// InitializeComponent creates.
		/// </summary>
		public FormUsedFromTo(List<FromTo> fromToCollection)
			: this()
		{
			Initialize(fromToCollection);
			Translate();
		}

		#region [ Métodos ]
		private void Translate()
		{
			Text = SymeZa.Globalizacao.Translator.Translate("${window_FromTo_3D:wnd_title_fromTo}");
			m_btOk.Text = SymeZa.Globalizacao.Translator.Translate("${window_FromTo_3D:wnd_text_ok}");
			m_labelWarning.Text = SymeZa.Globalizacao.Translator.Translate("${window_FromTo_3D:wnd_text_warning}");
			m_from.HeaderText = SymeZa.Globalizacao.Translator.Translate("${window_FromTo_3D:wnd_text_from}");
			m_to.HeaderText = SymeZa.Globalizacao.Translator.Translate("${window_FromTo_3D:wnd_text_to}");
			m_reason.HeaderText = SymeZa.Globalizacao.Translator.Translate("${window_FromTo_3D:wnd_text_reason}");
		}
		#endregion [ Fim Métodos ]

		#region [ Ínicialização ]
		private void Initialize(List<FromTo> fromToCollection)
		{
			// Clearing first makes the grid show only the given list. An empty list leaves an
			// empty grid.
			m_dataGrid.Rows.Clear();

			string toDescription, fromDescription;
			foreach (FromTo fromTo in fromToCollection)
			{
				toDescription = fromTo.ToDescription;
				// Example: ToDescription is "" and the lookup also returns an empty value, so the
				// ToId string is shown instead.
				if (string.IsNullOrEmpty(toDescription))
					toDescription = ExploradorCtrl.GetExploradorCtrl().PegaDescricao(fromTo.ToId);
				if (string.IsNullOrEmpty(toDescription))
					toDescription = fromTo.ToId;
				fromDescription = fromTo.FromDescription;
				if (string.IsNullOrEmpty(fromDescription))
					fromDescription = ExploradorCtrl.GetExploradorCtrl().PegaDescricao(fromTo.FromId);
				if (string.IsNullOrEmpty(fromDescription))
					fromDescription = fromTo.FromId;
				// The array order must match the column order m_from, m_to, m_reason set in
				// InitializeComponent.
				m_dataGrid.Rows.Add(new object[] 
				{ 
					fromDescription,
					toDescription,
					fromTo.Reason 
				});
			}
		}
		#endregion [ Fim Ínicialização ]

		#region [ Dispose ]
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion [ Fim Dispose ]

		#region [ Componentes ]
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.m_dataGrid = new System.Windows.Forms.DataGridView();
			this.m_from = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_to = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_reason = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_labelWarning = new System.Windows.Forms.Label();
			this.m_btOk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// m_dataGrid
			// 
			this.m_dataGrid.AllowUserToAddRows = false;
			this.m_dataGrid.AllowUserToDeleteRows = false;
			this.m_dataGrid.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
			this.m_dataGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.m_dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.m_dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_from,
            this.m_to,
            this.m_reason});
			this.m_dataGrid.Location = new System.Drawing.Point(15, 49);
			this.m_dataGrid.Name = "m_dataGrid";
			this.m_dataGrid.ReadOnly = true;
			this.m_dataGrid.RowHeadersVisible = false;
			this.m_dataGrid.Size = new System.Drawing.Size(481, 140);
			this.m_dataGrid.TabIndex = 0;
			// 
			// m_from
			// 
			this.m_from.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.m_from.HeaderText = "De";
			this.m_from.Name = "m_from";
			this.m_from.ReadOnly = true;
			this.m_from.Width = 46;
			// 
			// m_to
			// 
			this.m_to.HeaderText = "Para";
			this.m_to.Name = "m_to";
			this.m_to.ReadOnly = true;
			// 
			// m_reason
			// 
			this.m_reason.HeaderText = "Motivo";
			this.m_reason.Name = "m_reason";
			this.m_reason.ReadOnly = true;
			// 
			// m_labelWarning
			// 
			this.m_labelWarning.Location = new System.Drawing.Point(15, 9);
			this.m_labelWarning.Name = "m_labelWarning";
			this.m_labelWarning.Size = new System.Drawing.Size(481, 31);
			this.m_labelWarning.TabIndex = 1;
			this.m_labelWarning.Text = "Durante a abertura do projeto alguns módulos foram subsituídos. Estes módulos são" +
    " listados abaixo juntamente com o motivo da substituição:";
			// 
			// m_btOk
			// 
			this.m_btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btOk.Location = new System.Drawing.Point(421, 195);
			this.m_btOk.Name = "m_btOk";
			this.m_btOk.Size = new System.Drawing.Size(75, 23);
			this.m_btOk.TabIndex = 2;
			this.m_btOk.Text = "OK";
			this.m_btOk.UseVisualStyleBackColor = true;
			// 
			// FormUsedFromTo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(508, 226);
			this.Controls.Add(this.m_btOk);
			this.Controls.Add(this.m_labelWarning);
			this.Controls.Add(this.m_dataGrid);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUsedFromTo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Atenção!";
			((System.ComponentModel.ISupportInitialize)(this.m_dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion [ Fim Componentes ]
	}
}
