/*
 * Base object carrying an identifier set once at construction, plus an overridable instance
 * accessor.
 */
namespace SymeZa.VSA.Objetos
{
    public class ObjetoAbstrato 
    {
		#region Propriedades protegidas

		private string m_id;

		#endregion
		#region Construtores públicos
		public ObjetoAbstrato(string id)
		{
		    m_id = id;
		}

		#endregion
		#region Propriedades públicas

		public string Id { get { return m_id; } }

		#endregion
		#region Propriedades virtuais

		public virtual object Instancia
		{
			// Default yields null; subclasses override this to expose their underlying object.
			get { return null; }
		}
        #endregion
    }
}
