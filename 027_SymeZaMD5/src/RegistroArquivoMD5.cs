/*
 * Stores a file's path relative to a base folder and its expected digest, and checks that the file
 * on disk still hashes to it.
 */
using System;

namespace SymeZa.MD5
{
	[Serializable]
	public class RegistroArquivoMD5 : IRegistroMD5
	{
		public RegistroArquivoMD5()
		{
		}

		private string m_arquivo;
		public string Arquivo
		{
			get { return m_arquivo; }
			set { m_arquivo = value; }
		}

		private byte[] m_md5 = new byte[16];
		public byte[] Md5
		{
			get { return m_md5; }
			set { m_md5 = value; }
		}

		public bool EstaOK(string pastaBase)
		{
			// Plain concatenation, so Arquivo must keep its leading separator, as the factory
			// stores it.
			string caminhoCompleto = pastaBase + Arquivo;

			if (!System.IO.File.Exists(caminhoCompleto))
			{
				return false;
			}

			byte[] md5AtualArquivo = MD5.CalcularMD5(caminhoCompleto);
			
			for (int i = 0; i < m_md5.Length; i++)
			{
				if (Md5[i] != md5AtualArquivo[i])
				{
					return false;
				}
			}

			return true;
		}
	}
}
