/*
 * Opens an XmlTextReader on a manifest file. It returns null when the file does not exist, or when
 * opening throws, in which case an error dialog is shown. A static name table is shared by the
 * readers when it is set.
 */
using SymeZa.Utilitarios;
using System;
using System.IO;
using System.Xml;

namespace SymeZa.AddIns.XML
{
	public class XmlReaderFactory
	{
		///<value>
		///Warning: not thread safe
		///</value>
		static XmlNameTable xnt = null;

		public XmlReaderFactory()
		{
		}

		public XmlTextReader Fabricar(string arquivo)
		{

            if (!File.Exists(arquivo))
            {
                return null;
            }

			try 
			{
                XmlTextReader reader;
                // While xnt is null each reader gets its own name table instead of sharing one.
                if (xnt == null)
                {
                    reader = new XmlTextReader(arquivo);
                }
                else
                {
                    reader = new XmlTextReader(arquivo, xnt);
                }
                // A null XmlResolver keeps the reader from fetching external DTDs or entities
                // named in the file.
                reader.XmlResolver = null;
                return reader;
			}
			catch(Exception e) 
			{
                new DialogoErro("Carregando " + arquivo + "...", null, null, e).Show();
                return null;
			}
		}
	}
}
