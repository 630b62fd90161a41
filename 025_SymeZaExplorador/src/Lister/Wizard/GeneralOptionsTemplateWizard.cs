/*
 * Edits the wizard product's GeneralOptions flag set through four check boxes and sets
 * OpenedRegistryVisible from a fifth. InitializeControls tags each of the four boxes with its flag
 * and routes them to one CheckedChanged handler, which sets or clears that flag and then
 * recomputes whether Next is enabled. Execute_InitializeStep loads the boxes from the product
 * while IsOnCheckAction is raised, so that handler ignores those loads. A separate designer-wired
 * handler makes the two price boxes usable only while the budgeted box is checked.
 */
using System;
using System.Windows.Forms;
using SymeZa.Explorador.Lister.Base;

namespace SymeZa.Explorador.Lister.Wizard {
	public partial class GeneralOptionsTemplateWizard : TemplateWizard {
		private const string TRANSLATE_TITLE = "wnd_title_generalOptionsTemplate";

		private bool m_isOnCheckAction;

		public override string Title {
			get { return Translate(TRANSLATE_TITLE); }
		}

		private bool IsOnCheckAction {
			get { return m_isOnCheckAction; }
			set { m_isOnCheckAction = value; }
		}

		public GeneralOptionsTemplateWizard() {
			InitializeComponent();

			if (!DesignMode) {
				Translate();
			}

			InitializeControls();
		}

		protected override void Execute_InitializeStep() {
			// Raised so the Checked assignments below neither write back into GeneralOptions nor
			// touch the Next button.
			IsOnCheckAction = true;

			chb_budgetedItems.Checked = TemplateHasGeneralOption(ListerGeneralOptions.BudgetedItems);
			chb_itemsWithPrice.Checked = TemplateHasGeneralOption(ListerGeneralOptions.ItemsWithPrice);
			chb_itemsWithoutPrice.Checked = TemplateHasGeneralOption(ListerGeneralOptions.ItemsWithoutPrice);
			chb_notBudgetedItems.Checked = TemplateHasGeneralOption(ListerGeneralOptions.NotBudgetedItems);

			IsOnCheckAction = false;
		}

		private bool TemplateHasGeneralOption(ListerGeneralOptions option) {
			// True only when every bit of option is present in GeneralOptions; for a single flag,
			// just that bit.
			return (option & WizardContainer.Product.GeneralOptions) == option;
		}

		private void InitializeControls() {
			chb_budgetedItems.Tag = ListerGeneralOptions.BudgetedItems;
			chb_budgetedItems.CheckedChanged += CheckedChanged;

			chb_itemsWithPrice.Tag = ListerGeneralOptions.ItemsWithPrice;
			chb_itemsWithPrice.CheckedChanged += CheckedChanged;

			chb_itemsWithoutPrice.Tag = ListerGeneralOptions.ItemsWithoutPrice;
			chb_itemsWithoutPrice.CheckedChanged += CheckedChanged;

			chb_notBudgetedItems.Tag = ListerGeneralOptions.NotBudgetedItems;
			chb_notBudgetedItems.CheckedChanged += CheckedChanged;

            // Shown only when Registro.TemChaveSymeZa() returns true.
            chb_openedRegistryVisible.Visible = SymeZa.Registro.Registro.TemChaveSymeZa();
		}

		private void CheckedChanged(object sender, EventArgs e) {
			if (IsOnCheckAction) {
				return;
			}

			CheckBox checkBox = sender as CheckBox;
			ListerGeneralOptions option = (ListerGeneralOptions)checkBox.Tag;

			if (checkBox.Checked) {
				WizardContainer.Product.GeneralOptions |= option;
			}
			else {
				// XOR clears the flag here because a checked box means the flag was set, either by
				// the load in Execute_InitializeStep or by the |= branch.
				WizardContainer.Product.GeneralOptions ^= option;
			}

			AdjustEnabledButtons();
		}

		private void AdjustEnabledButtons() {
			// Next needs budgeted or not-budgeted items; the two price boxes alone are not enough.
			WizardContainer.EnableGoToNextStep = chb_budgetedItems.Checked || chb_notBudgetedItems.Checked;
		}

		private void chb_budgetedItems_CheckedChanged(object sender, EventArgs e) {
			chb_itemsWithPrice.Enabled = chb_budgetedItems.Checked;
			chb_itemsWithoutPrice.Enabled = chb_budgetedItems.Checked;
		}

		private void chb_openedRegistryVisible_CheckedChanged(object sender, EventArgs e) {
			WizardContainer.Product.OpenedRegistryVisible = chb_openedRegistryVisible.Checked;
		}

		private void Translate() {
			Translate(lbl_generalOptionsIntroduction);
			Translate(chb_budgetedItems);
			Translate(chb_itemsWithPrice);
			Translate(chb_itemsWithoutPrice);
			Translate(chb_notBudgetedItems);
            Translate(chb_openedRegistryVisible);
		}
	}
}
