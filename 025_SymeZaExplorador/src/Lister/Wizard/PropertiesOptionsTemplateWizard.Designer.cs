namespace SymeZa.Explorador.Lister.Wizard {
	partial class PropertiesOptionsTemplateWizard {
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
            this.lbl_propertiesOptionsIntroduction = new System.Windows.Forms.Label();
            this.lbl_availableProperties = new System.Windows.Forms.Label();
            this.pst_propertiesSelector = new SymeZa.Explorador.Lister.Wizard.PropertiesSelector();
            this.tlp_main = new System.Windows.Forms.TableLayoutPanel();
            this.chb_disableAssemblies = new System.Windows.Forms.CheckBox();
            this.tlp_main.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_propertiesOptionsIntroduction
            // 
            this.lbl_propertiesOptionsIntroduction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_propertiesOptionsIntroduction.AutoEllipsis = true;
            this.lbl_propertiesOptionsIntroduction.Location = new System.Drawing.Point(-3, 0);
            this.lbl_propertiesOptionsIntroduction.Name = "lbl_propertiesOptionsIntroduction";
            this.lbl_propertiesOptionsIntroduction.Size = new System.Drawing.Size(523, 31);
            this.lbl_propertiesOptionsIntroduction.TabIndex = 0;
            this.lbl_propertiesOptionsIntroduction.Text = "wnd_text_propertiesOptionsIntroduction";
            // 
            // lbl_availableProperties
            // 
            this.lbl_availableProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_availableProperties.AutoEllipsis = true;
            this.lbl_availableProperties.Location = new System.Drawing.Point(20, 31);
            this.lbl_availableProperties.Name = "lbl_availableProperties";
            this.lbl_availableProperties.Size = new System.Drawing.Size(500, 13);
            this.lbl_availableProperties.TabIndex = 1;
            this.lbl_availableProperties.Text = "wnd_text_availableProperties";
            // 
            // pst_propertiesSelector
            // 
            this.pst_propertiesSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pst_propertiesSelector.Location = new System.Drawing.Point(3, 3);
            this.pst_propertiesSelector.MinimumSize = new System.Drawing.Size(230, 88);
            this.pst_propertiesSelector.Name = "pst_propertiesSelector";
            this.pst_propertiesSelector.Size = new System.Drawing.Size(401, 171);
            this.pst_propertiesSelector.TabIndex = 2;
            this.pst_propertiesSelector.SelectionChanged += new System.EventHandler(this.pst_propertiesSelector_SelectionChanged);
            // 
            // tlp_main
            // 
            this.tlp_main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlp_main.ColumnCount = 1;
            this.tlp_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_main.Controls.Add(this.chb_disableAssemblies, 0, 1);
            this.tlp_main.Controls.Add(this.pst_propertiesSelector, 0, 0);
            this.tlp_main.Location = new System.Drawing.Point(23, 47);
            this.tlp_main.Name = "tlp_main";
            this.tlp_main.RowCount = 2;
            this.tlp_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_main.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp_main.Size = new System.Drawing.Size(472, 200);
            this.tlp_main.TabIndex = 3;
            // 
            // chb_disableAssemblies
            // 
            this.chb_disableAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.chb_disableAssemblies.Location = new System.Drawing.Point(3, 180);
            this.chb_disableAssemblies.Name = "chb_disableAssemblies";
            this.chb_disableAssemblies.Size = new System.Drawing.Size(466, 17);
            this.chb_disableAssemblies.TabIndex = 0;
            this.chb_disableAssemblies.Text = "wnd_text_disableAssemblies";
            this.chb_disableAssemblies.UseVisualStyleBackColor = true;
            this.chb_disableAssemblies.CheckedChanged += new System.EventHandler(this.chb_disableAssemblies_CheckedChanged);
            // 
            // PropertiesOptionsTemplateWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlp_main);
            this.Controls.Add(this.lbl_availableProperties);
            this.Controls.Add(this.lbl_propertiesOptionsIntroduction);
            this.Name = "PropertiesOptionsTemplateWizard";
            this.Size = new System.Drawing.Size(520, 247);
            this.tlp_main.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

        private System.Windows.Forms.Label lbl_propertiesOptionsIntroduction;
        private System.Windows.Forms.Label lbl_availableProperties;
        private PropertiesSelector pst_propertiesSelector;
        private System.Windows.Forms.TableLayoutPanel tlp_main;
        private System.Windows.Forms.CheckBox chb_disableAssemblies;
	}
}
