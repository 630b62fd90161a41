namespace SymeZa.XML
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Atributos de um nodo, na ordem em que foram incluidos. Os nomes sao comparados sem
	/// diferenciar maiusculas de minusculas.
	/// </summary>
	public class AtributosColecao : IEnumerable<KeyValuePair<string, Atributo>>
	{
		private readonly List<Atributo> m_atributos = new List<Atributo>();

		public AtributosColecao()
		{
		}

		/// <summary>
		/// Um atributo ausente e lido como um atributo vazio, que nao e incluido no nodo.
		/// </summary>
		public Atributo this[string nome]
		{
			get
			{
				int indice = this.IndexOf(nome);
				return indice >= 0 ? this.m_atributos[indice] : new Atributo(nome, "");
			}
		}

		private int IndexOf(string nome)
		{
			for (int i = 0; i < this.m_atributos.Count; i++)
			{
				if (string.Compare(this.m_atributos[i].Nome, nome, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		public bool Exists(string nome)
		{
			return this.IndexOf(nome) >= 0;
		}

		public bool TryGet(string nome, out Atributo atributo)
		{
			int indice = this.IndexOf(nome);
			atributo = indice >= 0 ? this.m_atributos[indice] : null;
			return atributo != null;
		}

		/// <summary>
		/// Um atributo com o nome de outro ja existente toma o seu lugar.
		/// </summary>
		public void Add(Atributo atributo)
		{
			if (atributo == null)
			{
				return;
			}
			int indice = this.IndexOf(atributo.Nome);
			if (indice >= 0)
			{
				this.m_atributos[indice] = atributo;
			}
			else
			{
				this.m_atributos.Add(atributo);
			}
		}

		internal void Clear()
		{
			this.m_atributos.Clear();
		}

		public Atributo[] GetArray()
		{
			return this.m_atributos.ToArray();
		}

		public IEnumerator<KeyValuePair<string, Atributo>> GetEnumerator()
		{
			foreach (Atributo atributo in this.m_atributos)
			{
				yield return new KeyValuePair<string, Atributo>(atributo.Nome, atributo);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
