/*
 * Resets the application's managers by firing a start, a reset and a finish trigger, either in the
 * "Completo" or the "Simples" form. A flag named "ResetandoGestores" in the VSA runtime blocks
 * re-entry. A wait message is shown throughout. The finally block hides it and clears the flag
 * even when a trigger throws.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Notification;
using SymeZa.Janelas;

namespace SymeZa.Comando
{
    [IDClasseCodon("ComandoResetarGestores")]
    public class ComandoResetarGestoresCodon : ComandoCodon
    {
        
        #region Atributos:

        [XMLAtributoString("completo", "N")]
        private string m_completo = null;

        #endregion

        #region Propriedades:

        /// <summary>
        /// Any "Y" in the attribute, in any case, turns on the full reset. For example, "y" or
        /// "YES" gives true, while "N", null or an empty string gives false.
        /// </summary>
        public bool Completo
        {
            get 
            {
                if (String.IsNullOrEmpty(m_completo))
                {
                    return false;
                }

                return (m_completo.IndexOf("Y", StringComparison.InvariantCultureIgnoreCase) >= 0);
            }
        }

        #endregion

        #region Sobreposicoes:

        protected override object ExecutarComando()
        {
            bool resetandoGestores = false;
            // A missing object converts to an empty string and fails to parse, which leaves false.
            // A stored true converts to "True" and parses as true.
            bool.TryParse(Convert.ToString(SymeZa.VSA.VSARuntime.GetRuntime().ObterInstanciaObjeto("ResetandoGestores")), out resetandoGestores);

            if (resetandoGestores)
            {
                // A reset already in progress makes this call return false without firing
                // anything.
                return false;
            }

            FormMessage.GetFormMessage().Show(null, "Aguarde", "Recarregando informações...");
            
            try
            {
                // The flag is set inside the try, so the finally block always resets it.
                SymeZa.VSA.VSARuntime.GetRuntime().SetarObjetoComInstancia("ResetandoGestores", true);

                if (Completo)
                {
                    // The three triggers always fire in the order start, reset, finish.
                    GestorComandos.GetGestorComandos().DispararGatilho("IniciarResetarGestoresCompleto");

                    //Espera 10 milisegundos pra poder atualizar o formulário.
                    Thread.Sleep(10);

                    GestorComandos.GetGestorComandos().DispararGatilho("ResetarGestoresCompleto");
                    GestorComandos.GetGestorComandos().DispararGatilho("FinalizarResetarGestoresCompleto");
                }
                else
                {
                    GestorComandos.GetGestorComandos().DispararGatilho("IniciarResetarGestoresSimples");

                    //Espera 10 milisegundos pra poder atualizar o formulário.
                    Thread.Sleep(10);

                    GestorComandos.GetGestorComandos().DispararGatilho("ResetarGestoresSimples");
                    GestorComandos.GetGestorComandos().DispararGatilho("FinalizarResetarGestoresSimples");
                }
            }
            finally
            {
                FormMessage.GetFormMessage().Esconder();
                SymeZa.VSA.VSARuntime.GetRuntime().SetarObjetoComInstancia("ResetandoGestores", false);
            }

            return true;
        }

        #endregion

    }
}
