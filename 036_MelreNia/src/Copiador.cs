/*
 * Copies files from a network share to a local folder and checks each one against an expected MD5
 * hash. Callers add relative paths with their expected hashes through the shared instance, then
 * call Copiar. Copiar walks the list and raises an event when each file starts, finishes or fails,
 * and one final event with the byte total. It writes an empty "done" marker file in the
 * destination only when no file failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SymeZa.MD5;


namespace MelreNia
{
    public class Copiador
    {
        #region Atributos
        /// <summary>
        /// Set by Cancelar and checked before each file. Copiar resets it when it starts.
        /// </summary>
        private bool m_cancelar = false;
        /// <summary>
        /// Sum of the sizes of the source files copied in the current run. Each size is cast to int
        /// before it is added.
        /// </summary>
        private int m_totalBytes;
        private static Copiador m_copiador;
        /// <summary>
        /// Keys are relative paths with backslashes; values are their expected hashes.
        /// </summary>
        private Dictionary<string, string> m_itens = new Dictionary<string, string>();
        #endregion


        #region Propriedades
        public Dictionary<string, string> Itens
        {
            get { return m_itens; }
            set { m_itens = value; }
        }
        #endregion


        #region Construtores
        private Copiador()
        {
        }
        #endregion


        #region Metodos Estaticos
        /// <summary>
        /// Creates the instance on the first call and returns that same one afterwards, so its
        /// items and event handlers are shared by every caller.
        /// </summary>
        public static Copiador GetCopiador()
        {
            if (m_copiador == null)
                m_copiador = new Copiador();

            return m_copiador;
        }
        #endregion


        #region Eventos
        public event IniciarDownloadArquivoHandler AoIniciarCopiaArquivo;

        public event ConcluirDownloadArquivoHandler AoConcluirCopiaArquivo;

        public event ConcluirDownloadHandler AoConcluirCopia;

        public event FalharDownloadHandler AoFalharCopia;
        #endregion


        #region Metodos Publicos
        public void AdicionarArquivo(string md5, string arquivo)
        {
            try
            {
                // Normalizing first makes "a/b.txt" and "a\b.txt" the same key. Adding a key that
                // already exists makes Add throw, and the path becomes the message of the wrapping
                // exception.
                m_itens.Add(arquivo.Replace("/", "\\"), md5);
            }
            catch (Exception ex)
            {
                throw new Exception(arquivo, ex);
            }
        }

        /// <summary>
        /// Takes effect only at the next file boundary. Copiar then returns false without raising
        /// AoConcluirCopia or writing the marker.
        /// </summary>
        public void Cancelar()
        {
            m_cancelar = true;
        }

        public bool Copiar(string nomeComputador, string destino)
        {
            m_cancelar = false;
            m_totalBytes = 0;

            // For example, "PC1" gives \\PC1\dorneVo.
            string enderecoMelreNiaLocal = Path.Combine(@"\\" + nomeComputador, @"dorneVo");
            string origem = null;
            string caminhoParcial = null;
            string caminhoCompleto = null;
            string md5 = null;
            bool houveFalha = false;

            foreach (string nomeArquivo in m_itens.Keys)
            {
                if (m_cancelar)
                    return false;

                md5 = m_itens[nomeArquivo];
                origem = Path.Combine(enderecoMelreNiaLocal, nomeArquivo);
                caminhoParcial = Path.Combine(destino, nomeArquivo);
                // Directory part of the relative name with forward slashes, so "bin\x.dll" gives
                // "bin". It is passed to the event handlers.
                caminhoCompleto = Path.GetDirectoryName(nomeArquivo).Replace("\\", "/");

                if (AoIniciarCopiaArquivo != null)
                   AoIniciarCopiaArquivo(new ItemDownloader(origem, caminhoCompleto));

                try
                {
                    // Throwing inside the try sends a mismatch down the same path as any copy
                    // error.
                    if (MD5.CalcularStringMD5(origem) != md5)
                    {
                        throw new Exception("MD5 do arquivo de origem difere do encontrado no servidor do Contoso Sync.");
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(caminhoParcial));
                    File.Copy(origem, caminhoParcial, true);

                    FileInfo fileInfo = new FileInfo(origem);
                    m_totalBytes += (int)fileInfo.Length;

                    if (AoConcluirCopiaArquivo != null)
                        AoConcluirCopiaArquivo(new ItemDownloader(origem, caminhoCompleto));
                }
                catch (Exception ex)
                {
                    // A failure doesn't stop the loop; the remaining files are still attempted.
                    houveFalha = true;

                    if (AoFalharCopia != null)
                        AoFalharCopia(new ItemDownloader(origem, caminhoCompleto), ex);
                }
            }
            
            // Any failed file suppresses the marker, so its presence means every listed file was
            // copied.
            if (!houveFalha)
            {
                string arquivoDone = Path.Combine(destino, "done");

                if (File.Exists(arquivoDone))
                    File.Delete(arquivoDone);

                File.WriteAllText(arquivoDone, string.Empty);
            }
            
            // Raised even when some files failed.
            if(AoConcluirCopia != null)
                AoConcluirCopia(m_totalBytes);

            // Returns true whether or not files failed; only a cancellation returns false.
            return true;
        }
        #endregion
    }
}
