using System;
using System.Windows.Forms;
using SymeZa.Globalizacao;

namespace SymeZa.Explorador.Lister.Wizard
{
	/// <summary>
	/// A dialog that lists values to choose from, several at a time; OK hands back the selected
	/// ones. Its toolbar adds a value (CreateNewItem, then its text is edited in place and handed to
	/// ExecuteAfterEdit) and removes the selected ones (ExecuteRemove).
	/// </summary>
	public abstract class AbstractSelectorForm : Form
	{
		private const string TRANSLATE_FORMAT = "${{window_templateWizard_common:{0}}}";

		protected Panel pnl_main;
		protected Label lbl_information;
		protected ToolStrip tsp_addRemove;
		protected ToolStripButton tsb_add;
		protected ToolStripButton tsb_remove;
		protected ListView lst_attributes;
		protected ColumnHeader cln_base;
		protected Button btn_ok;
		protected Button btn_cancel;

		protected AbstractSelectorForm()
		{
			InitializeComponent();
			Translate();
		}

		protected abstract void Translate();

		protected string Translate(string key)
		{
			return Translator.Translate(string.Format(TRANSLATE_FORMAT, key));
		}

		protected virtual ListViewItem CreateNewItem()
		{
			return null;
		}

		protected virtual void ExecuteAfterEdit(ListViewItem item, string newText)
		{
		}

		protected virtual void ExecuteRemove(ListViewItem item)
		{
		}

		private void tsb_add_Click(object sender, EventArgs e)
		{
			ListViewItem item = CreateNewItem();
			if (item == null)
			{
				return;
			}
			lst_attributes.Items.Add(item);
			lst_attributes.SelectedItems.Clear();
			item.Selected = true;
			item.BeginEdit();
		}

		private void tsb_remove_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in new System.Collections.ArrayList(lst_attributes.SelectedItems))
			{
				ExecuteRemove(item);
				lst_attributes.Items.Remove(item);
			}
		}

		/// <summary>
		/// An edit left unchanged (a null label) is ignored.
		/// </summary>
		private void lst_attributes_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			if (e.Label == null)
			{
				return;
			}
			ExecuteAfterEdit(lst_attributes.Items[e.Item], e.Label);
		}

		private void InitializeComponent()
		{
			pnl_main = new Panel();
			lbl_information = new Label();
			tsp_addRemove = new ToolStrip();
			tsb_add = new ToolStripButton();
			tsb_remove = new ToolStripButton();
			lst_attributes = new ListView();
			cln_base = new ColumnHeader();
			btn_ok = new Button();
			btn_cancel = new Button();
			pnl_main.SuspendLayout();
			SuspendLayout();
			lbl_information.Dock = DockStyle.Top;
			lbl_information.Height = 30;
			lbl_information.Name = "lbl_information";
			tsb_add.Text = "+";
			tsb_add.Name = "tsb_add";
			tsb_add.Click += tsb_add_Click;
			tsb_remove.Text = "-";
			tsb_remove.Name = "tsb_remove";
			tsb_remove.Click += tsb_remove_Click;
			tsp_addRemove.Items.AddRange(new ToolStripItem[] { tsb_add, tsb_remove });
			tsp_addRemove.GripStyle = ToolStripGripStyle.Hidden;
			tsp_addRemove.Name = "tsp_addRemove";
			lst_attributes.Columns.Add(cln_base);
			lst_attributes.Dock = DockStyle.Fill;
			lst_attributes.FullRowSelect = true;
			lst_attributes.HeaderStyle = ColumnHeaderStyle.None;
			lst_attributes.HideSelection = false;
			lst_attributes.LabelEdit = true;
			lst_attributes.View = View.Details;
			lst_attributes.Name = "lst_attributes";
			lst_attributes.AfterLabelEdit += lst_attributes_AfterLabelEdit;
			pnl_main.Controls.Add(lst_attributes);
			pnl_main.Controls.Add(tsp_addRemove);
			pnl_main.Controls.Add(lbl_information);
			pnl_main.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnl_main.SetBounds(8, 8, 268, 240);
			pnl_main.Name = "pnl_main";
			btn_ok.DialogResult = DialogResult.OK;
			btn_ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btn_ok.SetBounds(116, 254, 77, 24);
			btn_ok.Name = "btn_ok";
			btn_cancel.DialogResult = DialogResult.Cancel;
			btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btn_cancel.SetBounds(199, 254, 77, 24);
			btn_cancel.Name = "btn_cancel";
			AcceptButton = btn_ok;
			CancelButton = btn_cancel;
			ClientSize = new System.Drawing.Size(284, 286);
			Controls.Add(pnl_main);
			Controls.Add(btn_ok);
			Controls.Add(btn_cancel);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			pnl_main.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
