/*
 * Runs the "comandoClonarEntidade" command. It takes the item currently selected in the explorer
 * from the runtime, asks for Yes/No confirmation, and clones the item with ClonarEntidade on Yes.
 * It returns false only when no item is selected; declining the prompt still returns true.
 */
using SymeZa.Comando;
using SymeZa.AddIns.Codons;
using SymeZa.VSA;
using SymeZa.Explorador.Personalizacao;
using System.Windows.Forms;


namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoClonarEntidade")]
    public class ComandoClonarEntidadeCodon : ComandoAbstrato
    {
                
        #region overrideMethod

        protected override object ExecutarComando()
        {
            ItemExplorador entidade = VSARuntime.GetRuntime().ObterInstanciaObjeto("ItemNavegadorExplorador") as ItemExplorador;
            if (entidade == null)
                return false;

            // Button2 is the default, so pressing Enter answers No and does not clone.
            if (MessageBox.Show("Deseja realmente clonar a Entidade \"" + entidade.Nome + "\" ?",
                "Clonar Entidade", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {

                ClonarEntidade clonarEntidade = new ClonarEntidade();
                clonarEntidade.Clonar(entidade);
            }

            return true;
        }
        #endregion
    }
}
