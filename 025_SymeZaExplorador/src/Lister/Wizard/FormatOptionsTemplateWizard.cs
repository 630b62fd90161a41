/*
 * Offers the list formats as radio buttons and keeps the wizard product's FormatOptions in step
 * with them: Execute_InitializeStep checks the button matching the stored value, and both
 * Execute_PerformStep and Execute_UndoStep write the checked button back.
 */
using System.Windows.Forms;
using SymeZa.Explorador.Lister.Base;

namespace SymeZa.Explorador.Lister.Wizard {
	public partial class FormatOptionsTemplateWizard : TemplateWizard {
		private const string TRANSLATE_TITLE = "wnd_title_formatOptionsTemplate";

		public override string Title {
			get { return Translate(TRANSLATE_TITLE); }
		}

		public FormatOptionsTemplateWizard() {
			InitializeComponent();

			if (!DesignMode) {
				Translate();
			}
		}

		protected override void Execute_InitializeStep() {
			SelectFormatOption(WizardContainer.Product.FormatOptions);
		}

		protected override void Execute_PerformStep() {
			WizardContainer.Product.FormatOptions = GetSelectedFormatOption();
		}

		/// <summary>
		/// Undo stores the current choice too, exactly as performing the step does.
		/// </summary>
		protected override void Execute_UndoStep() {
			Execute_PerformStep();
		}

		/// <summary>
		/// Tests CSV, XML and PDF in turn; if none of them is checked, the result is HTML.
		/// </summary>
		private ListerFormatOptions GetSelectedFormatOption() {
			if (rdb_formatCsv.Checked) {
				return ListerFormatOptions.CSV;
			}
			else if (rdb_formatXml.Checked) {
				return ListerFormatOptions.XML;
			}
			else if (rdb_formatPdf.Checked) {
				return ListerFormatOptions.PDF;
			}
			else {
				return ListerFormatOptions.HTML;
			}
		}

		/// <summary>
		/// A value outside the four cases leaves every button as it was.
		/// </summary>
		private void SelectFormatOption(ListerFormatOptions formatOption) {
			switch (formatOption) {
				case ListerFormatOptions.CSV:
					rdb_formatCsv.Checked = true;
					break;

				case ListerFormatOptions.XML:
					rdb_formatXml.Checked = true;
					break;

				case ListerFormatOptions.PDF:
					rdb_formatPdf.Checked = true;
					break;

				case ListerFormatOptions.HTML:
					rdb_formatHtml.Checked = true;
					break;
			}
		}

		private void Translate() {
			Translate(lbl_formatOptionsIntroduction);
			Translate(rdb_formatCsv);
			Translate(rdb_formatXml);
			Translate(rdb_formatPdf);
			Translate(rdb_formatHtml);
		}
	}
}
