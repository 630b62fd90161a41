namespace SymeZa.XML
{
	/// <summary>
	/// Um atributo de um nodo: nome e valor.
	/// </summary>
	public class Atributo
	{
		private string m_nome;
		private string m_valor;

		public Atributo() : this("", "")
		{
		}

		public Atributo(string nome, string valor)
		{
			this.Set(nome, valor);
		}

		/// <summary>
		/// Cria uma instancia vazia, para os pools de objetos.
		/// </summary>
		public static object CreateInstance()
		{
			return new Atributo();
		}

		public string Nome
		{
			get { return this.m_nome; }
			set { this.m_nome = value; }
		}

		public string Valor
		{
			get { return this.m_valor; }
			set { this.m_valor = value; }
		}

		public void Set(string nome, string valor)
		{
			this.m_nome = nome;
			this.m_valor = valor;
		}

		public void Clear()
		{
			this.Set("", "");
		}
	}
}
