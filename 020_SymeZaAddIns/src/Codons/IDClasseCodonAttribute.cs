using System;

namespace SymeZa.AddIns.Codons {
	/// <summary>
	/// Define um id para um tipo de codon, que para não colidir com outros, pode usar a convenção de nomes
	/// </summary>
	public class IDClasseCodonAttribute : Attribute {
		private string m_id;

		public IDClasseCodonAttribute(string id) {
			m_id = id;
		}
		
		public string ID {
			get { return m_id; }
		}
		
		/// <summary>
		/// Falls back to the simple type name when the attribute is absent, so two codon classes
		/// with the same name in different namespaces share an ID unless one declares its own.
		/// </summary>
		public static string GetID(Type tipo){
			if (!Attribute.IsDefined(tipo, typeof(IDClasseCodonAttribute))){
				return tipo.Name;
			}
			IDClasseCodonAttribute atributo = Attribute.GetCustomAttribute(tipo, typeof(IDClasseCodonAttribute)) as IDClasseCodonAttribute;
			if (atributo == null) {
				return tipo.Name;
			}
			return atributo.ID;
		}
	}
}
