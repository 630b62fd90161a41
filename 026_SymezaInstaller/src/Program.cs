using System;
using System.Windows.Forms;

namespace Symeza.Installer
{
	/// <summary>
	/// The setup program: the deployment loads the Symeza.Installer.Setup.config beside it, and its
	/// controller shows the wizard until setup finishes or is cancelled.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Deployment.GetDeployment().SetupController.Initialize();
		}
	}
}
