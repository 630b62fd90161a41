using System.Drawing;
using System.Windows.Forms;

namespace MelreNia
{
    /// <summary>
    /// Uma mensagem com OK e, se pedido, Cancelar, que se fecha sozinha depois dos segundos dados:
    /// como OK, ou como Cancelar quando cancelarAoTerminarTempo.
    /// </summary>
    public class frmMensagem : Form
    {
        private readonly Timer m_timer = new Timer();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancelar = new Button();
        private int m_segundos;

        public frmMensagem(string mensagem, string titulo, int segundos, bool mostrarCancelar, bool cancelarAoTerminarTempo)
        {
            m_segundos = segundos;
            Text = titulo;
            ClientSize = new Size(420, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = mensagem, Location = new Point(12, 12), Size = new Size(396, 90) });
            btnOk.SetBounds(252, 115, 75, 23);
            btnOk.DialogResult = DialogResult.OK;
            btnCancelar.SetBounds(333, 115, 75, 23);
            btnCancelar.DialogResult = DialogResult.Cancel;
            btnCancelar.Text = Tradutor.GetTradutor().Traduzir("btn_cancel");
            btnCancelar.Visible = mostrarCancelar;
            Controls.AddRange(new Control[] { btnOk, btnCancelar });
            AcceptButton = btnOk;
            CancelButton = btnCancelar;
            Contar();

            m_timer.Interval = 1000;
            m_timer.Tick += delegate
            {
                m_segundos--;
                Contar();
                if (m_segundos <= 0)
                {
                    m_timer.Stop();
                    DialogResult = cancelarAoTerminarTempo ? DialogResult.Cancel : DialogResult.OK;
                }
            };
            m_timer.Start();
        }

        private void Contar()
        {
            btnOk.Text = Tradutor.GetTradutor().Traduzir("btn_ok") + " (" + m_segundos + ")";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
