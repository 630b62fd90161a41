/*
 * Starts the program in Arquivo with Parametros as its arguments and can block until it exits.
 * Start errors are passed on to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SymeZa.ExecutorDeComandos
{
	/// <summary>
	/// Comando que executa um arquivo
	/// </summary>
	public class ComandoExecutarArquivo : ComandoAbstrato
	{
		private bool m_esperarEncerramento = true;
		private string m_arquivo;
		private string m_parametros;
		
		 public override bool Executar()
		{
			bool executar = base.Executar();
			try{
				Process processo = new Process();
				ProcessStartInfo startInfo = new ProcessStartInfo(Arquivo, Parametros);
				processo.StartInfo = startInfo;
				startInfo.WindowStyle = ProcessWindowStyle.Normal;
				// The working directory is the program's own folder, so relative paths it uses
				// resolve beside it.
				startInfo.WorkingDirectory = Path.GetDirectoryName(Arquivo);
				startInfo.CreateNoWindow = false;
				try{
				 	processo.Start();
					if (EsperarEncerramento) {
						processo.WaitForExit();
					}
				}finally{
					// Close only frees the handle; when EsperarEncerramento is false, the started
					// process keeps running.
					processo.Close();
				}
			}catch(Exception e){
				executar = false;
				throw e;
			}
			// This is reached only on success, so the result is the base value, true.
			return executar;
		}

        public bool EsperarEncerramento
        {
            get { return m_esperarEncerramento; }
            set { m_esperarEncerramento = value; }
        }

        public string Arquivo
        {
            get { return m_arquivo; }
            set { m_arquivo = value; }
        }

        public string Parametros
        {
            get { return m_parametros; }
            set { m_parametros = value; }
        }
    }
}
