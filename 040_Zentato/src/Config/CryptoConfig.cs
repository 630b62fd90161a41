namespace Config
{
	using System;
	using System.IO;
	using System.Reflection.Emit;
	using System.Runtime.CompilerServices;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Xml;
	using System.Text;
	using Zentato.BData;
	using Zentato.BData.LinqToXml;
	using Zentato.BDataCryptography;
	using Zentato.BDataCryptography.Exceptions;
	using Zentato.BDataCryptography.Extensions;
	using Zentato.BDataCryptography.Util;
	using Crypto;
	using g;
	internal static class CryptoConfig
	{
		private static String initVectorText;
		private static String keyText;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CryptoConfig()
		{
			initVectorText = g.u.cr(696);
			keyText = g.u.cr(732);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static String[] SupportedExtensions()
		{
			return new String[] { g.u.cr(266), g.u.cr(282), g.u.cr(300), g.u.cr(322), g.u.cr(338) };
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static String[] PlainXmlExtensions()
		{
			return new String[] { g.u.cr(364), g.u.cr(382), g.u.cr(404) };
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Byte[] InitVectorBytes()
		{
			return Encoding.ASCII.GetBytes(initVectorText.PadRight(16, 'F'));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal static Byte[] KeyBytes()
		{
			return Encoding.ASCII.GetBytes(keyText.PadRight(32, 'G'));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static SymmetricAlgorithm CreateSymmetricAlgorithm(String systemKey)
		{
			Aes aes = Aes.Create(g.u.cr(430));
			aes.Mode = CipherMode.ECB;
			aes.KeySize = 128;
			aes.Key = CryptoHelper.EncryptToBytes(BuildKeyName(systemKey));
			return aes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static String BuildKeyName(String systemKey)
		{
			return g.u.cr(454) + systemKey;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Aes CreateAes(String systemKey)
		{
			Aes aes = Aes.Create(g.u.cr(494));
			aes.Mode = CipherMode.ECB;
			aes.KeySize = 128;
			aes.Key = CryptoHelper.EncryptToBytes(BuildKeyName(systemKey));
			return aes;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static String DataAlgorithmUri()
		{
			return g.u.cr(518);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static String KeyAlgorithmUri()
		{
			return g.u.cr(608);
		}
	}
}
