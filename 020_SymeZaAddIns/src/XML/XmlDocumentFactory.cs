using System;
using System.IO;
using System.Xml;
using SymeZa.Utilitarios;

namespace SymeZa.AddIns.XML
{
	public class XmlDocumentFactory
	{
		public XmlDocumentFactory()
		{
		}

		/// <summary>
		/// The document's BaseURI is the path as given (the add-in keeps it as its Arquivo). Returns
		/// null when the file is missing, or after showing an error dialog when it cannot be read.
		/// </summary>
		public XmlDocument Fabricar(string arquivo)
		{
			if (!File.Exists(arquivo))
			{
				return null;
			}
			try
			{
				using (StreamReader texto = new StreamReader(arquivo))
				{
					XmlTextReader reader = new XmlTextReader(arquivo, texto);
					reader.XmlResolver = null;
					XmlDocument documento = new XmlDocument();
					documento.Load(reader);
					return documento;
				}
			}
			catch (Exception e)
			{
				new DialogoErro("Carregando " + arquivo + "...", null, null, e).Show();
				return null;
			}
		}
	}
}
