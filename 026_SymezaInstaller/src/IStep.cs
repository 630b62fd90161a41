/*
 * Wizard page contract: lifecycle hooks, header texts and displayed UserControl.
 */
using System.Windows.Forms;

namespace Symeza.Installer
{
	public interface IStep
	{
		void Start();
		void Finish();
		void Cancel();
		string Title {get;}
		string SubTitle {get;}
		UserControl UI {get;}
	}
}
