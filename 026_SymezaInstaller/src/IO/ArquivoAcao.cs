using System;
using System.Security.Cryptography;
using System.Text;

namespace Symeza.Installer.IO
{
	/// <summary>
	/// Acoes sobre os arquivos do pacote de instalacao, sobre o zip do SymeZa (035). A senha de um
	/// zip vem do nome do arquivo que ele guarda, como nos pacotes do MelreNia: o MD5 do nome em
	/// minusculas, invertido. ObterSenhaArquivoZip guarda a senha para o proximo Descompactar.
	/// </summary>
	public class ArquivoAcao
	{
		private static string m_senha;

		public static string ObterSenhaArquivoZip(string arquivo)
		{
			char[] invertido = arquivo.ToLower().ToCharArray();
			Array.Reverse(invertido);
			using (MD5 md5 = MD5.Create())
			{
				m_senha = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(new string(invertido))));
			}
			return m_senha;
		}

		public static bool Descompactar(string arquivoCompactado, string pastaDestino, bool sobrescrever)
		{
			return SymeZa.Zip.Descompactar(arquivoCompactado, pastaDestino, sobrescrever, m_senha);
		}
	}
}
