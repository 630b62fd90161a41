/*
 * Shows a small progress window that loads the command file named by the first argument, runs its
 * commands in order, logs each step to a temp file and then closes itself. OnShown drives the run
 * once the window appears, and ExecutarComandos loops over the commands. A shared failure flag
 * decides which later commands still run, and on close it sets the process exit code to -1.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Generic;

namespace SymeZa.ExecutorDeComandos {

	/// <summary>
	/// Janela que mostra o progresso da execução dos comandos
	/// </summary>
	public partial class frmPrincipal : Form {
		#region Campos
		private bool m_ocorreuFalha = false;
        private string m_logFile;
        private string[] m_parametros;
		#endregion

		#region Construtor

		public frmPrincipal(params string[] parametros) {
			InitializeComponent();
            this.Icon = new Icon(Properties.Resources.boot, 16, 16);
            // The name includes the time to the second, so runs started within the same second
            // share one log.
            m_logFile = Path.Combine(Path.GetTempPath(), "pec_" + DateTime.Now.ToString("yyMMdd_HHmmss"));
            Parametros = parametros;
            Show();
		}

        public string[] Parametros {
            get { return m_parametros; }
            set { m_parametros = value; }
        }
        #endregion


        #region Eventos genericos

		protected override void OnShown(EventArgs e) {			
			base.OnShown(e);
			// Lets the window paint before the blocking run starts.
			Application.DoEvents();

            if(Parametros.Length > 0) {
                if(File.Exists(Parametros[0])) {
                    ExecutarComandos(Parametros[0]);
                }else{
                    throw new Exception("Arquivo de comandos não existe.");
                }
			}else{
				throw new Exception("É necessário um arquivo de comandos.");
			}			
			// Close is posted instead of called, so it runs after OnShown returns; an exception
			// thrown above skips it.
			BeginInvoke(new MethodInvoker(Close));
		}

        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);
            if(m_ocorreuFalha) {
                Environment.ExitCode = -1;
            }
        } 
		#endregion

        private void RegistrarStatus(string texto) {
            // Each call appends one line and creates the file on the first write.
            File.AppendAllText(m_logFile, texto + "\r\n");
        }

        private void ExecutarComandos(string arquivo) {
            m_ocorreuFalha = false;
            List<ComandoAbstrato> comandos = null;

            try {
                ComandoFactory fabrica = new ComandoFactory();
                ComandosExecucao execucao = fabrica.Fabricar(arquivo);

                comandos = execucao.Comandos;
                Text = execucao.Titulo;
            }catch(Exception e) {
                m_ocorreuFalha = true;
                throw new Exception("Não foi possível carregar o arquivo de comandos.", e);
            }

            pgbBarra.Maximum = comandos.Count;

            for(int i = 0; i < comandos.Count; i++) {
                Application.DoEvents();
                // A command runs if it opts into running after a failure or if nothing has failed
                // yet. The flag is never cleared inside the loop, so once it is set, every later
                // command with ExecutarEmCasoDeFalha false is skipped.
                if(comandos[i].ExecutarEmCasoDeFalha || !m_ocorreuFalha) {
                    try{
                        if(comandos[i] is ComandoCopiar) {
                            ComandoCopiar c = comandos[i] as ComandoCopiar;
                            RegistrarStatus("Copiando: \"" + c.Origem + "\" para \"" + c.Destino + "\"");
                        }else if(comandos[i] is ComandoExecutarArquivo) {
                            ComandoExecutarArquivo e = comandos[i] as ComandoExecutarArquivo;
                            RegistrarStatus("Executando: \"" + e.Arquivo + "\"");
                        }else if(comandos[i] is ComandoDeletar) {
                            ComandoDeletar d = comandos[i] as ComandoDeletar;
                            RegistrarStatus("Deletando: \"" + d.Destino + "\"");
                        }else {
                            RegistrarStatus("Executando...");                         
                        }
                    
                        Application.DoEvents();
                        m_ocorreuFalha |= !comandos[i].Executar();
                        // The bar advances only when Executar returns without throwing, so skipped
                        // or throwing commands leave it short. For example, three commands where
                        // the second throws and the third opts out end at 1 of 3.
                        pgbBarra.Value += 1;

                    }catch(Exception ex) {
                        m_ocorreuFalha = true;
                        RegistrarStatus("Erro " + comandos[i].ToString() + " \r\n " + ex.ToString());
                    }
                }
            }
        }
    }
}
