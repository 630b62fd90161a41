/*
 * Runs the "comandoCriarEntidade" command by showing the entity identification dialog as a modal
 * window, titled "Criar Entidade" and with its description field shown. The using block disposes
 * the dialog once it closes. The command returns true after the dialog closes.
 */
using SymeZa.AddIns.Codons;
using SymeZa.VSA;
using System.Windows.Forms;
using SymeZa.Explorador.Servicos;
using SymeZa.Comando;
using SymeZa.Explorador.FrontEnd;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoCriarEntidade")]
    public class ComandoCriarEntidadeCodon : ComandoAbstrato
    {
        #region overrideMethod

        protected override object ExecutarComando()
        {
            using (DialogoIdentificacaoAbstrato dialogoCriarEntidade = new DialogoIdentificacaoCriarEntidade())
            {
                if (dialogoCriarEntidade == null)
                {
                    return false;
                }

                dialogoCriarEntidade.Text = "Criar Entidade";
                dialogoCriarEntidade.MostraDescricao = true;
                dialogoCriarEntidade.ShowDialog();
            }

            return true;
        }

        #endregion
    }
}
