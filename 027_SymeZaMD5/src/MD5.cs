/*
 * Computes MD5 digests of byte arrays or files, optionally hashing a file followed by an extra
 * key, and turns digests into hex strings. All methods share one static hash provider, so every
 * call reuses that single instance.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace SymeZa.MD5
{
	public class MD5
	{
		public MD5()
		{
		}

		private static MD5CryptoServiceProvider cripto = new MD5CryptoServiceProvider();

		public static byte[] CalcularMD5(byte[] bytes)
		{
			return cripto.ComputeHash(bytes);
		}

		public static byte[] CalcularMD5(string arquivo)
		{
			Stream arquivoStream = File.OpenRead(arquivo);
			byte[] md5 = cripto.ComputeHash(arquivoStream);
			arquivoStream.Close();
			return md5;
		}

		public static byte[] CalcularMD5(string arquivo, string chaveAdicional)
		{
			Stream arquivoStream = File.OpenRead(arquivo);
			BinaryReader arquivoLeitor = new BinaryReader(arquivoStream);
			// The whole file is read into memory; a length above Int32.MaxValue makes
			// Convert.ToInt32 throw OverflowException.
			byte[] conteudo = arquivoLeitor.ReadBytes(Convert.ToInt32(arquivoStream.Length));
			MemoryStream arquivoNovo = new MemoryStream();
			arquivoNovo.Write(conteudo, 0, conteudo.Length);
			StreamWriter escritor = new StreamWriter(arquivoNovo);
			escritor.Write(chaveAdicional);
			escritor.Flush();
			// The hash covers the file followed by the key (UTF-8, no BOM).
			arquivoNovo.Position = 0;
			byte[] md5 = cripto.ComputeHash(arquivoNovo);
			arquivoNovo.Close();
			arquivoLeitor.Close();
			arquivoStream.Close();
			return md5;
		}

		public static string CalcularStringMD5(byte[] bytes)
		{
			return ConvertToString(CalcularMD5(bytes));
		}

		public static string CalcularStringMD5(string arquivo)
		{
			return ConvertToString(CalcularMD5(arquivo));
		}

		private static string ConvertToString(byte[] bytes)
		{
			StringBuilder md5CodeStringBuilder = new StringBuilder(32);

			// Reads exactly the first 16 bytes, the size of an MD5 digest; a shorter array throws
			// IndexOutOfRangeException.
			for (int i = 0; i < 16; i++)
			{
				md5CodeStringBuilder.Append(bytes[i].ToString("X"));
			}

			return md5CodeStringBuilder.ToString();
		}
	}
}
