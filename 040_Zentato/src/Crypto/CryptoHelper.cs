namespace Crypto
{
	using System;
	using System.IO;
	using System.Reflection.Emit;
	using System.Security.Cryptography;
	using System.Text;
	using g;
	using CryptoConfig = Config.CryptoConfig;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Security.Cryptography.Xml;
	internal static class CryptoHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static String EncryptText(String text, String systemKey)
		{
			Byte[] iv = new Byte[32];
			Buffer.BlockCopy(CryptoConfig.KeyBytes(), 0, iv, 0, CryptoConfig.KeyBytes().Length);

			Byte[] key = new Byte[16];
			Buffer.BlockCopy(CryptoConfig.InitVectorBytes(), 0, key, 0, CryptoConfig.InitVectorBytes().Length);

			Aes aes = CryptoConfig.CreateAes(systemKey);

			ICryptoTransform encryptor = aes.CreateEncryptor(iv, key);
			Byte[] encrypted;

			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
				{
					using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
					{
						streamWriter.Write(text);
					}
					encrypted = memoryStream.ToArray();
				}
			}

			return Convert.ToBase64String(encrypted);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static String DecryptText(String cipherText, String systemKey)
		{
			String result = String.Empty;
			Byte[] iv = Convert.FromBase64String(cipherText);

			Byte[] key = new Byte[32];
			Buffer.BlockCopy(CryptoConfig.KeyBytes(), 0, key, 0, CryptoConfig.KeyBytes().Length);

			Byte[] dataDecrypted = new Byte[16];
			Buffer.BlockCopy(CryptoConfig.InitVectorBytes(), 0, dataDecrypted, 0, CryptoConfig.InitVectorBytes().Length);

			Aes aes = CryptoConfig.CreateAes(systemKey);

			ICryptoTransform decryptor = aes.CreateDecryptor(key, dataDecrypted);

			using (MemoryStream memoryStream = new MemoryStream(iv))
			{
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
				{
					using (StreamReader streamReader = new StreamReader(cryptoStream))
					{
						result = streamReader.ReadToEnd();
					}
				}
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Byte[] EncryptToBytes(String text)
		{
			Byte[] encrypted;
			Byte[] iv = new Byte[32];
			Buffer.BlockCopy(CryptoConfig.KeyBytes(), 0, iv, 0, CryptoConfig.KeyBytes().Length);

			Byte[] key = new Byte[16];
			Buffer.BlockCopy(CryptoConfig.InitVectorBytes(), 0, key, 0, CryptoConfig.InitVectorBytes().Length);

			using (Aes aes = Aes.Create(g.u.cr(870)))
			{
				aes.Mode = CipherMode.ECB;
				aes.Key = Encoding.UTF8.GetBytes(g.u.cr(894).PadRight(32, 'P'));

				ICryptoTransform encryptor = aes.CreateEncryptor(iv, key);

				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
					{
						using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
						{
							streamWriter.Write(text);
						}
						encrypted = memoryStream.ToArray();
					}
				}
			}

			return encrypted;
		}
	}
}
