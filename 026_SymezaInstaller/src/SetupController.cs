/*
 * Runs the setup wizard as a modal dialog around the deployment's step manager. Initialize hooks
 * the form's buttons and Closing event, sets translated captions and moves to the first step, then
 * blocks in ShowDialog. Next and Back ask the step manager to move; when it succeeds, RefreshUI
 * swaps the current step's control into the panel and the step's Start is called. The form closes
 * only after the last step (m_finish) or a confirmed cancel (m_cancelByUser).
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Symeza.Installer.Translate;

namespace Symeza.Installer
{
	public class SetupController
	{
		private FrmSetup m_frmSetup;
		private bool m_cancelByUser;
		private bool m_finish;
		/// <summary>
		/// Handlers set arg.Cancel to true to keep the wizard on the current step.
		/// </summary>
		public delegate void OnClickNextHandler(CancelEventArgs arg);
		public SetupController()
		{ 
		}

		public event OnClickNextHandler OnClickNext;

		public void Initialize()
		{
			m_cancelByUser = false;
			m_finish = false;
			m_frmSetup = new FrmSetup();
			m_frmSetup.cmdNext.Click += new EventHandler(cmdNext_Click);
			m_frmSetup.cmdBack.Click += new EventHandler(cmdBack_Click);
			m_frmSetup.cmdCancel.Click += new EventHandler(cmdCancel_Click);
			m_frmSetup.Closing += new CancelEventHandler(m_frmSetup_Closing);
			this.Translate();
			this.NextStep();
			// When there is no first step, CloseUI has already closed the still-hidden form, so
			// ShowDialog is skipped.
			if (m_frmSetup.IsDisposed) return;
			m_frmSetup.ShowDialog();
		}

		private void CloseUI()
		{
			// Set before Close so the Closing handler lets the form shut.
			this.m_finish = true;
			this.m_frmSetup.Close();
		}

		private void RefreshUI()
		{
			m_frmSetup.lblTitle.Text = Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.Title;
			m_frmSetup.lblSubTitle.Text = Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.SubTitle;
			// The step manager decides whether this step shows Finish instead of Next.
			if (Deployment.GetDeployment().StepManager.Steps.MustShowFinish(Deployment.GetDeployment().StepManager.CurrentStep))
				m_frmSetup.cmdNext.Text = TranslateManager.GetSingleton().Translate("Setup:Finish");
			else
				m_frmSetup.cmdNext.Text = TranslateManager.GetSingleton().Translate("Setup:Next");
			// Cleared first so the panel hosts only the current step's control.
			m_frmSetup.pnlStep.Controls.Clear();
			m_frmSetup.pnlStep.Controls.Add(Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.UI);
			Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.UI.Dock = DockStyle.Fill;
		}

		public void NextStep()
		{
			if (Deployment.GetDeployment().StepManager.Next())
			{
				this.RefreshUI();
				// Lets the refreshed header and page paint before Start runs on this thread.
				Application.DoEvents();
				Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.Start();
			}
			else
			{
				this.CloseUI();
			}
		}

		public void BackStep()
		{
			if (Deployment.GetDeployment().StepManager.Back())
			{
				this.RefreshUI();
				Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.Start();
			}
		}

		public void Cancel()
		{
			this.Cancel(false);
		}

		public void Cancel(bool force)
		{
			// With force true no confirmation is asked; otherwise only a Yes answer cancels.
			if (force || MessageBox.Show(TranslateManager.GetSingleton().Translate("Setup:Quit"), m_frmSetup.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				Deployment.GetDeployment().StepManager.CurrentStep.InterfaceStep.Cancel();
				m_cancelByUser = true;
				m_frmSetup.Close();
			}
		}

		private void Translate()
		{
			// The translated title is a format string that receives the product name.
			m_frmSetup.Text = string.Format(TranslateManager.GetSingleton().Translate("Setup:Title"),
				Deployment.GetDeployment().Product.Name);
			m_frmSetup.cmdBack.Text = TranslateManager.GetSingleton().Translate("Setup:Back");
			m_frmSetup.cmdNext.Text = TranslateManager.GetSingleton().Translate("Setup:Next");
			m_frmSetup.cmdCancel.Text = TranslateManager.GetSingleton().Translate("Setup:Cancel");
		}

		private void cmdNext_Click(object sender, EventArgs e)
		{
			CancelEventArgs arg = new CancelEventArgs();
			if (OnClickNext != null)
				OnClickNext(arg);
			if (arg.Cancel)
				return;
			this.NextStep();
		}

		private void cmdBack_Click(object sender, EventArgs e)
		{
			this.BackStep();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			this.Cancel();
		}

		private void m_frmSetup_Closing(object sender, CancelEventArgs e)
		{
			// Any other close, such as the title-bar button, is refused while setup is running.
			if (!m_finish && !m_cancelByUser)
				e.Cancel = true;
		}

		public string Title
		{
			get { return m_frmSetup.Text; }
		}

		/// <summary>
		/// Writes go straight to the button's Enabled state.
		/// </summary>
		public bool CanBack
		{
			get { return m_frmSetup.cmdBack.Enabled; }
			set { m_frmSetup.cmdBack.Enabled = value; }
		}

		public bool CanNext
		{
			get { return m_frmSetup.cmdNext.Enabled; }
			set { m_frmSetup.cmdNext.Enabled = value; }
		}

		public bool CanCancel
		{
			get { return m_frmSetup.cmdCancel.Enabled; }
			set { m_frmSetup.cmdCancel.Enabled = value; }
		}
	}
}
