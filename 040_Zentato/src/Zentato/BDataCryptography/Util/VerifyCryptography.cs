namespace Zentato.BDataCryptography.Util
{
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.Xml;
	using System.Xml.Linq;
	using System.Linq;
	using Crypto;
	using System.Runtime.CompilerServices;
	using System.Reflection.Emit;
	using System.Security;
	using System.Security.Cryptography.Xml;
	using Zentato.BData;
	using Zentato.BData.LinqToXml;
	using Zentato.BDataCryptography;
	using Zentato.BDataCryptography.Exceptions;
	using Zentato.BDataCryptography.Extensions;
	public static class VerifyCryptography
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Boolean IsCryptography(String file)
		{
			XDocument xDocument = new XDocument();
			try
			{
				if (IsEncryptedXml(file))
				{
					using (StreamReader streamReader = new StreamReader(file, true))
					{
						xDocument = XDocument.Load(streamReader);
					}
					var elements = xDocument.ToXmlDocument().DocumentElement.ChildNodes.OfType<XmlElement>().ToList<XmlElement>();
					return elements.Any(element => element.Name == g.u.cr(994));
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Boolean IsEncryptedXml(String file)
		{
			try
			{
				using (var reader = new StreamReader(file))
				{
					var s = reader.ReadLine() + reader.ReadLine();
					return s.Contains(g.u.cr(942));
				}
			}
			catch
			{ }
			return false;
		}
	}
}
