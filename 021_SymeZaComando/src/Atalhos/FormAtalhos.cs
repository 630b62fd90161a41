using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SymeZa.Comando.Atalhos
{
    /// <summary>
    /// The window where the shortcuts of the commands under a path are configured, locally or for a
    /// language of the program. It edits a copy of the shortcuts: ComandosAtalho holds them as
    /// edited (only the editable combinations are saved); AtalhosRemovidos the commands that lost a
    /// combination.
    /// </summary>
    public class FormAtalhos : Form
    {
        private ComandoAtalhoColecao m_comandosAtalho;
        private List<ComandoDefinicaoCodon> m_atalhosRemovidos = new List<ComandoDefinicaoCodon>();

        private TreeView m_comandos = new TreeView();
        private ListBox m_atalhos = new ListBox();
        private Button m_remover = new Button();
        private TextBoxCombinacaoTeclas m_novoAtalho = new TextBoxCombinacaoTeclas();
        private Button m_atribuir = new Button();
        private Label m_usadoPor = new Label();

        public FormAtalhos(string caminhoComandos, ComandoAtalhoColecao comandosAtalho, bool local)
            : this(caminhoComandos, comandosAtalho, local, null)
        {
        }

        public FormAtalhos(string caminhoComandos, ComandoAtalhoColecao comandosAtalho, bool local, string idioma)
        {
            m_comandosAtalho = comandosAtalho.Clone() as ComandoAtalhoColecao;

            this.Text = local ? "Atalhos locais" : "Atalhos do programa - " + (idioma ?? "");
            this.ClientSize = new Size(560, 400);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;

            m_comandos.Name = "m_comandos";
            m_comandos.SetBounds(10, 28, 260, 330);
            m_comandos.HideSelection = false;
            m_comandos.AfterSelect += delegate { MostrarAtalhos(); };
            m_atalhos.Name = "m_atalhos";
            m_atalhos.SetBounds(280, 28, 270, 120);
            m_atalhos.FormattingEnabled = true;
            // The program's combinations (not editable) are shown but cannot be removed here.
            m_atalhos.Format += delegate(object sender, ListControlConvertEventArgs e)
            {
                if (!((CombinacaoTeclas)e.ListItem).Editavel) e.Value = e.Value + " (fixo)";
            };
            m_atalhos.SelectedIndexChanged += delegate { m_remover.Enabled = CombinacaoSelecionada != null && CombinacaoSelecionada.Editavel; };
            m_remover.Name = "m_remover";
            m_remover.Text = "Remover";
            m_remover.SetBounds(475, 152, 75, 23);
            m_remover.Enabled = false;
            m_remover.Click += delegate { Remover(); };
            m_novoAtalho.Name = "m_novoAtalho";
            m_novoAtalho.SetBounds(280, 208, 190, 20);
            m_novoAtalho.OnMudouCombinacoesTeclas += MostrarUsadoPor;
            m_atribuir.Name = "m_atribuir";
            m_atribuir.Text = "Atribuir";
            m_atribuir.SetBounds(475, 207, 75, 23);
            m_atribuir.Click += delegate { Atribuir(); };
            m_usadoPor.Name = "m_usadoPor";
            m_usadoPor.SetBounds(280, 236, 270, 40);

            Button ok = new Button();
            ok.Name = "ok";
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(390, 365, 75, 23);
            Button cancelar = new Button();
            cancelar.Text = "Cancelar";
            cancelar.DialogResult = DialogResult.Cancel;
            cancelar.SetBounds(475, 365, 75, 23);
            // No accept button: Enter may be a shortcut's key in the combination box.
            this.CancelButton = cancelar;

            this.Controls.AddRange(new Control[] { Rotulo("Comandos:", 10), m_comandos, Rotulo("Atalhos do comando:", 280), m_atalhos, m_remover,
                Rotulo("Pressione o novo atalho:", 280, 190), m_novoAtalho, m_atribuir, m_usadoPor, ok, cancelar });

            new ServicoCarregarNodosComandos(m_comandos, m_comandosAtalho).CarregarNodosComandos(caminhoComandos);
            m_comandos.ExpandAll();
        }

        public ComandoAtalhoColecao ComandosAtalho
        {
            get { return m_comandosAtalho; }
        }

        public List<ComandoDefinicaoCodon> AtalhosRemovidos
        {
            get { return m_atalhosRemovidos; }
        }

        private ComandoAtalho ComandoSelecionado
        {
            get
            {
                TreeNodeComando nodo = m_comandos.SelectedNode as TreeNodeComando;
                return nodo == null ? null : nodo.ComandoAtalho;
            }
        }

        private CombinacaoTeclas CombinacaoSelecionada
        {
            get { return m_atalhos.SelectedItem as CombinacaoTeclas; }
        }

        private static Label Rotulo(string texto, int x, int y = 10)
        {
            Label rotulo = new Label();
            rotulo.Text = texto;
            rotulo.SetBounds(x, y, 260, 16);
            return rotulo;
        }

        private void MostrarAtalhos()
        {
            m_atalhos.Items.Clear();
            if (ComandoSelecionado != null)
            {
                foreach (CombinacaoTeclas combinacaoTeclas in ComandoSelecionado.CombinacoesTeclas)
                {
                    m_atalhos.Items.Add(combinacaoTeclas);
                }
            }
            m_remover.Enabled = false;
            MostrarUsadoPor(m_novoAtalho.CombinacaoTeclas);
        }

        /// <summary>
        /// Tells which other command of a clashing scope already uses the combination.
        /// </summary>
        private void MostrarUsadoPor(CombinacaoTeclas combinacaoTeclas)
        {
            ComandoAtalho outro = combinacaoTeclas == null || ComandoSelecionado == null ? null
                : m_comandosAtalho.ObterComandoAtalho(combinacaoTeclas, ComandoSelecionado);
            m_usadoPor.Text = outro == null ? "" : "Usado por: " + outro.ComandoDefinicao.Texto;
        }

        private void Atribuir()
        {
            if (ComandoSelecionado == null || m_novoAtalho.CombinacaoTeclas == null)
            {
                return;
            }
            ComandoSelecionado.CombinacoesTeclas.Add(m_novoAtalho.CombinacaoTeclas);
            m_novoAtalho.Limpar();
            MostrarAtalhos();
        }

        private void Remover()
        {
            CombinacaoTeclas combinacaoTeclas = CombinacaoSelecionada;
            if (combinacaoTeclas == null || !combinacaoTeclas.Editavel)
            {
                return;
            }
            ComandoSelecionado.CombinacoesTeclas.Remove(combinacaoTeclas);
            if (!m_atalhosRemovidos.Contains(ComandoSelecionado.ComandoDefinicao))
            {
                m_atalhosRemovidos.Add(ComandoSelecionado.ComandoDefinicao);
            }
            MostrarAtalhos();
        }
    }
}
