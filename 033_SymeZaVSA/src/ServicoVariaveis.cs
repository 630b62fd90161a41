using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using SymeZa.VSA.Objetos;

namespace SymeZa.VSA
{
    /// <summary>
    /// Variaveis
    /// </summary>
    public static class ServicoVariaveis
    {
        /// <summary>
        /// Processa as variáveis no valor e retorna a string processada
        /// </summary>
        public static string ProcessarVariaveis(string valor, IProvedorObjetosInstancia provedor, Hashtable sobrecarga)
        {
            // Nulo ?
            if (valor == null)
                return "";

            // Faz uma copia
            string processado = valor;

            // Encontra o iMenor
            int iMenor = processado.IndexOf("%");
            // Each pair of % marks delimits a candidate name. For example, "%pasta%\x" with pasta
            // = "C:" gives "C:\x".
            int iMaior = processado.IndexOf("%", iMenor + 1);

            // When a name is not resolved, its closing % becomes the next opening one, so "50% de
            // %x%" still reaches x.
            string nome;
            // The loop runs while an opening % comes before a closing one. Text with fewer than
            // two % marks is returned unchanged.
            while (iMenor >= 0 && iMenor < iMaior)
            {
                // Incrementa
                iMenor++;

                // Possível variavel encontrada
                nome = processado.Substring(iMenor, iMaior - iMenor);

                object obj = null;
                // Overrides are looked up by the lower-cased name, so their keys must be stored in
                // lower case. Overrides win over the provider.
                if( sobrecarga != null && nome != null )
                    obj = sobrecarga[nome.ToLower()];

                // Obtem o objeto no provedor do solido
                if (obj == null && provedor != null)
                    obj = provedor.ObterInstanciaObjeto(nome);

                // Obteve ?
                if (obj != null)
                {
                    // Substiui e redefine o iMenor para procurar mais uma vez o mesmo iMenor
                    processado = processado.Replace("%" + nome + "%", obj.ToString());
                    // Every occurrence of the variable is replaced, and the scan restarts from the
                    // first %. A substituted value that contains % marks is scanned again.
                    iMenor = processado.IndexOf("%");
                }
                else // Nao Obteve
                {
                    // Incrementa o iMenor
					// Atualiza
					iMenor = iMaior;
                }

                // Atualiza iMaior
                iMaior = processado.IndexOf("%", iMenor + 1);
            }

            return processado;
        }

		/// <summary>
		/// Obtem o valor com a proxima variável
		/// </summary>
		public static string ObterValorComVariavelVSA( string valor , IProvedorObjetosInstancia provedor , Hashtable sobrecarga , List<string> excecoes )
		{
			// Se é um caminho absoluto
			if( Path.IsPathRooted( valor ) )
				return ProcessarValorComVariavelVSA( valor , provedor , sobrecarga );
			
			// ----------------------
			// Procura se tem alguma variavel que possui esse valor

			// Obtem a variavel
			string valorProcessado = ObterVariavelVSA( valor , provedor , sobrecarga , excecoes );

			// Obteve ?
			if( valorProcessado != null )
				return valorProcessado;
			// ----------------------

			// Nao obteve nada, retorna o mesmo
			return valor;
		}

		// Obtem o valor com a proxima variável, mas em caso de um caminho absoluto 
		private static string ProcessarValorComVariavelVSA( string valor , IProvedorObjetosInstancia provedor , Hashtable sobrecarga )
		{
			// Null
			if( valor == null )
				return null;

			// Processa
			string valorProcessado = Path.GetFullPath( valor );
			
			// Separa as partes
			string[] partes = valor.Split( new char[] { '\\' , '/' } );
			
			// Se tem alguma coisa
			if( partes.Length > 0 )
			{
				// Inicia no ultimo e procura pela maior profundidade
				// no caminho
				for( int iProfundidade = partes.Length - 1 ; iProfundidade >= 0 ; iProfundidade-- )
				{
					// Obtem a partir da profundidade
					string profundidadeAtual = ObterCaminhoProfundidade( partes , iProfundidade );

					// Obteve a profundidade ?
					if( profundidadeAtual != null )
					{
						// Procura a variavel
						string variavel = ObterVariavelVSA( profundidadeAtual , provedor , sobrecarga , null );

						// Obteve algo ?
						if( variavel == null )
							continue;
						else
						{
							// Substitui
							int i = System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(valorProcessado, profundidadeAtual, System.Globalization.CompareOptions.IgnoreCase);
							// Replaces the first case-insensitive occurrence of the matched prefix
							// inside the full path with the variable name.
							valorProcessado = valorProcessado.Remove(i, profundidadeAtual.Length);
							valorProcessado = valorProcessado.Insert(i, variavel);

							// Saindo
							break;
						}
					}
				}
			}

			// Paths are tried deepest first. For "C:\A\B" the candidates are "C:\A\B", then
			// "C:\A", then "C:", and only the first match is replaced.
			return valorProcessado;
		}

		// Obtem o caminho na profundidade requerida
		private static string ObterCaminhoProfundidade( string[] partes , int profundidade )
		{
			// Null
			if( partes == null || profundidade < 0 )
				return null;

			// Nao tem?
			if( partes.Length <= 0 )
				return null;

			// Comeca
			string retorno = "";

			// Percorre
			for( int index = 0 ; index <= profundidade ; index++ )
			{
				// Parts are always joined with a backslash, even when the input used forward
				// slashes.
				if( index > 0 )
					retorno += "\\" + partes[index];
				else
					retorno = partes[index];
			}

			return retorno;
		}

		// Obtem a proxima variável com esse valor, na arvore de objetos VSA
		// Excecoesé uma variavel da lista que pode ser ignorada no caso que
		// esta encontrando o valor de uma mesma variavel
		private static string ObterVariavelVSA( string valor , IProvedorObjetosInstancia provedor , Hashtable sobrecarga , List<string> excecoes )
		{
			// Sem valor? sem retorno
			if( valor == null )
				return null;

			// Cria lista caso não tenha
			if( excecoes == null )
				excecoes = new List<string>();

			// Retorno
			string retorno = null;

			// Sobrecarga não nula ?
			if( sobrecarga != null)
			{
				// Obtem o valor
				retorno = sobrecarga[valor] as string;

				// Tem valor ?
				if( !string.IsNullOrEmpty(retorno) )
                    retorno = "%" + retorno + "%";

				// Retorna
				return retorno;
			}

			// -------------
			if( provedor != null )
			{
				// Procura pelo "mais recente", que vem no final do array
				for( int i = provedor.Objetos.List.Count - 1 ; i >= 0 ; i-- )
				{
					// Lista
					ObjetoAbstrato objeto = provedor.Objetos.List[i];

					// String ?
					string s = objeto.Instancia as string;

					// Se a string não é null e for igual ao valor
					if( s != null && string.Compare(valor , s , true ) == 0 )
					{
						// Teste das excessões ------------
						// Achou a excecao ?
						bool achouExcecao = false;
						// A matching object whose Id is listed in excecoes is skipped, so a
						// variable is not resolved to itself.
						foreach( string excecao in excecoes )
						{
							if( excecao.Equals( objeto.Id , StringComparison.OrdinalIgnoreCase ) )
							{
								// Marca e para o for
								achouExcecao = true;
								break;
							}
						}
						// Achou ?
						if (achouExcecao)
						{
							// Enontrou mas eh a excecao vai embora
							achouExcecao = false;
							// The search moves on to older objects.
							continue;
						}

						// É aqui! É aqui! Ponto! É aqui!
						retorno = "%" + objeto.Id + "%";

						// Para o for
						break;
					}
				}
			}

			// Null when nothing matched. When sobrecarga is non-null, only sobrecarga is consulted
			// and the provider is ignored.
			return retorno;
		}
	}
}
