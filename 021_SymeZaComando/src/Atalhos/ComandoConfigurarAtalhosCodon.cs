/*
 * Opens the local keyboard-shortcut configuration through the shortcut manager of the singleton
 * GestorComandos, and always reports true as its result once that call returns.
 */
using SymeZa.AddIns.Codons;
using SymeZa.Comando.Atalhos;

namespace SymeZa.Comando.Atalhos
{
    [IDClasseCodon("ComandoConfigurarAtalhos")]
    public class ComandoConfigurarAtalhosCodon : ComandoAbstrato
    {

        public ComandoConfigurarAtalhosCodon()
        {

        }
        
        #region Sobreposicoes:

        protected override object ExecutarComando()
        {
            GestorComandos.GetGestorComandos().GestorAtalhos.ConfigurarTeclasAtalhoLocais();
            return true;
        }

        #endregion
    }
}
