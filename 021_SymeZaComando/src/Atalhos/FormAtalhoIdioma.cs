using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SymeZa.Globalizacao;
using SymeZa.VSA;

namespace SymeZa.Comando.Atalhos
{
    /// <summary>
    /// Asks which language's program shortcuts to configure: all languages (general.shortcuts, no
    /// language), the current language, or a language that has a shortcuts file in the program's
    /// Shortcuts folder (shortcuts.pt-BR.shortcuts).
    /// </summary>
    public class FormAtalhoIdioma : Form
    {
        private const string TODOS_IDIOMAS = "Todos os idiomas";

        private Idioma m_idiomaSelecionado;
        private string m_stringSelecionada;
        private ComboBox m_idiomas = new ComboBox();

        public FormAtalhoIdioma()
        {
            this.Text = "Atalhos do programa";
            this.ClientSize = new Size(300, 90);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            Label rotulo = new Label();
            rotulo.Text = "Idioma:";
            rotulo.SetBounds(10, 10, 280, 16);
            m_idiomas.Name = "m_idiomas";
            m_idiomas.DropDownStyle = ComboBoxStyle.DropDownList;
            m_idiomas.SetBounds(10, 28, 280, 21);
            m_idiomas.Items.Add(TODOS_IDIOMAS);
            AdicionarIdioma(GestorIdiomas.GetGestorIdiomas().IdiomaAtual.Id);
            string pastaPrograma = VSARuntime.GetRuntime().ObterInstanciaObjeto("pastaPrograma") as string;
            string pastaAtalhos = pastaPrograma == null ? null : Path.Combine(pastaPrograma, "Shortcuts");
            if (pastaAtalhos != null && Directory.Exists(pastaAtalhos))
            {
                foreach (string arquivo in Directory.GetFiles(pastaAtalhos, "shortcuts.*.shortcuts"))
                {
                    AdicionarIdioma(Path.GetExtension(Path.GetFileNameWithoutExtension(arquivo)).TrimStart('.'));
                }
            }
            m_idiomas.SelectedIndex = 0;

            Button ok = new Button();
            ok.Name = "ok";
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(134, 58, 75, 23);
            ok.Click += delegate
            {
                m_stringSelecionada = m_idiomas.Text;
                m_idiomaSelecionado = m_idiomas.SelectedIndex == 0 ? null : new Idioma(m_stringSelecionada);
            };
            Button cancelar = new Button();
            cancelar.Text = "Cancelar";
            cancelar.DialogResult = DialogResult.Cancel;
            cancelar.SetBounds(215, 58, 75, 23);
            this.AcceptButton = ok;
            this.CancelButton = cancelar;
            this.Controls.AddRange(new Control[] { rotulo, m_idiomas, ok, cancelar });
        }

        /// <summary>
        /// The language chosen; null for all languages.
        /// </summary>
        public Idioma IdiomaSelecionado
        {
            get { return m_idiomaSelecionado; }
        }

        /// <summary>
        /// The choice as shown.
        /// </summary>
        public string StringSelecionada
        {
            get { return m_stringSelecionada; }
        }

        private void AdicionarIdioma(string id)
        {
            if (id != "" && !m_idiomas.Items.Contains(id))
            {
                m_idiomas.Items.Add(id);
            }
        }
    }
}
