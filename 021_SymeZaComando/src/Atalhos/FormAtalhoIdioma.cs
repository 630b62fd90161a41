using System.Windows.Forms;
using SymeZa.Globalizacao;

namespace SymeZa.Comando.Atalhos
{
    /// <summary>
    /// Asks which language's program shortcuts to configure.
    /// </summary>
    public class FormAtalhoIdioma : Form
    {
        private Idioma m_idiomaSelecionado;
        private string m_stringSelecionada;

        public Idioma IdiomaSelecionado
        {
            get { return m_idiomaSelecionado; }
        }

        public string StringSelecionada
        {
            get { return m_stringSelecionada; }
        }
    }
}
