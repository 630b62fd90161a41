using System;
using System.Reflection;

namespace SymeZa.AddIns {
	/// <summary>
	/// Marks a string[] field that takes a comma-separated XML attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class XMLAtributoArrayStringAttribute : Attribute {
		private string m_nome;
		private string m_valorDefault;
		private bool m_ehRequerido;
		#region Construtores...
		public XMLAtributoArrayStringAttribute(string nome, string valorDefault, bool ehRequerido) {
			m_nome = Str.Intern(nome);
			m_valorDefault = Str.Intern(valorDefault);
			m_ehRequerido = ehRequerido;
		}
		public XMLAtributoArrayStringAttribute(string nome, string valorDefault) : this(nome, valorDefault, false) {
		}
		public XMLAtributoArrayStringAttribute(string nome) : this(nome, null) {
		}
		#endregion
		#region Propriedades...
		public string Nome {
			get { return m_nome; }
		}
		public string ValorDefault {
			get { return m_valorDefault; }
		}
		public bool EhRequerido {
			get { return m_ehRequerido; }
		}
		#endregion
		#region Métodos...
		public static XMLAtributoArrayStringAttribute Instancia(MemberInfo objeto) {
			return Attribute.GetCustomAttribute(objeto, typeof(XMLAtributoArrayStringAttribute), true) as XMLAtributoArrayStringAttribute;
		}
		public static bool TemInstancia(MemberInfo objeto) {
			return Attribute.IsDefined(objeto, typeof(XMLAtributoArrayStringAttribute));
		}
		#endregion
	}
}
