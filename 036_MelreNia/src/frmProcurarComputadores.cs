using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreNia
{
    /// <summary>
    /// Lista os computadores da rede que compartilham a pasta do MelreNia (dorneVo) e dá o
    /// escolhido.
    /// </summary>
    public class frmProcurarComputadores : Form
    {
        private readonly ListBox lstComputadores = new ListBox();

        public frmProcurarComputadores()
        {
            Text = Tradutor.GetTradutor().Traduzir("wnd_title_findComputers");
            ClientSize = new Size(300, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            lstComputadores.SetBounds(12, 12, 276, 202);
            Button btnOk = new Button { Text = Tradutor.GetTradutor().Traduzir("btn_ok"), DialogResult = DialogResult.OK, Bounds = new Rectangle(132, 225, 75, 23) };
            Button btnCancelar = new Button { Text = Tradutor.GetTradutor().Traduzir("btn_cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(213, 225, 75, 23) };
            Controls.AddRange(new Control[] { lstComputadores, btnOk, btnCancelar });
            AcceptButton = btnOk;
            CancelButton = btnCancelar;
            lstComputadores.DoubleClick += delegate { DialogResult = DialogResult.OK; };

            // Os compartilhamentos achados são \\computador\dorneVo.
            LocalizadorCompartilhamento localizador = new LocalizadorCompartilhamento();
            localizador.ListarCompartilhamentos("dorneVo");
            foreach (string compartilhamento in localizador.Compartilhamentos)
            {
                lstComputadores.Items.Add(compartilhamento.TrimStart('\\').Split('\\')[0]);
            }
        }

        /// <summary>
        /// O computador escolhido.
        /// </summary>
        public string NomeComputador
        {
            get { return Convert.ToString(lstComputadores.SelectedItem); }
        }
    }
}
