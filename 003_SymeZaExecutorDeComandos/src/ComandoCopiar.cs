/*
 * Copies one file, or a directory's files and optionally its whole subtree, from Origem to
 * Destino. Every path ends in CopiarArquivos(FileInfo, string), which creates the target folder
 * and offers a retry dialog when the file is in use. Any failure sets m_ocorreuFalha, and Executar
 * returns its negation.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace SymeZa.ExecutorDeComandos
{
	/// <summary>
	/// Comando que copia arquivos
	/// </summary>
	public class ComandoCopiar : ComandoIOAbstrato
	{
		/// <summary>
		/// Only ever set to true, so once a failure is recorded the instance keeps reporting
		/// failure.
		/// </summary>
		private bool m_ocorreuFalha;
				
		public override bool Executar()
		{
			try{
                if(File.Exists(Origem)){
                    CopiarArquivos(Origem, Destino);
                    return !m_ocorreuFalha;
                }
				
				// A directory copies its own files first, and copies its subfolders only when
				// Recursivo is set.
				if(Directory.Exists(Origem))
				{
					DirectoryInfo dirOrigem = new DirectoryInfo(Origem);
					
					// Copia arquivo do Root da origem para o destino
					CopiarArquivos(dirOrigem, Destino);
					
					// Verifica se vai copiar diretórios também
					if (Recursivo) {
						// Copia os subdiretórios com todo seu conteúdo
						CopiarDiretorios(dirOrigem, Destino);
					}
                }
                else {
                    m_ocorreuFalha = true;
                    throw new Exception("Origem não existe: " + Origem);
                }
			}catch(Exception e) {
				throw e;
			}
			return !m_ocorreuFalha;
		}
		
        /// <summary>
        /// With file true, destino is taken as a file path and only its parent folder is created; a
        /// folder that already exists is left as is.
        /// </summary>
        private void CriarDiretorio(string destino, bool file = false)
		{
			try{
                if(file)
	                destino = Path.GetDirectoryName(destino);
                Directory.CreateDirectory(destino);
			}catch(Exception e) {
				m_ocorreuFalha = true;
                throw new Exception("Não foi possível criar o diretório: " + destino, e);
			}
		}
		
		private void CopiarArquivos(string origem, string destino)
		{
			CopiarArquivos(new FileInfo(origem), destino);
		}

        private void CopiarArquivos(DirectoryInfo diretorio, string destino)
		{
			CriarDiretorio(destino);
			
			// Copia os arquivos do diretório origem para o destino
			foreach(FileInfo fi in diretorio.GetFiles())
			{
				CopiarArquivos(fi, destino);
			}
		}
		
		private void CopiarArquivos(FileInfo arquivo, string destino)
		{
            // The name check ignores case. If destino already ends with the file's name, e.g.
            // C:\App\a.dll for a.dll, it is cut to C:\App so the copy lands at C:\App\a.dll.
            if(string.Compare(Path.GetFileName(destino), arquivo.Name, true) == 0) {
				destino = Path.GetDirectoryName(destino);
			}

			CriarDiretorio(destino);
			try{
				CopiarArquivo(arquivo, destino);	

			} catch(IOException ioEx) {

                // Any IOException is treated as the target being in use. Yes retries the whole
                // step by recursion, and No marks failure and rethrows.
                string txtMsgErro = string.Format("O arquivo\r\n{0}\r\nnão pôde ser substituído por estar em uso.\r\nFeche os programas que possam estar usando-o.\r\n\r\nDeseja tentar copiar o arquivo novamente? Clicando em Não, pode tornar seu programa corrompido. \r\n\r\nInformação Técnica:\r\n{1}", destino, ioEx.ToString());
				DialogResult dr = MessageBox.Show(txtMsgErro, "Copiando arquivos", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

				if(dr == DialogResult.No) {
					m_ocorreuFalha = true;
					throw ioEx;
				} else { 
					CopiarArquivos(arquivo, destino);
				}
                
			} catch(Exception e) {
				m_ocorreuFalha = true;
				throw e;
			}
		}

        private void CopiarArquivo(FileInfo arquivo, string destino)
        {
            string destinoFinal = Path.Combine(destino, arquivo.Name);
            // Without Sobrescrever an existing target is skipped and counts as success. With it,
            // attributes are reset to Normal first so a read-only target can be replaced.
            if (File.Exists(destinoFinal))
            {
                if (!Sobrescrever)
                    return;
                File.SetAttributes(destinoFinal, FileAttributes.Normal);
            }
            File.Copy(arquivo.FullName, destinoFinal, Sobrescrever);
            Application.DoEvents();
        }
		
		private void CopiarDiretorios(DirectoryInfo origem, string destino)
		{
            // Depth-first: each subfolder's files go to a same-named folder under destino before
            // its own children are handled.
            foreach (DirectoryInfo dir in origem.GetDirectories()) {
				Application.DoEvents();
                CopiarArquivos(dir, Path.Combine(destino, dir.Name));
                CopiarDiretorios(dir, Path.Combine(destino, dir.Name));
            }		
		}
	}
}
