using System;
using System.Reflection;

namespace SymeZa.AddIns {
	/// <summary>
	/// Atributo para marcar atributos que devem ser processados, mesmo que eles não estejam escritos nos arquivos srx.
	/// </summary>
	internal class ProcessaFieldInfoAttribute : Attribute {
		#region Construtores...
		internal ProcessaFieldInfoAttribute(){}
		#endregion
		#region Métodos... 
		/// <summary>
		/// This only checks presence. The attribute carries no data, so Instancia gives nothing
		/// beyond that.
		/// </summary>
		internal static bool TemInstancia(MemberInfo objeto){
			return Attribute.IsDefined(objeto, typeof(ProcessaFieldInfoAttribute));
		}
		internal static ProcessaFieldInfoAttribute Instancia(MemberInfo objeto){
			return Attribute.GetCustomAttribute(objeto, typeof(ProcessaFieldInfoAttribute)) as ProcessaFieldInfoAttribute;
		}
		#endregion
	}
}
