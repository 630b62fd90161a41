namespace Zentato.BDataCryptography.Util
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Reflection.Emit;
	using System.Text;
	using System.Xml.Linq;
	using Zentato.BData;
	using Zentato.BData.LinqToXml;
	using Zentato.BDataCryptography;
	using CryptoConfig = Config.CryptoConfig;
	using g;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Xml;
	using Zentato.BDataCryptography.Exceptions;
	using Zentato.BDataCryptography.Extensions;
	public class ConvertOldBDataToCryptography
	{
		public static Int32 countGroup;
		public static Int32 countModel;
		public static Int32 limit = 10;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ConvertToCryptography(String file)
		{
			FileInfo fileInfo = new FileInfo(file);
			if (!File.Exists(file) || !CryptoConfig.SupportedExtensions().Contains(fileInfo.Extension))
				return;
			
			if (CryptoConfig.PlainXmlExtensions().Contains(fileInfo.Extension))
			{
				if (VerifyCryptography.IsCryptography(file))
				{
					DecryptFileXml.DecryptSaveFromXml(file);
				}
				XDocumentSerializer.Convert(file, file);
				return;
			}
			if (IsGroupFile(fileInfo.Extension) || IsModelFile(fileInfo.Extension))
			{
				if (VerifyCryptography.IsCryptography(file))
					return;
				DecryptIfExistOldCryptography(file);
				EncryptFileXml.EncryptSaveToXml(file);
			}
			else
			{
				if (VerifyCryptography.IsCryptography(file))
				{
					DecryptFileXml.DecryptSaveFromXml(file);
				}
				XDocumentSerializer.Convert(file, file);
			}
			if (fileInfo.Extension == g.u.cr(806))
				countGroup++;

			if (fileInfo.Extension == g.u.cr(822))
				countModel++;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Boolean IsGroupFile(String Extension)
		{
			return Extension == g.u.cr(838) && countGroup < limit;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Boolean IsModelFile(String Extension)
		{
			return Extension == g.u.cr(854) && countModel < limit;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ResetCounter()
		{

			countGroup = 0;
			countModel = 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ConvertToCryptography(String file, String systemKey)
		{
			FileInfo fileInfo = new FileInfo(file);
			if (!File.Exists(file) || !CryptoConfig.SupportedExtensions().Contains(fileInfo.Extension))
				return;
			DecryptIfExistOldCryptography(file);
			EncryptFileXml.EncryptSaveToXml(file, systemKey: systemKey);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void DecryptIfExistOldCryptography(String filename)
		{
			XDocument document = new XDocument();
			XDocumentDeserializer deserializer = new XDocumentDeserializer();

			Boolean isOldCryptography = true;
			var bdataReader = new BDataReader();
			using (System.IO.Stream stream = File.OpenRead(filename))
			{
				try
				{
					if (bdataReader.IsOldBDataType(stream, Encoding.UTF8))
					{
						stream.Seek(0, System.IO.SeekOrigin.Begin);
						document = deserializer.Deserialize(stream, Encoding.UTF8);
					}
					else
					{
						isOldCryptography = false;
					}
				}
				catch
				{
					isOldCryptography = false;
				}
			}
			if (isOldCryptography)
				document.Save(filename);
		}
	}
}
