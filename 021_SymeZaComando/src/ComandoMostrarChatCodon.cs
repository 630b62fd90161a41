/*
 * Starts the chat program given by the "executavelChat" attribute after the VSA runtime expands
 * any variables in that path. It returns true when the process starts. On any exception it sends a
 * NotificacaoErroAoCarregarChat unconformity notification and returns false.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Comando.Notificacoes;
using SymeZa.Notification;
using SymeZa.VSA;

namespace SymeZa.Comando
{
    [IDClasseCodon("ComandoMostrarChat")]
    public class ComandoMostrarChatCodon : ComandoAbstrato
    {
        #region Atributos

        [XMLAtributoString("executavelChat", null, false)]
        private string m_executavelChat;
        private string ExecutavelChat
        {
            get { return m_executavelChat; }
            set { m_executavelChat = value; }
        }

        #endregion
        
        public ComandoMostrarChatCodon()
        {
            
        }

        #region Sobreposicoes:

        protected override object ExecutarComando()
        {
            string runDir = Application.StartupPath;
            
            // The raw attribute can hold VSA variables, so the path is expanded here before it is
            // used as the process file name.
            string local = SymeZa.VSA.VSARuntime.GetRuntime().ProcessarVariaveisVSA(ExecutavelChat);
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = local;
                p.Start();
                return true;
            }
            catch (Exception e)
            {
                // The failure is reported through the notificator, not thrown, so callers see only
                // the false result.
                NotificacaoErroAoCarregarChat notificacao = new NotificacaoErroAoCarregarChat(this, e);
                Notificator.GetNotificator().SendUnconformityNotification(notificacao);
                return false;
            }
        }

        #endregion
    }
}
