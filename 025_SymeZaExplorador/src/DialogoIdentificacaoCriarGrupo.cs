using SymeZa.Explorador;
using SymeZa.Navegador.Backend;
using SymeZa.VSA;
using System;
using System.IO;
using System.Text;

namespace SymeZa.Explorador
{
    /// <summary>
    /// Creates a subgroup under the active tab: a .group file, a folder of the same name and an
    /// entry in the listing.
    /// </summary>
    public class DialogoIdentificacaoCriarGrupo : DialogoIdentificacaoAbstrato
    {
        #region Construtor
        public DialogoIdentificacaoCriarGrupo()
        {
            InitializeComponent();

            txtID.TextChanged += new System.EventHandler(txtID_TextChanged);
            btnOk.Click += new System.EventHandler(btnOk_Click);

            ExcluirResetarCacheBibliotecas();

        }
        #endregion

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            ItemExplorador itemSelecionado = TabGrupoSelecionada.TabGrupoAtiva;
            if (itemSelecionado == null)
                return;

            NodoEntidadeGrupo nodo = new NodoEntidadeGrupo(itemSelecionado);
            
            string valor = nodo.CriarNodoGrupo(txtName.Text);

            // The file name and the listing entry use the trimmed ID; the folder below takes the
            // name, which CriarNodoGrupo writes as the group's DIRECTORY.
            FileStream fileStream = new FileStream(Path.Combine(nodo.PastaArquivo, txtID.Text.Trim() + ".group"),
                                                   FileMode.Create, FileAccess.Write, FileShare.None);
            StreamWriter writer = new StreamWriter(fileStream, System.Text.Encoding.UTF8);

            writer.Write(valor);
            writer.Close();
            fileStream.Close();

            DirectoryInfo directoryInfo = new DirectoryInfo(nodo.PastaArquivo + "\\" + txtName.Text);
            directoryInfo.Create();

            // The listing entry is keyed by the same trimmed ID that names the file.
            nodo.AtualizarGrupo(txtID.Text.Trim(), eTipoNodoEntidadeGrupo.group, itemSelecionado.Def);
            ExploradorCtrl.Instance.Resetar();
        }
    }
}
