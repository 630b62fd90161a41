namespace Zentato.BDataCryptography.Extensions
{
	using System;
	using System.Reflection.Emit;
	using System.Xml;
	using System.Xml.XPath;
	using System.Xml.Linq;
	using Zentato.BData;
	using Zentato.BData.LinqToXml;
	using Zentato.BDataCryptography;
	using Config;
	using g;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Security.Cryptography;
	using System.Security.Cryptography.Xml;
	using Zentato.BDataCryptography.Exceptions;
	using Zentato.BDataCryptography.Util;
	public static class ExtensionMethodsBDataCrypto
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XmlDocument ToXmlDocument(this XDocument xDocument)
		{
			XmlDocument xmlDocument = new XmlDocument();
			using (XmlReader xmlReader = xDocument.CreateReader())
			{
				xmlDocument.Load(xmlReader);
			}

			XDeclaration xdeclaration = xDocument.Declaration;
			if (xdeclaration != null)
			{
				XmlDeclaration newChild = xmlDocument.CreateXmlDeclaration(xdeclaration.Version, xdeclaration.Encoding, xdeclaration.Standalone);
				xmlDocument.InsertBefore(newChild, xmlDocument.FirstChild);
			}
			return xmlDocument;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveToXml(this XmlDocument xmlDoc, String pathToSave)
		{
			xmlDoc.Save(pathToSave);
		}
	}
}
