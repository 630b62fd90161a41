namespace Zentato.BDataCryptography
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection.Emit;
	using CryptoConfig = Config.CryptoConfig;
	using g;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Xml;
	using System.Text;
	using System.Xml;
	using System.Xml.Linq;
	using Zentato.BData;
	using Zentato.BData.LinqToXml;
	using Zentato.BDataCryptography;
	using Zentato.BDataCryptography.Exceptions;
	using Zentato.BDataCryptography.Extensions;
	using Zentato.BDataCryptography.Util;
	using Crypto;
	public class DecryptFileXml
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DecryptSaveFromXml(String pathOriginalFile, String pathNewFile = null, String systemKey = null)
		{
			if (!File.Exists(pathOriginalFile))
			{
				return;
			}
			XmlDocument xml = null;
			List<CryptographyException> ListException = new List<CryptographyException>();
			try
			{
				var file = (pathNewFile == null ? pathOriginalFile : pathNewFile);
				xml = DecryptSave(pathOriginalFile, ref ListException, systemKey: systemKey);
				xml.SaveToXml(file);
			}
			catch (Exception exception)
			{
				ListException.Add(new CryptographyException(exception.Message, pathOriginalFile));
			}

			if (ListException.Count > 0)
			{
				throw new CryptographyException(ListException);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static XmlDocument DecryptSave(String fileName, ref List<CryptographyException> elementExceptionList, String systemKey = null)
		{
			Boolean isOldCryptography = false;
			List<CryptographyException> exceptionList = new List<CryptographyException>();
			XDocument xDocument;
			using (StreamReader streamReader = new StreamReader(fileName, Encoding.UTF8, true))
			{
				xDocument = XDocument.Load(streamReader);
			}

			XmlDocument xmlDocument = xDocument.ToXmlDocument();
			List<XmlElement> list = xmlDocument.DocumentElement.ChildNodes.OfType<XmlElement>().ToList<XmlElement>();
			list.ForEach(
				(XmlElement element) =>
				{
					try
					{
						EncryptedData elementEncryptedData = new EncryptedData();
						elementEncryptedData.LoadXml(element);
						elementEncryptedData.EncryptionMethod.KeyAlgorithm = CryptoHelper.DecryptText(elementEncryptedData.EncryptionMethod.KeyAlgorithm, systemKey);
						EncryptedXml.ReplaceElement(element, elementEncryptedData, false);
					}
					catch (Exception exception)
					{
						exceptionList.Add(new CryptographyException(exception.Message, fileName));
					}
				}
			);
			elementExceptionList = exceptionList;
			EncryptedXml encryptedXml = new EncryptedXml(xmlDocument);
			encryptedXml.AddKeyNameMapping(CryptoHelper.EncryptText(CryptoConfig.BuildKeyName(systemKey), systemKey), CryptoConfig.CreateSymmetricAlgorithm(systemKey));

			try
			{
				encryptedXml.DecryptDocument();
			}
			catch
			{
				if (String.IsNullOrEmpty(systemKey))
					throw;
				DecryptSaveOldCryptography(xmlDocument, systemKey);
				isOldCryptography = true;
			}
			finally
			{
				encryptedXml.ClearKeyNameMappings();
			}

			if (isOldCryptography && !String.IsNullOrEmpty(systemKey))
				xmlDocument = DecryptSave(fileName, ref elementExceptionList, systemKey: null);
			return xmlDocument;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Stream DecryptToStream(String fileName)
		{
			var file = new MemoryStream();
			List<CryptographyException> ListException = new List<CryptographyException>();
			try
			{
				var xml = DecryptSave(fileName, ref ListException);
				xml.Save(file);
				file.Flush();
				file.Position = 0;
			}
			catch (Exception exception)
			{
				ListException.Add(new CryptographyException(exception.Message, fileName));
			}
			if (ListException.Count > 0)
			{
				throw new CryptographyException(ListException);
			}
			return file;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void DecryptSaveOldCryptography(XmlDocument xmlDocument, String systemKey)
		{
			List<XmlElement> list = xmlDocument.DocumentElement.ChildNodes.OfType<XmlElement>().ToList<XmlElement>();
			list.ForEach(delegate(XmlElement element)
			{
				try
				{
					EncryptedData elementEncryptedData = new EncryptedData();
					elementEncryptedData.LoadXml(element);
					elementEncryptedData.EncryptionMethod.KeyAlgorithm = CryptoHelper.EncryptText(elementEncryptedData.EncryptionMethod.KeyAlgorithm, systemKey);
					EncryptedXml.ReplaceElement(element, elementEncryptedData, false);
				}
				catch
				{ }
			}
			);
		}
	}
}
