/*
 * Entry point that builds the commands from the XML file named by the first argument. When
 * progress display is requested it hands them to frmPrincipal; otherwise it runs them directly on
 * the current thread. ExecutarComandos reads the shared m_comandosExecucao, so Main must fill it
 * first.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Symeza.Cryptography;

namespace SymeZa.ExecutorDeComandos {

    /// <summary>
    /// Executa os comandos definidos no arquivo xml recebido como parâmetro.
    /// </summary>
    static class Program {

        static ComandosExecucao m_comandosExecucao;

        [STAThread]
        static void Main(params string[] parametros) {
            Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
            System.Threading.Thread.Sleep(1000);

            // With no argument there is no command file, so startup fails at once.
            if(parametros.Length == 0) {
                throw new Exception("Erro ao executar arquivo de comandos");
            }

            ComandoFactory fabrica = new ComandoFactory();
            m_comandosExecucao = fabrica.Fabricar(parametros[0]);

            if(m_comandosExecucao != null && m_comandosExecucao.MostrarProgresso) {
                Application.Run(new frmPrincipal(parametros));
            }else{
                ExecutarComandos(parametros[0]);
            }
        }

       private static void ExecutarComandos(string arquivo) {
			bool ocorreuFalha = false;
			bool ocorreuExcecao = false;
			if(!File.Exists(arquivo)){
				throw new Exception("Arquivo de comandos não existe.");
			}

            if(m_comandosExecucao == null)
                return;

            for (int i = 0; i < m_comandosExecucao.Comandos.Count; i++) {
                // Once any command fails, later commands run only if their ExecutarEmCasoDeFalha
                // is true. An exception counts as a failure and is caught so the loop continues.
                if (m_comandosExecucao.Comandos[i].ExecutarEmCasoDeFalha || !ocorreuFalha) {
                    try{
                        if (!m_comandosExecucao.Comandos[i].Executar())
                            ocorreuFalha = true;
                    }
                    catch(Exception) {
                        ocorreuFalha = true;
                        ocorreuExcecao = true;
                    }
				}
			}

            // A plain false result is not reported; only an exception from some command makes the
            // run end with an exception.
            if (ocorreuExcecao)
                throw new Exception("Erro ao executar arquivo de comandos");
		}
    }
}
