/*
 * Asks the singleton Notificator to send the computer's information and always returns true once
 * that call returns, with no parameters read from the codon.
 */
using SymeZa.AddIns.Codons;
using SymeZa.Notification;

namespace SymeZa.Comando
{
    [IDClasseCodon("ComandoEnviarInformacoesComputador")]
    public class ComandoEnviarInformacoesComputadorCodon : ComandoCodon
    {
        public ComandoEnviarInformacoesComputadorCodon()
        {
 
        }

        #region Sobreposições:

        protected override object ExecutarComando()
        {
            SymeZa.Notification.Notificator.GetNotificator().SendComputerInformation();
            return true;
        }

        #endregion
    }
}
