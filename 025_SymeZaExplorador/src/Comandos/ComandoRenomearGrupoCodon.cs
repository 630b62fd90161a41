/*
 * Opens the modal rename dialog for a group, titled "Renomear Grupo" and with the description
 * field hidden.
 */
using SymeZa.Comando;
using SymeZa.AddIns.Codons;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoRenomearGrupo")]
    public class ComandoRenomearGrupoCodon : ComandoAbstrato
    {
        #region Construtores

        public ComandoRenomearGrupoCodon()
        {
        }

        #endregion Construtores

        #region Métodos

        protected override object ExecutarComando()
        {
            // The dialog is disposed when the using block ends.
            using (var dialogo = new DialogoIdentificacaoRenomearGrupo())
            {
                if (dialogo == null)
                {
                    return false;
                }
                dialogo.Text = "Renomear Grupo";
                // Unlike the entity rename, groups have no description, so it is hidden.
                dialogo.MostraDescricao = false;
                // The command returns true regardless of how the dialog closes.
                dialogo.ShowDialog();
            }

            return true;
        }

        #endregion Métodos
    }
}
