using System.Xml;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns.XML;

namespace SymeZa.AddIns
{
	/// <summary>
	/// Puts an element of the manifest's "extensoes" into the tree. Its "id" is a path under the
	/// parent ("Host/Comandos/Abrir" creates the missing levels); its name is the id of the codon
	/// class that the extension builds, except for "link", which stands for the extension at its
	/// "caminho". Nested elements are the extension's children, kept in their order.
	/// </summary>
	internal class ExtensaoFactory
	{
		private const string LINK = "link";
		private const string ID = "id";
		private const string CAMINHO = "caminho";

		private AddIn m_addIn;
		private Extensao m_root;

		internal ExtensaoFactory(AddIn addIn, Extensao root)
		{
			m_addIn = addIn;
			m_root = root;
		}

		private AddIn AddIn
		{
			get { return m_addIn; }
		}

		private Extensao Root
		{
			get { return m_root; }
		}

		/// <summary>
		/// Null when the element has no id. An extension that another manifest created already keeps
		/// its codon.
		/// </summary>
		internal Extensao Fabricar(XmlNode xml)
		{
			string id = XMLUtil.ObterAtributo(xml, ID);
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}
			string caminhoLink = string.Compare(xml.Name, LINK, true) == 0 ? XMLUtil.ObterAtributo(xml, CAMINHO) : null;

			Extensao extensao = new ExtensaoProvedor(AddIn, Root, true, caminhoLink).Prover(id);
			SerializerAddIn.NodoParaObjeto(extensao, TipoCodonPool.GetTipoCodonPool().ObterTipoCodon(extensao.GetType()), xml);
			if (!(extensao is Link))
			{
				if (extensao.CodonBox == null)
				{
					extensao.CodonBox = new CodonBox(AddIn, extensao, xml);
				}
				new ExtensaoColecaoFactory(AddIn, extensao).Fabricar(xml);
				extensao.Filhos.Ordenar();
			}
			extensao.Parent.Filhos.Ordenar();
			return extensao;
		}
	}
}
