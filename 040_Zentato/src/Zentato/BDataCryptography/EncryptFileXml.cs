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
	public class EncryptFileXml
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EncryptSaveToXml(String pathOriginalFile, String pathNewFile = null, String systemKey = null)
		{
			if (VerifyCryptography.IsCryptography(pathOriginalFile) || !File.Exists(pathOriginalFile))
			{
				return;
			}
			XmlDocument xml = null;
			List<CryptographyException> elementExceptionList = new List<CryptographyException>();
			var file = (pathNewFile == null ? pathOriginalFile : pathNewFile);
			XDocument xDocument;
			try
			{
				using (StreamReader streamReader = new StreamReader(pathOriginalFile, Encoding.UTF8, true))
				{
					xDocument = XDocument.Load(streamReader);
				}
				xml = xDocument.ToXmlDocument();
				Aes aesKey = CryptoConfig.CreateAes(systemKey);
				EncryptedXml encryptedXml = new EncryptedXml();
				XmlElement xmlElement = xml.DocumentElement;
				xmlElement.SetAttribute(g.u.cr(766), g.u.cr(800));
				List<XmlElement> list = xmlElement.ChildNodes.OfType<XmlElement>().ToList<XmlElement>();
				for (Int32 i = 0; i < list.Count<XmlElement>(); i++)
				{
					try
					{
						EncryptedData encryptedData = new EncryptedData();
						encryptedData.EncryptionMethod = new EncryptionMethod(CryptoConfig.DataAlgorithmUri());
						encryptedData.EncryptionMethod.KeyAlgorithm = CryptoHelper.EncryptText(encryptedData.EncryptionMethod.KeyAlgorithm, systemKey);

						Byte[] encrypkey = EncryptedXml.EncryptKey(aesKey.Key, CryptoConfig.CreateSymmetricAlgorithm(systemKey));
						EncryptedKey encryptedKey = new EncryptedKey();
						encryptedKey.CipherData = new CipherData(encrypkey);
						encryptedKey.EncryptionMethod = new EncryptionMethod(CryptoConfig.KeyAlgorithmUri());
						encryptedKey.EncryptionMethod.KeyAlgorithm = CryptoHelper.EncryptText(encryptedKey.EncryptionMethod.KeyAlgorithm, systemKey);

						KeyInfoName keyInfoName = new KeyInfoName();
						keyInfoName.Value = CryptoHelper.EncryptText(CryptoConfig.BuildKeyName(systemKey), systemKey);
						encryptedKey.KeyInfo.AddClause(keyInfoName);

						XmlElement elementToEncrypt = list[i];
						Byte[] bytesToEncrypt = Encoding.UTF8.GetBytes(list[i].OuterXml);
						Byte[] encryptedValue = encryptedXml.EncryptData(bytesToEncrypt, aesKey);

						encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));
						encryptedData.CipherData.CipherValue = encryptedValue;

						EncryptedXml.ReplaceElement(elementToEncrypt, encryptedData, false);
					}
					catch (Exception exception)
					{
						elementExceptionList.Add(new CryptographyException(exception.Message, pathOriginalFile));
					}
				}
				xml.SaveToXml(file);
			}
			catch (XmlException)
			{ }
			catch (Exception exception)
			{
				elementExceptionList.Add(new CryptographyException(exception.Message, pathOriginalFile));
			}

			if (elementExceptionList.Count > 0)
			{
				throw new CryptographyException(elementExceptionList);
			}
		}
	}
}
