/*
 * Marks a field with the XML attribute name it maps to, a default value and a required flag; the
 * static helpers read these settings off a member through reflection.
 */
using System;
using System.Reflection;

namespace SymeZa.AddIns {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class XMLAtributoStringAttribute : Attribute {
		private string m_nome;
		private string m_valorDefault;
		private bool m_ehRequerido;
		#region Construtores...
		public XMLAtributoStringAttribute(string nome, string valorDefault, bool ehRequerido ) {
			m_nome = Str.Intern(nome);
			m_valorDefault = Str.Intern(valorDefault);
			m_ehRequerido = ehRequerido;
		}
		/// <summary>
		/// The two-argument form makes the attribute optional.
		/// </summary>
		public XMLAtributoStringAttribute(string nome, string valorDefault) : this(nome, valorDefault, false) {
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
        public static XMLAtributoStringAttribute Instancia(MemberInfo objeto)
        {
            // Inherited attributes are included, and null is returned when the member is unmarked.
            return Attribute.GetCustomAttribute(objeto, typeof(XMLAtributoStringAttribute), true) as XMLAtributoStringAttribute;
        }
		/// <summary>
		/// An unmarked member counts as not required, and GetValorDefault gives it an empty string.
		/// </summary>
		public static bool GetEhRequerido(MemberInfo objeto){
			return (Instancia(objeto) != null && Instancia(objeto).EhRequerido);
		}
		public static string GetValorDefault(MemberInfo objeto){
			if (Instancia(objeto) != null) {
				return Instancia(objeto).ValorDefault;
			}
			return "";
		}
		public static bool TemInstancia(MemberInfo objeto){
			return Attribute.IsDefined(objeto, typeof(XMLAtributoStringAttribute));
		}
		/// <summary>
		/// For example, Nome "nome" with default "x" prints as AtributoString [nome / x].
		/// </summary>
		public override string ToString(){
			return "AtributoString [" + Nome + " / " + ValorDefault + "]";
		}
		#endregion
		
	}
}
