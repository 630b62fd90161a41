/*
 * Creates a new entity file next to the entity selected in the explorer. The constructor takes the
 * selected item from the runtime registry. The OK handler asks NodoEntidadeGrupo for the file text
 * built from the name and description, writes it in UTF-8 under the trimmed ID, passes that ID to
 * AtualizarGrupo with the entity type and Def, and resets the explorer.
 */
using SymeZa.Explorador;
using SymeZa.VSA;
using System;
using System.IO;
using System.Text;

namespace SymeZa.Explorador
{
    public class DialogoIdentificacaoCriarEntidade : DialogoIdentificacaoAbstrato
    {
        #region Membros
        private EntidadeExp m_entidade;
        #endregion

        #region Propriedades
        public EntidadeExp Entidade
        {
            get { return m_entidade; }
            set { m_entidade = value; }
        }
        #endregion

        public DialogoIdentificacaoCriarEntidade()
        {
            InitializeComponent();

            btnOk.Click += new System.EventHandler(btnOk_Click);

            // The entity comes from the runtime object registry; if it is not an EntidadeExp,
            // Entidade stays null and the OK handler does nothing.
            EntidadeExp entidade = VSARuntime.GetRuntime().ObterInstanciaObjeto("ItemNavegadorExplorador") as EntidadeExp;
            if (entidade == null)
                return;

            Entidade = entidade;

            // Reached only when an entity was found, since the early return above skips it.
            ExcluirResetarCacheBibliotecas();
        }
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            if (Entidade == null)
                return;

            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo(Entidade);
            
            string valor = nodo.CriarNodoEntidade(txtName.Text, txtDescricao.Text);

            // FileMode.Create replaces an existing file of the same name; an ID typed as " Cliente
            // " yields Cliente.entity.
            FileStream fileStream = new FileStream(Path.Combine(nodo.PastaArquivo, txtID.Text.Trim() + ".entity"),
                                                   FileMode.Create, FileAccess.Write, FileShare.None);
            StreamWriter writer = new StreamWriter(fileStream, System.Text.Encoding.UTF8);

            writer.Write(valor);
            writer.Close();
            fileStream.Close();

            nodo.AtualizarGrupo(txtID.Text.Trim(), eTipoNodoEntidadeGrupo.entity, Entidade.Def);


            ExploradorCtrl.Instance.Resetar();

        }
    }
}
