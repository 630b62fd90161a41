namespace SymeZa.Globalizacao
{
	/// <summary>
	/// Um idioma pelo nome da sua cultura: "pt-BR" e o idioma "pt" do pais "BR".
	/// </summary>
	public class Idioma
	{
		private readonly string m_id;

		public Idioma(string id)
		{
			this.m_id = id ?? "";
		}

		public string Id
		{
			get { return this.m_id; }
		}

		public string NomeIdioma
		{
			get { return this.m_id.Split('-')[0]; }
		}

		/// <summary>
		/// O pais, ou nulo quando o id so tem o idioma.
		/// </summary>
		public string Pais
		{
			get
			{
				int separador = this.m_id.IndexOf('-');
				return separador < 0 ? null : this.m_id.Substring(separador + 1);
			}
		}

		/// <summary>
		/// Compara com o id inteiro ou, sem diferenciar maiusculas, so com o idioma: "pt-BR" e o
		/// mesmo que "PT".
		/// </summary>
		public bool MesmoId(string id)
		{
			return string.Compare(this.m_id, id, true) == 0 || string.Compare(this.NomeIdioma, id, true) == 0;
		}
	}
}
