/*
 * Checks a recorded folder tree: the folder must exist and every recorded file below it must still
 * match its stored digest. Files on disk that are not in the record are ignored.
 */
using System;
using System.IO;

namespace SymeZa.MD5
{
	[Serializable]
	public class RegistroPastaMD5 : IRegistroMD5
	{
		public RegistroPastaMD5()
		{
		}

		private string m_pasta;
		public string Pasta
		{
			get { return m_pasta; }
			set { m_pasta = value; }
		}

		private RegistroMD5Colecao m_filhos;
		public RegistroMD5Colecao Filhos
		{
			get { return m_filhos; }
			set { m_filhos = value; }
		}

		public bool EstaOK(string pastaBase)
		{
			string nomePasta = pastaBase + Pasta;

			if (!Directory.Exists(nomePasta))
			{
				return false;
			}

			return Varrer(this, pastaBase);
		}

		/// <summary>
		/// Nested folders are walked here directly, so only the top folder's existence is tested;
		/// null children match neither branch and are skipped.
		/// </summary>
		public bool Varrer(RegistroPastaMD5 pastas, string pastaBase)
		{
			bool resposta = true;
			for (int i = 0; i < pastas.Filhos.Count; i++)
			{
				if (pastas.Filhos[i] is RegistroArquivoMD5)
				{
					if (!((RegistroArquivoMD5)pastas.Filhos[i]).EstaOK(pastaBase))
					{
						return false;
					}
				}
				else if (pastas.Filhos[i] is RegistroPastaMD5)
				{
					resposta = resposta && Varrer((RegistroPastaMD5)pastas.Filhos[i], pastaBase);
				}
			}
			return resposta;
		}
	}
}
