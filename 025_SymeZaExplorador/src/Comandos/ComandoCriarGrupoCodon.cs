/*
 * Runs the "comandoCriarGrupo" command by showing the group identification dialog as a modal
 * window, titled "Criar Grupo" and with its description field hidden. The using block disposes the
 * dialog once it closes, and the command then returns true.
 */
using SymeZa.Comando;
using SymeZa.AddIns.Codons;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoCriarGrupo")]
    public class ComandoCriarGrupoCodon : ComandoAbstrato
    {
        #region overrideMethod

        protected override object ExecutarComando()
        {
            using (DialogoIdentificacaoAbstrato dialogoCriarGrupo = new DialogoIdentificacaoCriarGrupo())
            {
                if (dialogoCriarGrupo == null)
                {
                    return false;
                }

                dialogoCriarGrupo.Text = "Criar Grupo";
                dialogoCriarGrupo.MostraDescricao = false;
                dialogoCriarGrupo.ShowDialog();
            }

            return true;
        }

        #endregion
    }
}
