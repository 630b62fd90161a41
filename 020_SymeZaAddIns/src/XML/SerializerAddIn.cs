using System.Collections.Generic;
using System.Xml;
using SymeZa.AddIns.Codons;

namespace SymeZa.AddIns.XML
{
	/// <summary>
	/// Fills an object's fields from the attributes of its XML element.
	/// </summary>
	internal class SerializerAddIn
	{
		private SerializerAddIn()
		{
		}

		/// <summary>
		/// A field marked XMLAtributoString takes the attribute's text, an XMLAtributoArrayString
		/// field the comma-separated items of it (trimmed, empty ones dropped); an absent attribute
		/// gives the default value, and an absent required one throws.
		/// </summary>
		internal static void NodoParaObjeto(object objeto, TipoCodon tipo, XmlNode nodo)
		{
			for (int i = 0; i < tipo.Fields.Count; i++)
			{
				FieldBox campo = tipo.Fields[i];
				if (campo.XMLAtributoString != null)
				{
					XMLAtributoStringAttribute atributo = campo.XMLAtributoString;
					campo.FieldInfo.SetValue(objeto, Str.Intern(ObterValor(nodo, atributo.Nome, atributo.ValorDefault, atributo.EhRequerido)));
				}
				else
				{
					XMLAtributoArrayStringAttribute atributo = campo.XMLAtributoArrayString;
					campo.FieldInfo.SetValue(objeto, Separar(ObterValor(nodo, atributo.Nome, atributo.ValorDefault, atributo.EhRequerido)));
				}
			}
		}

		private static string ObterValor(XmlNode nodo, string nome, string valorDefault, bool ehRequerido)
		{
			string valor = XMLUtil.ObterAtributo(nodo, nome);
			if (valor == null && ehRequerido)
			{
				throw new XmlException("O elemento <" + nodo.Name + "> não tem o atributo obrigatório \"" + nome + "\"");
			}
			return valor ?? valorDefault;
		}

		private static string[] Separar(string valor)
		{
			if (valor == null)
			{
				return null;
			}
			List<string> itens = new List<string>();
			foreach (string item in valor.Split(','))
			{
				if (item.Trim() != "")
				{
					itens.Add(Str.Intern(item.Trim()));
				}
			}
			return itens.ToArray();
		}
	}
}
