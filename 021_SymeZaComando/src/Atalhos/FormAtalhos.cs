using System.Collections.Generic;
using System.Windows.Forms;

namespace SymeZa.Comando.Atalhos
{
    /// <summary>
    /// The window where the shortcuts of the commands under a path are configured, locally or for a
    /// language of the program. ComandosAtalho holds the shortcuts as edited; AtalhosRemovidos the
    /// commands whose shortcut was cleared.
    /// </summary>
    public class FormAtalhos : Form
    {
        private ComandoAtalhoColecao m_comandosAtalho;
        private List<ComandoDefinicaoCodon> m_atalhosRemovidos = new List<ComandoDefinicaoCodon>();

        public FormAtalhos(string caminhoComandos, ComandoAtalhoColecao comandosAtalho, bool local)
            : this(caminhoComandos, comandosAtalho, local, null)
        {
        }

        public FormAtalhos(string caminhoComandos, ComandoAtalhoColecao comandosAtalho, bool local, string idioma)
        {
            m_comandosAtalho = comandosAtalho;
            this.Text = idioma;
        }

        public ComandoAtalhoColecao ComandosAtalho
        {
            get { return m_comandosAtalho; }
        }

        public List<ComandoDefinicaoCodon> AtalhosRemovidos
        {
            get { return m_atalhosRemovidos; }
        }
    }
}
