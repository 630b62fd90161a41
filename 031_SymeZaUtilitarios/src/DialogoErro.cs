/*
 * Gathers the context of a failure (action, stage, extra text, exceptions) into an InformacaoErro
 * and reports it. Every constructor chains into the six-argument one, which builds that record and
 * sets ErroFatal; omitted exceptions become null and the fatal flag defaults to false. Show hands
 * the error to the capture service and the notificator, then, unless the process-wide Silencioso
 * flag is set, wraps it in a NoTreatedUnconformity labelled through translated keys. The private
 * helpers build plain or rich text from the same record, with sections in a fixed order from
 * action to stack trace.
 */
using System;
using System.IO;
using SymeZa.VSA;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using SymeZa.Janelas;
using System.Reflection;
using SymeZa.Versoes;
using SymeZa.Utilitarios;
using SymeZa.Notification;
using SymeZa.Unconformity;
using SymeZa.Unconformity.UMB;
using SymeZa.Unconformity.FrontEnd;
using SymeZa.Globalizacao;

namespace SymeZa.Utilitarios
{
    public class DialogoErro
	{
		#region Constantes
        /// <summary>
        /// Translation keys; both Show overloads pass them through Translator.Translate to label
        /// the three extra-information entries of the unconformity.
        /// </summary>
        public const string MSG_STAGE = "${unconformity_additional_information_labels:msg_stage}";
        public const string MSG_ACTION = "${unconformity_additional_information_labels:msg_action}";
        public const string MSG_OTHERS_INFORMATIONS = "${unconformity_additional_information_labels:msg_others_informations}";
		#endregion

		#region Membros de instância

		private InformacaoErro m_informacaoErro;
        /// <summary>
        /// Static, so one value governs every instance: setting it to true suppresses the
        /// unconformity step of both Show overloads across the whole process.
        /// </summary>
        private static bool m_silencioso = false;
        /// <summary>
        /// Chooses the severity in Show and is passed to the form built by CriarForm.
        /// </summary>
        private bool m_erroFatal = false;

        private SymeZa.Janelas.GestorJanelasCodon m_gestorJanelas;
		#endregion

        #region Construtores e destrutores
        /// <summary>
        /// Overloads differ only in which arguments they fix; missing exceptions are null and
        /// erroFatal is false, and all of them end in the last constructor.
        /// </summary>
        public DialogoErro(String acao, String etapa, String informacoesAdicionais)
            : this(acao, etapa, informacoesAdicionais, false)
        {

        }

        public DialogoErro(String acao, String etapa, String informacoesAdicionais, bool erroFatal)
            : this(acao, etapa, informacoesAdicionais, null, null, erroFatal)
        {

        }

		//----------------------------------------------------------

		public DialogoErro(String acao, String etapa, String informacoesAdicionais, Exception excessao)
            : this(acao, etapa, informacoesAdicionais, excessao, false)
		{

		}

        public DialogoErro(String acao, String etapa, String informacoesAdicionais, Exception excessao, bool erroFatal)
            : this(acao, etapa, informacoesAdicionais, excessao, null, erroFatal)
        {

        }
        //----------------------------------------------------------

        public DialogoErro(String acao, String etapa, String informacoesAdicionais, Exception excessao, Exception[] excessoes)
            : this(acao, etapa, informacoesAdicionais, excessao, excessoes, false)
        {
        }

        /// <summary>
		/// Construtor
		/// </summary>
		public DialogoErro(String acao, String etapa, String informacoesAdicionais, Exception excessao, Exception[] excessoes, bool erroFatal)
		{
            // The record is created here, so InformacaoErro is non-null after any constructor
            // unless a caller later assigns null.
            InformacaoErro= new InformacaoErro(acao, etapa, informacoesAdicionais, excessao, excessoes);

            ErroFatal = erroFatal;
        }
        
		#endregion
		#region Membros de acesso

        public InformacaoErro InformacaoErro
        {
            get
            {
                return m_informacaoErro;
            }
            set
            {
                m_informacaoErro = value;
            }
        }
        public static bool Silencioso
        {
            get
            {
                return m_silencioso;
            }
            set
            {
                m_silencioso = value;
            }
        }

        public bool ErroFatal
        {
            get
            {
                return m_erroFatal;
            }
            set
            {
                m_erroFatal = value;
            }
        }

		#endregion
		#region Métodos

        /// <summary>
        /// Order matters: capture and program notification come first and run even when Silencioso
        /// is true, so a silent error is still recorded and broadcast; only the log step and the
        /// unconformity notification are skipped.
        /// </summary>
        public void Show()
        {
            // ErroFatal true gives Unrecoverable, false gives Recoverable.
            eSeverity gravidade = (ErroFatal) ? eSeverity.Unrecoverable : eSeverity.Recoverable;
            // An open capture (ServicoCapturarErros) collects the error, whether or not it is shown.
            ServicoCapturarErros.GetServico().NotificarErro(this);
            Notificator.GetNotificator().SendProgramNotification(eProgramNotificationType.Error, gravidade, InformacaoErro.Exception, this);
            if (!Silencioso)
            {
                SalvarLogErro();
                // The three entries carry translated labels in the order action, stage, other
                // information; the unconformity goes out through the notificator rather than being
                // shown directly.
                NoTreatedUnconformity error = new NoTreatedUnconformity(InformacaoErro.Exception, this);
                error.AddInformation(Translator.Translate(MSG_ACTION), InformacaoErro.Acao);
                error.AddInformation(Translator.Translate(MSG_STAGE), InformacaoErro.Etapa);
                error.AddInformation(Translator.Translate(MSG_OTHERS_INFORMATIONS), InformacaoErro.InformacoesAdicionais);

                Notificator.GetNotificator().SendUnconformityNotification(error);

                error = null;
            }
        }
        /// <summary>
        /// Unlike Show(), this skips the capture service, the program notification and the log
        /// step, and displays the unconformity directly through a new UnconformityNotification; it
        /// still does nothing when Silencioso is true.
        /// </summary>
        public void Show(bool forcarDialogo)
        {
            if (!Silencioso)
            {
                NoTreatedUnconformity error = new NoTreatedUnconformity(InformacaoErro.Exception, this);
                error.AddInformation(Translator.Translate(MSG_ACTION), InformacaoErro.Acao);
                error.AddInformation(Translator.Translate(MSG_STAGE), InformacaoErro.Etapa);
                error.AddInformation(Translator.Translate(MSG_OTHERS_INFORMATIONS), InformacaoErro.InformacoesAdicionais);

                UnconformityNotification unconformityNotification = new UnconformityNotification();
                unconformityNotification.ShowUnconformity(error);

                error = null;
                unconformityNotification = null;
            }
        }

        /// <summary>
        /// Obtém o icone a partir da string contida no array de recursos
        /// </summary>
        /// <param name="nome">Nome do Icone</param>
        /// <returns>Icone</returns>
        private Icon GetIcone(string nome)
        {
            // Loads the 16x16 icon from the embedded resource with the prefixed name, for example
            // "logs.ico" becomes "SymeZa.Utilitarios.logs.ico".
            Icon icone = new Icon(GetType().Module.Assembly.GetManifestResourceStream("SymeZa.Utilitarios." + nome), 16, 16);
            return icone;
        }
        /// <summary>
        /// Registers a window under the ID "Log" holding a fresh ListaErrosCtrl, then fetches it
        /// back from the manager by that same ID.
        /// </summary>
        private JanelaDockavel CriarJanelaDockavel()
        {
            Control controleListaErros = CriarControleListaErros();
            m_gestorJanelas.CriarJanela("Log", "Log", this.GetIcone("logs.ico"), controleListaErros);
            return m_gestorJanelas.ObterJanelaPeloID("Log", false);
        }
        private Control CriarControleListaErros()
        {
            ListaErrosCtrl listaErros = new ListaErrosCtrl();
            return listaErros;
        }
        /// <summary>
        /// Builds the form text: a header line, the serial number only when it is non-null and
        /// non-empty, the version only when the product was found, a blank line, then seven titled
        /// sections.
        /// </summary>
        private FormDialogoErro CriarForm()
        {
            FormDialogoErro form = new FormDialogoErro(ErroFatal);

            //Inserindo informações de versão
            string resultadoVersao = "";
            string numeroDeSerie = VSARuntime.GetRuntime().ObterInstanciaObjeto("NumeroDeSerie") as string;
            VersaoProduto versao = GestorVersoes.GetGestorVersoes().BuscarVersaoProduto("zentato");
            if (versao != null)
            {
                // Example: Versao 3, Revisao 2 and Compilacao 15 give "3.2.15".
                resultadoVersao += versao.Versao + "." + versao.Revisao + "." + versao.Compilacao;
            }
            form.RTFBox.Text = "Problemas ao executar o Zentato! \n";
            if (numeroDeSerie != null && numeroDeSerie != "")
            {
                form.RTFBox.Text += "Número de Série: " + numeroDeSerie + "\n";
            }
            if (resultadoVersao != "")
            {
                form.RTFBox.Text += "Versão: " + resultadoVersao + "\n";
            }
            form.RTFBox.Text += "\n";
            AdicionarTexto(form, "Ação", InformacaoErro.Acao);
            AdicionarTexto(form, "Etapa", InformacaoErro.Etapa);
            AdicionarTexto(form, "Informações Adicionais", InformacaoErro.InformacoesAdicionais);
            AdicionarTexto(form, "Excessão", InformacaoErro.Excessao);
            AdicionarTexto(form, "Excessões Associadas", InformacaoErro.Excessoes);
            AdicionarTexto(form, "Assemblies Carregados", InformacaoErro.AssembliesCarregados);
            AdicionarTexto(form, "StackTrace", InformacaoErro.StackTrace);

            // Appending leaves the caret at the end; resetting the selection to 0 and scrolling
            // brings the box back to the top.
            form.RTFBox.SelectionStart = 0;
            form.RTFBox.SelectionLength = 0;
            form.RTFBox.ScrollToCaret();

            return form;
        }

        /// <summary>
        /// Remembers the text length before appending so the title can be selected by offset and
        /// coloured blue; with 40 characters present and titulo "Etapa", characters 40 to 44 are
        /// selected. Each section ends with a blank line.
        /// </summary>
        private void AdicionarTexto(FormDialogoErro form, string titulo, string mensagem)
        {
            int tam = form.RTFBox.Text.Length;
            form.RTFBox.AppendText(titulo + ":" + "\n");
            
            form.RTFBox.Select(tam, (titulo).Length);
            form.RTFBox.SelectionColor = System.Drawing.Color.Blue;
            form.RTFBox.AppendText(mensagem);
            form.RTFBox.AppendText("\n");
            form.RTFBox.AppendText("\n");
        }

        /// <summary>
        /// Same seven sections and order as CriarForm, without colour; every "\n" is turned into
        /// "\r\n" at the end, so "Ação:\nX\n\n" becomes "Ação:\r\nX\r\n\r\n".
        /// </summary>
        private string ObterLogErro()
        {
            string str = "";

            str += "Ação:" + "\n" + InformacaoErro.Acao + "\n\n";
            str += "Etapa:" + "\n" + InformacaoErro.Etapa + "\n\n";
            str += "Informações Adicionais:" + "\n" + InformacaoErro.InformacoesAdicionais + "\n\n";
            str += "Excessão:" + "\n" + InformacaoErro.Excessao + "\n\n";
            str += "Excessões Associadas:" + "\n" + InformacaoErro.Excessoes + "\n\n";
            str += "Assemblies Carregados:" + "\n" + InformacaoErro.AssembliesCarregados + "\n\n";
            str += "StackTrace:" + "\n" + InformacaoErro.StackTrace + "\n\n";

            str = str.Replace("\n", "\r\n");

            return str.ToString();
        }

        /// <summary>
        /// Deletes the file at the fixed path if it exists and returns otherwise; Show calls this
        /// for each non-silent error.
        /// </summary>
        private void SalvarLogErro()
        {
            FileInfo arquivo = new FileInfo("c:\\LOGERROS.DAT");
            if (!arquivo.Exists)
            {
                return;
            }
            else
            {
                arquivo.Delete();
            }
        }
        private void SalvarLogErro(DirectoryInfo pasta)
        {
            // File name is the current time in the invariant culture as day-month-year,
            // underscore, hour-minute-second-hundredths, plus ".txt".
            string strNomeArquivo = DateTime.Now.ToString(@"dd-MM-yy_hh-mm-ss-ff", DateTimeFormatInfo.InvariantInfo) + ".txt";
            FileInfo arquivo = new FileInfo(pasta.FullName + @"/" + strNomeArquivo);

            SalvarLogErro(arquivo);
        }
        private void SalvarLogErro(FileInfo arquivo)
        {
        }
        /// <summary>
        /// Returns only the first line of the file, or null when the file is empty; the file must
        /// exist, since FileMode.Open does not create it.
        /// </summary>
        private string ObterStringDoArquivo(FileInfo arquivo)
        {
            FileStream fs = new FileStream(arquivo.FullName, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            string strValorCampo = sr.ReadLine();
            sr.Close();
            fs.Close();

            return strValorCampo;
        }

		#endregion
	}
}
