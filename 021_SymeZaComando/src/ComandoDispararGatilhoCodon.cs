/*
 * Fires the named trigger held in the "gatilho" attribute through GestorComandos while a wait
 * message is shown. An exception is caught and shown in an error dialog, the message is hidden
 * afterwards, and the command returns true either way.
 */
using System;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Janelas;
using SymeZa.Utilitarios;
using SymeZa.VSA;

namespace SymeZa.Comando
{
    [IDClasseCodon("ComandoDispararGatilho")]
    public class ComandoDispararGatilhoCodon : ComandoCodon
    {
        #region Atributos:

        [XMLAtributoString("gatilho", "")]
        private string m_gatilho = null;

        #endregion

        #region Construtores:

        public ComandoDispararGatilhoCodon()
        {

        }

        #endregion

        #region Propriedades:

        public string Gatilho
        {
            get { return m_gatilho; }
            set { m_gatilho = value; }
        }

        #endregion

        #region ComandoCodon

        protected override object ExecutarComando()
        {
            FormMessage.GetFormMessage().Show(null, "Aguarde", "Recarregando informações...");

            try
            {
                GestorComandos.GetGestorComandos().DispararGatilho(this.Gatilho);
            }
            catch (Exception e)
            {
				// The error is shown and not rethrown, so the code below still hides the wait
				// message.
				new DialogoErro("Recarregando informações", "", "", e).Show();
            }

            FormMessage.GetFormMessage().Esconder();
            // The result is true even when the trigger failed.
            return true;
        }

        #endregion
    }

}
