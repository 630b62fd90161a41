/*
 * Toggles the invisible flag of the selected explorer item, persists it, and refreshes the
 * navigator window. Refreshing walks the chain of selection levels from the base level through
 * each child level. It forces a refresh on the first level whose selected group contains the item,
 * and resets the whole navigator when no level does.
 */
using SymeZa.Navegador;
using SymeZa.Navegador.Backend;
using SymeZa.Navegador.Backend.ExploradorNavegador;
using SymeZa.Comando;
using SymeZa.VSA;
using SymeZa.AddIns.Codons;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("comandoTornarInvisivelEntidade")]
    public class ComandoTornarInvisivelEntidadeCodon : ComandoAbstrato
    {
        #region Construtores

        public ComandoTornarInvisivelEntidadeCodon()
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
            TornarEntidadeInvisivel(itemExplorador);
            return true;
        }

        /// <summary>
        /// This accepts any ItemExplorador, so both groups and entities can be hidden.
        /// </summary>
        private void TornarEntidadeInvisivel(ItemExplorador entExp)
        {
            if (entExp == null)
            {
                return;
            }

            entExp.Invisivel = !entExp.Invisivel;
            // The new value is persisted before the navigator is refreshed, so the refresh sees
            // the stored state.
            entExp.GravarInvisivel(entExp.Invisivel);
            AtualizaNavegadorExplorador(entExp.Id);
        }

        private void AtualizaNavegadorExplorador(string id)
        {
            var navegador = VSARuntime.GetRuntime().ObterInstanciaObjeto("JanelaNavegador") as NavegadorExploradorCtrl;
            if (navegador == null)
            {
                return;
            }
            // Levels are visited in order: base first, then each NivelSelecaoFilho until it is
            // null.
            NivelSelecao nivelSelecao = navegador.NivelSelecaoBase;
            bool atualizado = false;

            while (nivelSelecao != null)
            {
                var grupoExpNav = nivelSelecao.GrupoSelecionado as GrupoExploradorNavegador;
                // Levels whose selection is not a GrupoExploradorNavegador are skipped. The match
                // is by the item's Id among the group's child keys.
                if (grupoExpNav != null && grupoExpNav.GrupoExp.Filhos.ContainsKey(id))
                {
                    nivelSelecao.ForcarAtualizacao();
                    atualizado = true;
                    // Only the first, shallowest matching level is refreshed.
                    break;
                }
                nivelSelecao = nivelSelecao.NivelSelecaoFilho;
            }

            if (!atualizado)
            {
                // Resetting is the fallback when the item's parent group is not selected at any
                // level.
                navegador.Resetar();
            }
        }

        #endregion Métodos
    }
}
