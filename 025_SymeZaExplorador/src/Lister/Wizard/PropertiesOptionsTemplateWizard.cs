/*
 * Binds the wizard product's PropertiesOptions to a PropertiesSelector: the step loads the stored
 * properties into it and, on perform or undo, stores its selection back. Next stays enabled only
 * while at least one property is selected, and the assemblies check box, shown only when the
 * registry check passes, writes DisableAssemblies directly.
 */
using System;
using System.Windows.Forms;
using SymeZa.Explorador.Lister.Base;

namespace SymeZa.Explorador.Lister.Wizard {
	public partial class PropertiesOptionsTemplateWizard : TemplateWizard {
		private const string TRANSLATE_TITLE = "wnd_title_propertiesOptionsTemplate";

		public override string Title {
			get { return Translate(TRANSLATE_TITLE); }
		}

		public PropertiesOptionsTemplateWizard() {
			InitializeComponent();

			if (!DesignMode) {
				Translate();
			}

            InicializeControls();
		}

		protected override void Execute_InitializeStep() {
			pst_propertiesSelector.LoadProperties(WizardContainer.Product.PropertiesOptions);
		}
		
		protected override void Execute_PerformStep() {
			WizardContainer.Product.PropertiesOptions = pst_propertiesSelector.GetSelectedProperties();
		}
		
		/// <summary>
		/// Undo saves the current selection just as perform does.
		/// </summary>
		protected override void Execute_UndoStep() {
			Execute_PerformStep();
		}

		private void pst_propertiesSelector_SelectionChanged(Object sender, EventArgs e) {
			// For example, clearing the last selected property makes SelectionCount 0 and disables
			// Next.
			WizardContainer.EnableGoToNextStep = pst_propertiesSelector.SelectionCount > 0;
		}

        private void InicializeControls() {
            // Shown only when Registro.TemChaveSymeZa() returns true.
            chb_disableAssemblies.Visible = SymeZa.Registro.Registro.TemChaveSymeZa();
        }

        private void chb_disableAssemblies_CheckedChanged(object sender, EventArgs e) {
            WizardContainer.Product.DisableAssemblies = chb_disableAssemblies.Checked;
        }
        
        private void Translate() {
			Translate(lbl_propertiesOptionsIntroduction);
			Translate(lbl_availableProperties);
            Translate(chb_disableAssemblies);
		}
	}
}
