using System;
using System.IO;
using SymeZa.VSA;
using SymeZa.VSA.Objetos;

namespace SymeZa.AddIns.Codons
{
	/// <summary>
	/// Summary description for NomeArquivoCodon.
	/// </summary>
	
	[IDClasseCodon("NomeArquivo")]
	public class NomeArquivoCodon:CodonAbstrato,ICodonObjeto
	{
		[XMLAtributoString("arquivo","")]
		string m_arquivo;

		public NomeArquivoCodon(
			)
		{
		}

		public string Arquivo
		{
			get
			{
				return m_arquivo;
			}
		}

		public string NomeArquivoResolvido
		{
			get
			{
				return Objeto as string;
			}
		}

		#region ICodonObjeto Members

		public object Objeto
		{
			get
			{
				return ObterNomeArquivo(Arquivo);
			}
		}

		#endregion
		public string ObterNomeArquivo(string arquivo)
		{
			return ObterNomeArquivo(arquivo, AddIn.Arquivo);
		}

        /// <summary>
        /// Monta caminho baseado no "arquivo" e no "caminhoBase". 
        /// </summary>
        /// <param name="arquivo">
        /// Quando arquivo for totalmente qualificado retorna ele mesmo.
        /// Caso o arquivo comece com "%ident%", ident deve ser uma variavel setada no VSA. 
        /// e o caminho relativo apos ele retorna relativo a variavel.
        /// Por exemplo "%SymeZa.AddIns.ADDINSPATH%minhaDllPublica.dll" monta o caminho pasta do vsa mais o arquivo relativo.
        /// </param>
        /// <param name="caminhoBase">
        /// Caminho do arquivo dao manifest.
        /// </param>
        /// <returns>
        /// Um caminho absoluto
        /// </returns>
		public static string ObterNomeArquivo(string arquivo, string caminhoBase)
		{
            // Handles the "%var%rest" form. partes[1] is the variable name and partes[2] the
            // remainder. A leading backslash is dropped so Path.Combine does not treat the
            // remainder as rooted. With fewer than two '%', partes[2] does not exist.
            if (arquivo.StartsWith("%"))
            {
                string[] partes = arquivo.Split('%');
                object obj = VSARuntime.GetRuntime().ObterInstanciaObjeto(partes[1]);

                if (obj != null && obj is string)
                {
                    string caminho = obj as string;

                    string caminhoRelativo;
                    if (partes[2].StartsWith("\\"))
                    {
                        caminhoRelativo = partes[2].Substring(1, partes[2].Length - 1);
                    }
                    else
                    {
                        caminhoRelativo = partes[2];
                    }

                    return Path.Combine(caminho, caminhoRelativo);
                }
            }
			// caminhoBase is the manifest file path, so its directory is taken here.
			return Path.Combine(Path.GetDirectoryName(caminhoBase),arquivo);
		}
	}
	
}
