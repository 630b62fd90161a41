using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SymeZa.Explorador.Lister.Base;
using SymeZa.Globalizacao;

namespace SymeZa.Explorador.Lister.Wizard
{
	/// <summary>
	/// Dialog that names one piece of extra information to list: the price provider, its price
	/// source and the information, each by its ID. OK is allowed only with all three given.
	/// </summary>
	public class ExtraInformationSelector : Form
	{
		private const string TRANSLATE_FORMAT = "${{window_templateWizard_common:{0}}}";

		private TextBox txt_priceProvider;
		private TextBox txt_priceSource;
		private TextBox txt_extraInformation;
		private Button btn_ok;
		private Button btn_cancel;

		public ExtraInformationSelector()
		{
			InitializeComponent();
			Text = Translate("wnd_title_extraInformationSelector");
			btn_ok.Text = Translate("wnd_text_ok");
			btn_cancel.Text = Translate("wnd_text_cancel");
		}

		/// <summary>
		/// The information given, as the one option to add; none before OK.
		/// </summary>
		public List<ListerExtraInformationPropertiesOptions> GetSelectedExtraInformation()
		{
			List<ListerExtraInformationPropertiesOptions> options = new List<ListerExtraInformationPropertiesOptions>();
			if (DialogResult == DialogResult.OK)
			{
				options.Add(new ListerExtraInformationPropertiesOptions
				{
					PriceProvider = new PriceProvider { ID = txt_priceProvider.Text.Trim() },
					PriceSource = new PriceSource { ID = txt_priceSource.Text.Trim() },
					ExtraInformation = new ExtraInformation { ID = txt_extraInformation.Text.Trim() }
				});
			}
			return options;
		}

		private string Translate(string key)
		{
			return Translator.Translate(string.Format(TRANSLATE_FORMAT, key));
		}

		private void txt_TextChanged(object sender, EventArgs e)
		{
			btn_ok.Enabled = txt_priceProvider.Text.Trim().Length > 0 && txt_priceSource.Text.Trim().Length > 0
				&& txt_extraInformation.Text.Trim().Length > 0;
		}

		private TextBox AddField(string key, int top)
		{
			Label label = new Label { Text = Translate(key), AutoEllipsis = true };
			label.SetBounds(8, top + 3, 120, 20);
			TextBox text = new TextBox { Name = key };
			text.SetBounds(130, top, 146, 20);
			text.TextChanged += txt_TextChanged;
			Controls.Add(label);
			Controls.Add(text);
			return text;
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			txt_priceProvider = AddField("wnd_text_priceProvider", 10);
			txt_priceSource = AddField("wnd_text_priceSource", 38);
			txt_extraInformation = AddField("wnd_text_extraInformation", 66);
			btn_ok = new Button { Name = "btn_ok", DialogResult = DialogResult.OK, Enabled = false };
			btn_ok.SetBounds(116, 100, 77, 24);
			btn_cancel = new Button { Name = "btn_cancel", DialogResult = DialogResult.Cancel };
			btn_cancel.SetBounds(199, 100, 77, 24);
			Controls.Add(btn_ok);
			Controls.Add(btn_cancel);
			AcceptButton = btn_ok;
			CancelButton = btn_cancel;
			ClientSize = new System.Drawing.Size(284, 134);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
