namespace SymeZa.Explorador.Lister.Wizard {
	partial class FormatOptionsTemplateWizard {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lbl_formatOptionsIntroduction = new System.Windows.Forms.Label();
			this.rdb_formatCsv = new System.Windows.Forms.RadioButton();
			this.rdb_formatXml = new System.Windows.Forms.RadioButton();
			this.rdb_formatPdf = new System.Windows.Forms.RadioButton();
			this.rdb_formatHtml = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// lbl_formatOptionsIntroduction
			// 
			this.lbl_formatOptionsIntroduction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_formatOptionsIntroduction.AutoEllipsis = true;
			this.lbl_formatOptionsIntroduction.Location = new System.Drawing.Point(-3, 0);
			this.lbl_formatOptionsIntroduction.Name = "lbl_formatOptionsIntroduction";
			this.lbl_formatOptionsIntroduction.Size = new System.Drawing.Size(523, 31);
			this.lbl_formatOptionsIntroduction.TabIndex = 1;
			this.lbl_formatOptionsIntroduction.Text = "wnd_text_formatOptionsIntroduction";
			// 
			// rdb_formatCsv
			// 
			this.rdb_formatCsv.AutoSize = true;
			this.rdb_formatCsv.Location = new System.Drawing.Point(20, 34);
			this.rdb_formatCsv.Name = "rdb_formatCsv";
			this.rdb_formatCsv.Size = new System.Drawing.Size(161, 17);
			this.rdb_formatCsv.TabIndex = 2;
			this.rdb_formatCsv.TabStop = true;
			this.rdb_formatCsv.Text = "wnd_text_formatOption_CSV";
			this.rdb_formatCsv.UseVisualStyleBackColor = true;
			// 
			// rdb_formatXml
			// 
			this.rdb_formatXml.AutoSize = true;
			this.rdb_formatXml.Enabled = false;
			this.rdb_formatXml.Location = new System.Drawing.Point(20, 57);
			this.rdb_formatXml.Name = "rdb_formatXml";
			this.rdb_formatXml.Size = new System.Drawing.Size(162, 17);
			this.rdb_formatXml.TabIndex = 3;
			this.rdb_formatXml.TabStop = true;
			this.rdb_formatXml.Text = "wnd_text_formatOption_XML";
			this.rdb_formatXml.UseVisualStyleBackColor = true;
			// 
			// rdb_formatPdf
			// 
			this.rdb_formatPdf.AutoSize = true;
			this.rdb_formatPdf.Enabled = false;
			this.rdb_formatPdf.Location = new System.Drawing.Point(19, 80);
			this.rdb_formatPdf.Name = "rdb_formatPdf";
			this.rdb_formatPdf.Size = new System.Drawing.Size(161, 17);
			this.rdb_formatPdf.TabIndex = 4;
			this.rdb_formatPdf.TabStop = true;
			this.rdb_formatPdf.Text = "wnd_text_formatOption_PDF";
			this.rdb_formatPdf.UseVisualStyleBackColor = true;
			// 
			// rdb_formatHtml
			// 
			this.rdb_formatHtml.AutoSize = true;
			this.rdb_formatHtml.Enabled = false;
			this.rdb_formatHtml.Location = new System.Drawing.Point(19, 103);
			this.rdb_formatHtml.Name = "rdb_formatHtml";
			this.rdb_formatHtml.Size = new System.Drawing.Size(170, 17);
			this.rdb_formatHtml.TabIndex = 5;
			this.rdb_formatHtml.TabStop = true;
			this.rdb_formatHtml.Text = "wnd_text_formatOption_HTML";
			this.rdb_formatHtml.UseVisualStyleBackColor = true;
			// 
			// FormatOptionsTemplateWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rdb_formatHtml);
			this.Controls.Add(this.rdb_formatPdf);
			this.Controls.Add(this.rdb_formatXml);
			this.Controls.Add(this.rdb_formatCsv);
			this.Controls.Add(this.lbl_formatOptionsIntroduction);
			this.Name = "FormatOptionsTemplateWizard";
			this.Size = new System.Drawing.Size(520, 247);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lbl_formatOptionsIntroduction;
		private System.Windows.Forms.RadioButton rdb_formatCsv;
		private System.Windows.Forms.RadioButton rdb_formatXml;
		private System.Windows.Forms.RadioButton rdb_formatPdf;
		private System.Windows.Forms.RadioButton rdb_formatHtml;
	}
}
