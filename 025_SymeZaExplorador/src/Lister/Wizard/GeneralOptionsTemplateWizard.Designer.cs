namespace SymeZa.Explorador.Lister.Wizard {
	partial class GeneralOptionsTemplateWizard {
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
			this.lbl_generalOptionsIntroduction = new System.Windows.Forms.Label();
			this.chb_budgetedItems = new System.Windows.Forms.CheckBox();
			this.chb_itemsWithPrice = new System.Windows.Forms.CheckBox();
			this.chb_itemsWithoutPrice = new System.Windows.Forms.CheckBox();
			this.chb_notBudgetedItems = new System.Windows.Forms.CheckBox();
			this.chb_openedRegistryVisible = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lbl_generalOptionsIntroduction
			// 
			this.lbl_generalOptionsIntroduction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_generalOptionsIntroduction.AutoEllipsis = true;
			this.lbl_generalOptionsIntroduction.Location = new System.Drawing.Point(-3, 0);
			this.lbl_generalOptionsIntroduction.Name = "lbl_generalOptionsIntroduction";
			this.lbl_generalOptionsIntroduction.Size = new System.Drawing.Size(523, 31);
			this.lbl_generalOptionsIntroduction.TabIndex = 0;
			this.lbl_generalOptionsIntroduction.Text = "wnd_text_generalOptionsIntroduction";
			// 
			// chb_budgetedItems
			// 
			this.chb_budgetedItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chb_budgetedItems.AutoEllipsis = true;
			this.chb_budgetedItems.Location = new System.Drawing.Point(20, 34);
			this.chb_budgetedItems.Name = "chb_budgetedItems";
			this.chb_budgetedItems.Size = new System.Drawing.Size(500, 17);
			this.chb_budgetedItems.TabIndex = 1;
			this.chb_budgetedItems.Text = "wnd_text_generalOption_budgetedItems";
			this.chb_budgetedItems.UseVisualStyleBackColor = true;
			this.chb_budgetedItems.CheckedChanged += new System.EventHandler(this.chb_budgetedItems_CheckedChanged);
			// 
			// chb_itemsWithPrice
			// 
			this.chb_itemsWithPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chb_itemsWithPrice.AutoEllipsis = true;
			this.chb_itemsWithPrice.Location = new System.Drawing.Point(40, 57);
			this.chb_itemsWithPrice.Name = "chb_itemsWithPrice";
			this.chb_itemsWithPrice.Size = new System.Drawing.Size(485, 17);
			this.chb_itemsWithPrice.TabIndex = 2;
			this.chb_itemsWithPrice.Text = "wnd_text_generalOption_itemsWithPrice";
			this.chb_itemsWithPrice.UseVisualStyleBackColor = true;
			// 
			// chb_itemsWithoutPrice
			// 
			this.chb_itemsWithoutPrice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chb_itemsWithoutPrice.AutoEllipsis = true;
			this.chb_itemsWithoutPrice.Location = new System.Drawing.Point(40, 80);
			this.chb_itemsWithoutPrice.Name = "chb_itemsWithoutPrice";
			this.chb_itemsWithoutPrice.Size = new System.Drawing.Size(485, 17);
			this.chb_itemsWithoutPrice.TabIndex = 3;
			this.chb_itemsWithoutPrice.Text = "wnd_text_generalOption_itemsWithoutPrice";
			this.chb_itemsWithoutPrice.UseVisualStyleBackColor = true;
			// 
			// chb_notBudgetedItems
			// 
			this.chb_notBudgetedItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chb_notBudgetedItems.AutoEllipsis = true;
			this.chb_notBudgetedItems.Location = new System.Drawing.Point(20, 103);
			this.chb_notBudgetedItems.Name = "chb_notBudgetedItems";
			this.chb_notBudgetedItems.Size = new System.Drawing.Size(500, 17);
			this.chb_notBudgetedItems.TabIndex = 4;
			this.chb_notBudgetedItems.Text = "wnd_text_generalOption_notBudgetedItems";
			this.chb_notBudgetedItems.UseVisualStyleBackColor = true;
			// 
			// chb_openedRegistryVisible
			// 
			this.chb_openedRegistryVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chb_openedRegistryVisible.AutoEllipsis = true;
			this.chb_openedRegistryVisible.Location = new System.Drawing.Point(20, 224);
			this.chb_openedRegistryVisible.Name = "chb_openedRegistryVisible";
			this.chb_openedRegistryVisible.Size = new System.Drawing.Size(500, 17);
			this.chb_openedRegistryVisible.TabIndex = 5;
			this.chb_openedRegistryVisible.Text = "wnd_text_openedRegistryVisible";
			this.chb_openedRegistryVisible.UseVisualStyleBackColor = true;
			this.chb_openedRegistryVisible.CheckedChanged += new System.EventHandler(this.chb_openedRegistryVisible_CheckedChanged);
			// 
			// GeneralOptionsTemplateWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chb_openedRegistryVisible);
			this.Controls.Add(this.chb_notBudgetedItems);
			this.Controls.Add(this.chb_itemsWithoutPrice);
			this.Controls.Add(this.chb_itemsWithPrice);
			this.Controls.Add(this.chb_budgetedItems);
			this.Controls.Add(this.lbl_generalOptionsIntroduction);
			this.Name = "GeneralOptionsTemplateWizard";
			this.Size = new System.Drawing.Size(520, 247);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label lbl_generalOptionsIntroduction;
		private System.Windows.Forms.CheckBox chb_budgetedItems;
		private System.Windows.Forms.CheckBox chb_itemsWithPrice;
		private System.Windows.Forms.CheckBox chb_itemsWithoutPrice;
		private System.Windows.Forms.CheckBox chb_notBudgetedItems;
		private System.Windows.Forms.CheckBox chb_openedRegistryVisible;
	}
}
