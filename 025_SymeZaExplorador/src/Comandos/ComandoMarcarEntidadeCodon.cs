/*
 * Toggles the checked state of the entity currently selected in the explorer navigator. Groups are
 * rejected.
 */
using SymeZa.Comando;
using SymeZa.VSA;
using SymeZa.AddIns.Codons;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoMarcarEntidade")]
    public class ComandoMarcarEntidadeCodon : ComandoAbstrato
    {
        #region Construtores

        public ComandoMarcarEntidadeCodon()
        {
        }

        #endregion Construtores

        #region Métodos

        protected override object ExecutarComando()
        {
            var itemExplorador = VSARuntime.GetRuntime().ObterInstanciaObjeto("ItemNavegadorExplorador") as ItemExplorador;
            if (itemExplorador == null)
            {
                return false;
            }
            // Selecting a group returns false without changing anything.
            if (itemExplorador is GrupoExp)
            {
                return false;
            }
            // If the item is some other ItemExplorador type, the cast yields null and
            // MarcarEntidade does nothing. The command still returns true.
            MarcarEntidade(itemExplorador as EntidadeExp);
            return true;
        }

        private void MarcarEntidade(EntidadeExp entExp)
        {
            if (entExp == null)
            {
                return;
            }

            // Each run flips the flag, so running twice restores the original state.
            entExp.Checado = !entExp.Checado;
        }

        #endregion Métodos
    }
}
