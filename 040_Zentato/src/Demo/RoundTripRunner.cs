namespace Demo
{
	using System;
	using System.Reflection.Emit;
	using Config;
	using g;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Xml;
	using Zentato.BData;
	using Zentato.BData.LinqToXml;
	using Zentato.BDataCryptography;
	using Zentato.BDataCryptography.Exceptions;
	using Zentato.BDataCryptography.Extensions;
	using Zentato.BDataCryptography.Util;
	using Crypto;
	internal class RoundTripRunner
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Main(string[] args)
		{
			try
			{
				String fileToEncrypt = g.u.cr(0);
				String fileEncrypted = g.u.cr(78);
				String fileDecrypted = g.u.cr(160);
				String key = g.u.cr(242);
				EncryptFileXml.EncryptSaveToXml(fileToEncrypt, fileEncrypted, key);
				DecryptFileXml.DecryptSaveFromXml(fileEncrypted, fileDecrypted, key);
			}
			catch (CryptographyException exception)
			{
				exception.ListException.ForEach(exceptionItem => Console.WriteLine(exceptionItem.Message + g.u.cr(976) + exceptionItem.FileName));
				Console.Read();
			}
			catch (Exception exception1)
			{
				Console.WriteLine(exception1.Message);
				Console.Read();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RoundTripRunner()
		{
		}
	}
}
