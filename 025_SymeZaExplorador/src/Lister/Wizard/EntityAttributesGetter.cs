using SymeZa.Atributos;

namespace SymeZa.Explorador.Lister.Wizard
{
	/// <summary>
	/// The attributes that the library's entities may have: the system's definitions of the kind
	/// "entidade"; null when the system defines none.
	/// </summary>
	public static class EntityAttributesGetter
	{
		private const string ENTITY_ATTRIBUTES = "entidade";

		public static AtributoDefinicaoColecao GetEntityAttributes()
		{
			return GestorAtributos.GetGestorAtributos().Definicoes[ENTITY_ATTRIBUTES];
		}
	}
}
