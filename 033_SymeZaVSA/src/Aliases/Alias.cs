/*
 * Holds an id and the text that replaces it, both set once in the constructor and only read
 * afterwards.
 */
namespace SymeZa.VSA.Aliases
{
	/// <summary>
	/// Alias
	/// </summary>
	public class Alias
	{
		// Campos
		private string m_id = null;
		private string m_valor = null;

		// Construtor
		public Alias(string id , string valor)
		{
			m_id = id;
			m_valor = valor;
		}

		// Id
		public string Id
		{
			get{ return m_id; }
		}

		// Valor
		public string Valor
		{
			get{ return m_valor; }
		}
	}
}
