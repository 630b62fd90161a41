/*
 * Runs an updater executable after checking that it exists and that the SymezaUp.exe next to it
 * passes MelreNiaValido. If the file is missing or the check fails, it shows a translated error
 * and ends the application. A relative executable path is first resolved against the application's
 * startup folder, and the resolved path is written back to CaminhoExecutavel. It also holds
 * helpers that send unconformity notifications and build a language argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SymeZa.AddIns.Codons;
using SymeZa.Comando.Atalhos;
using SymeZa.Notification;
using SymeZa.Unconformity;
using SymeZa.VSA;
using SymeZa.Globalizacao;

namespace SymeZa.Comando
{
    [IDClasseCodon("ComandoAtualizarZentato")]
    public class ComandoAtualizarZentatoCodon : ComandoExecutarAplicacaoCodon
    {
        public ComandoAtualizarZentatoCodon()
        {
            
        }

        /// <summary>
        /// Accepts the updater only if SymezaUp.exe, next to the executable, declares an assembly
        /// attribute whose text contains "SymezaAttribute". Any failure to read or load it counts
        /// as invalid.
        /// </summary>
        private bool MelreNiaValido()
        {
            try
            {
                // The folder is taken from the already resolved CaminhoExecutavel, so
                // ExecutarComando must resolve the path before calling this check.
                string pasta = Path.GetDirectoryName(Path.GetFullPath(CaminhoExecutavel));
                pasta = Path.Combine(pasta, "SymezaUp.exe");

                byte[] data = File.ReadAllBytes(pasta);
                // Loading from bytes lets the assembly's attributes be read. Any load failure
                // lands in the catch and counts as invalid.
                Assembly a = Assembly.Load(data);

                foreach (object o in a.GetCustomAttributes(true))
                {
                    Attribute attr = o as Attribute;
                    if (attr != null)
                    {
                        if (attr.ToString().IndexOf("SymezaAttribute") >= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        protected override object ExecutarComando()
        {
            // Verifica se o executavel existe
            bool existeExecutavel = File.Exists(CaminhoExecutavel);
            
            // Verifica se o executavel existe com condição de startup.
            if (!existeExecutavel)
            {
                // Application.StartupPath is rooted, so on a later run Path.Combine returns the
                // stored path unchanged and does not prefix it again.
                CaminhoExecutavel = Path.Combine(Application.StartupPath, CaminhoExecutavel);
                existeExecutavel = File.Exists(CaminhoExecutavel);
            }

            // Se passou pelas verificações, executa o comando...
            if (existeExecutavel && MelreNiaValido())
            {
                base.ExecutarComando();
            }
            else
            {
                MessageBox.Show(Translator.Translate("${messages_update_common:msg_text_melreNia_not_found}"), Translator.Translate("${messages_update_common:msg_title_update}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed check ends the whole application, not just this command. The process is
                // killed after Exit is requested.
                Application.Exit();
                Process.GetCurrentProcess().Kill();
            }

            // The result is null on both paths, so callers cannot tell from the return value
            // whether the update started.
            return null;
        }
        
        private void ShowDefaultUnconformity(Exception e)
        {
            Notificator.GetNotificator().SendUnconformityNotification(new NoTreatedUnconformity(e, this));
        }

        private void ShowCanceledProcessUnconformity(string executavel, System.ComponentModel.Win32Exception e)
        {
            Notificator.GetNotificator().SendUnconformityNotification(new CanceledProcessUserUnconformity(executavel, e, this));
        }

        private string ObterIdiomaAtual()
        {
            // Language ids PT and ES map to "por" and "esp", and anything else keeps "ing". For
            // example, ES gives "idioma=esp " with a trailing space, ready to be joined with
            // further arguments.
            string retorno = "ing";

            Idioma idioma = SymeZa.Globalizacao.GestorIdiomas.GetGestorIdiomas().IdiomaAtual;
            
            if (idioma.MesmoId("PT"))
            {
                retorno = "por";
            }
            else if (idioma.MesmoId("ES"))
            {
                retorno = "esp";
            }

            return "idioma=" + retorno + " ";
        }
    }
}
