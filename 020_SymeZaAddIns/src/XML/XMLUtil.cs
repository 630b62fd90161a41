using System.Xml;

namespace SymeZa.AddIns.XML
{
	/// <summary>
	/// Lookups in the manifests; names compare without regard to case.
	/// </summary>
	internal class XMLUtil
	{
		private XMLUtil()
		{
		}

		/// <summary>
		/// The first child element of that name, or null.
		/// </summary>
		internal static XmlElement ObterElemento(XmlNode pai, string nome)
		{
			if (pai == null)
			{
				return null;
			}
			foreach (XmlNode filho in pai.ChildNodes)
			{
				if (filho is XmlElement && string.Compare(filho.Name, nome, true) == 0)
				{
					return filho as XmlElement;
				}
			}
			return null;
		}

		/// <summary>
		/// The attribute's value, or null when the node has no such attribute.
		/// </summary>
		internal static string ObterAtributo(XmlNode nodo, string nome)
		{
			if (nodo == null || nodo.Attributes == null)
			{
				return null;
			}
			foreach (XmlAttribute atributo in nodo.Attributes)
			{
				if (string.Compare(atributo.Name, nome, true) == 0)
				{
					return atributo.Value;
				}
			}
			return null;
		}
	}
}
