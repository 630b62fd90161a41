using System.Drawing;
using System.Windows.Forms;

namespace Symeza.Installer
{
	/// <summary>
	/// The wizard window that SetupController drives: a header with the step's title and subtitle,
	/// the panel that holds the step's UI, and the Back, Next and Cancel buttons.
	/// </summary>
	public class FrmSetup : Form
	{
		internal Label lblTitle;
		internal Label lblSubTitle;
		internal Panel pnlStep;
		internal Button cmdBack;
		internal Button cmdNext;
		internal Button cmdCancel;

		public FrmSetup()
		{
			lblTitle = new Label { Name = "lblTitle", Location = new Point(12, 10), Size = new Size(476, 20) };
			lblTitle.Font = new Font(lblTitle.Font, FontStyle.Bold);
			lblSubTitle = new Label { Name = "lblSubTitle", Location = new Point(24, 34), Size = new Size(464, 28) };
			Panel header = new Panel { Dock = DockStyle.Top, Height = 66, BackColor = Color.White };
			header.Controls.Add(lblTitle);
			header.Controls.Add(lblSubTitle);

			pnlStep = new Panel { Name = "pnlStep", Dock = DockStyle.Fill, Padding = new Padding(12) };

			cmdBack = new Button { Name = "cmdBack", Location = new Point(230, 10), Size = new Size(80, 26) };
			cmdNext = new Button { Name = "cmdNext", Location = new Point(314, 10), Size = new Size(80, 26) };
			cmdCancel = new Button { Name = "cmdCancel", Location = new Point(408, 10), Size = new Size(80, 26) };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 46 };
			buttons.Controls.AddRange(new Control[] { cmdBack, cmdNext, cmdCancel });

			// The fill panel is added first so that it takes what the header and the buttons leave.
			Controls.Add(pnlStep);
			Controls.Add(header);
			Controls.Add(buttons);
			ClientSize = new Size(500, 360);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			AcceptButton = cmdNext;
		}
	}
}
