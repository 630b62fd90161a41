/*
 * Builds a record tree for a file or folder under a base folder, hashing each file and recursing
 * into folders. Paths outside the base, or missing from disk, give null.
 */
using System.IO;

namespace SymeZa.MD5
{
	public class RegistroMD5Factory
	{
		public RegistroMD5Factory()
		{
		}
		
		public IRegistroMD5 Fabricar(string caminho, string pastaBase)
		{
			if (caminho.Length < pastaBase.Length)
			{
				return null;
			}

			// Case-insensitive prefix check; the stored path is the remainder, e.g. base C:\app
			// and path C:\app\bin\a.dll give \bin\a.dll.
			if (string.Compare(caminho.Substring(0, pastaBase.Length), pastaBase, true) != 0)
			{
				return null;
			}

			if (File.Exists(caminho))
			{
				return Fabricar_RegistroArquivoMD5(caminho, pastaBase);
			}
			else if (Directory.Exists(caminho))
			{
				return Fabricar_RegistroPastaMD5(caminho, pastaBase);
			}

			return null;
		}

		private IRegistroMD5 Fabricar_RegistroArquivoMD5(string caminho, string pastaBase)
		{
			RegistroArquivoMD5 regArquivoMD5 = new RegistroArquivoMD5();
			regArquivoMD5.Arquivo = caminho.Substring(pastaBase.Length);
			regArquivoMD5.Md5 = MD5.CalcularMD5(caminho);
			return regArquivoMD5;
		}

		private IRegistroMD5 Fabricar_RegistroPastaMD5(string caminho, string pastaBase)
		{
			RegistroPastaMD5 regPastaMD5 = new RegistroPastaMD5();
			regPastaMD5.Pasta = caminho.Substring(pastaBase.Length);
			regPastaMD5.Filhos = VarrerPasta(caminho, pastaBase);
			return regPastaMD5;
		}

		/// <summary>
		/// Subfolders are added before files; a child whose path is gone by the time Fabricar
		/// checks it is added as null.
		/// </summary>
		private RegistroMD5Colecao VarrerPasta(string pastaPath, string pastaBase)
		{
			RegistroMD5Colecao colecao = new RegistroMD5Colecao();
			string[] pastas = Directory.GetDirectories(pastaPath);
			foreach (string pasta in pastas)
			{
				colecao.Add(Fabricar(pasta, pastaBase));
			}
			string[] arquivos = Directory.GetFiles(pastaPath);
			foreach (string arquivo in arquivos)
			{
				colecao.Add(Fabricar(arquivo, pastaBase));
			}
			return colecao;
		}
	}
}
