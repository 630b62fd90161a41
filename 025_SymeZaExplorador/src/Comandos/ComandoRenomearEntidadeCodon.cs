/*
 * Opens the modal rename dialog for an entity, titled "Renomear Entidade" and with the description
 * field shown.
 */
using SymeZa.Comando;
using SymeZa.AddIns.Codons;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoRenomearEntidade")]
    public class ComandoRenomearEntidadeCodon : ComandoAbstrato
    {
        #region Construtores

        public ComandoRenomearEntidadeCodon()
        {
        }

        #endregion Construtores

        #region Métodos

        protected override object ExecutarComando()
        {
            // The using block disposes the dialog once ShowDialog returns.
            using (var dialogo = new DialogoIdentificacaoRenomearEntidade())
            {
                if (dialogo == null)
                {
                    return false;
                }
                dialogo.Text = "Renomear Entidade";
                dialogo.MostraDescricao = true;
                // The dialog result is not inspected, so the command returns true whether the user
                // confirms or cancels.
                dialogo.ShowDialog();
            }

            return true;
        }

        #endregion Métodos
    }
}
