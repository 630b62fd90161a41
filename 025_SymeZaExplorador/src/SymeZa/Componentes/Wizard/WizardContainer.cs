using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SymeZa.Componentes.Wizard.Default
{
	/// <summary>
	/// The wizard's window: it builds its product through its steps, one at a time, under the
	/// step's title. Next (Finish on the last step) goes on while the step allows it; Finish ends
	/// with OK after every step's last work, Cancel with Cancel.
	/// </summary>
	public class WizardContainer<T> : Form
	{
		private readonly List<WizardStepControl<T>> m_steps = new List<WizardStepControl<T>>();
		private readonly T m_product;
		private int m_currentStep = -1;

		private Label lbl_title;
		private Panel pnl_step;
		private Button btn_back;
		private Button btn_next;
		private Button btn_cancel;

		public WizardContainer(T product, params WizardStepControl<T>[] steps)
		{
			m_product = product;
			InitializeComponent();
			foreach (WizardStepControl<T> step in steps)
			{
				step.WizardContainer = this;
				step.Dock = DockStyle.Fill;
				m_steps.Add(step);
			}
			ShowStep(0);
		}

		public T Product
		{
			get { return m_product; }
		}

		public WizardStepControl<T> CurrentStep
		{
			get { return m_steps[m_currentStep]; }
		}

		public bool EnableGoToNextStep
		{
			get { return btn_next.Enabled; }
			set { btn_next.Enabled = value; }
		}

		/// <summary>
		/// The step may turn Next off while it initializes.
		/// </summary>
		private void ShowStep(int index)
		{
			m_currentStep = index;
			pnl_step.Controls.Clear();
			pnl_step.Controls.Add(CurrentStep);
			btn_back.Enabled = index > 0;
			btn_next.Text = index == m_steps.Count - 1 ? "&Concluir" : "&Avançar >";
			EnableGoToNextStep = true;
			CurrentStep.InitializeStep();
			lbl_title.Text = CurrentStep.Title;
			Text = CurrentStep.Title;
		}

		private void btn_back_Click(object sender, System.EventArgs e)
		{
			CurrentStep.UndoStep();
			ShowStep(m_currentStep - 1);
		}

		private void btn_next_Click(object sender, System.EventArgs e)
		{
			CurrentStep.PerformStep();
			if (m_currentStep < m_steps.Count - 1)
			{
				ShowStep(m_currentStep + 1);
				return;
			}
			foreach (WizardStepControl<T> step in m_steps)
			{
				step.FinishWizard();
			}
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			lbl_title = new Label();
			pnl_step = new Panel();
			btn_back = new Button();
			btn_next = new Button();
			btn_cancel = new Button();
			SuspendLayout();
			lbl_title.Dock = DockStyle.Top;
			lbl_title.Font = new Font(Font, FontStyle.Bold);
			lbl_title.Height = 30;
			lbl_title.Padding = new Padding(10, 8, 10, 0);
			lbl_title.Name = "lbl_title";
			pnl_step.Location = new Point(10, 36);
			pnl_step.Size = new Size(520, 250);
			pnl_step.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnl_step.Name = "pnl_step";
			btn_back.Text = "< &Voltar";
			btn_back.Name = "btn_back";
			btn_back.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btn_back.SetBounds(280, 296, 80, 24);
			btn_back.Click += btn_back_Click;
			btn_next.Name = "btn_next";
			btn_next.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btn_next.SetBounds(364, 296, 80, 24);
			btn_next.Click += btn_next_Click;
			btn_cancel.Text = "Cancelar";
			btn_cancel.Name = "btn_cancel";
			btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btn_cancel.SetBounds(450, 296, 80, 24);
			btn_cancel.DialogResult = DialogResult.Cancel;
			CancelButton = btn_cancel;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(540, 330);
			Controls.Add(pnl_step);
			Controls.Add(lbl_title);
			Controls.Add(btn_back);
			Controls.Add(btn_next);
			Controls.Add(btn_cancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Name = "WizardContainer";
			ResumeLayout(false);
		}
	}
}
