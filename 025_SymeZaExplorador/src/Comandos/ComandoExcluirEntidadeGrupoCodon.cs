/*
 * Asks the user to confirm, then deletes the entity or group currently selected in the explorer
 * navigator. The item comes from the VSA runtime object registered as "ItemNavegadorExplorador".
 * The wording of the prompt depends on whether that item is an EntidadeExp or a GrupoExp. The
 * deletion itself is handed to ExcluirEntidadeGrupo.
 */
using System.Windows.Forms;
using SymeZa.AddIns.Codons;
using SymeZa.Comando;
using SymeZa.Explorador.Personalizacao;
using SymeZa.VSA;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoExcluirEntidadeGrupo")]
    public class ComandoExcluirEntidadeGrupoCodon : ComandoAbstrato
    {
        #region Construtores

        public ComandoExcluirEntidadeGrupoCodon()
        {
        }

        #endregion Construtores

        #region Métodos

        protected override object ExecutarComando()
        {
            var itemExplorador = VSARuntime.GetRuntime().ObterInstanciaObjeto("ItemNavegadorExplorador") as ItemExplorador;
            // With no selected explorer item, the command reports false and shows no dialog.
            if (itemExplorador == null)
            {
                return false;
            }

            // If the item is neither EntidadeExp nor GrupoExp, this stays null and concatenates as
            // empty text in the prompt.
            string tipoInstancia = null;
            if (itemExplorador is EntidadeExp)
            {
                tipoInstancia = "a Entidade";
            }
            if (itemExplorador is GrupoExp)
            {
                tipoInstancia = "o Grupo";
            }

            // The default button is Button2 (No), so pressing Enter cancels the deletion.
            if (MessageBox.Show("Deseja realmente excluir " + tipoInstancia + "\"" + itemExplorador.Nome + "\" ?", "Excluir Entidade", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                var exclui = new ExcluirEntidadeGrupo();
                exclui.Excluir(itemExplorador);
            }

            // True is returned whether the user confirmed or declined.
            return true;
        }

        #endregion Métodos
    }
}
