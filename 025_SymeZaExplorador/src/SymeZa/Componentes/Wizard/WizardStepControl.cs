using System.Windows.Forms;

namespace SymeZa.Componentes.Wizard.Default
{
	/// <summary>
	/// One step of a wizard: the container shows it, asks it to load the product when it comes in
	/// (InitializeStep), to store its choices when Next leaves it (PerformStep) or Back leaves it
	/// (UndoStep), and, when the wizard finishes, to do its last work (FinishWizard).
	/// </summary>
	public class WizardStepControl<T> : UserControl
	{
		public virtual string Title
		{
			get { return Text; }
		}

		/// <summary>
		/// The container that shows the step; set when the step is added to it.
		/// </summary>
		public WizardContainer<T> WizardContainer { get; internal set; }

		public void InitializeStep()
		{
			Execute_InitializeStep();
		}

		public void PerformStep()
		{
			Execute_PerformStep();
		}

		public void UndoStep()
		{
			Execute_UndoStep();
		}

		public void FinishWizard()
		{
			Execute_FinishWizard();
		}

		protected virtual void Execute_InitializeStep()
		{
		}

		protected virtual void Execute_PerformStep()
		{
		}

		protected virtual void Execute_UndoStep()
		{
		}

		protected virtual void Execute_FinishWizard()
		{
		}
	}
}
