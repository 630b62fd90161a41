namespace SymeZa.XML
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Filhos de um nodo, na ordem do documento. Os nomes sao comparados sem diferenciar
	/// maiusculas de minusculas; um nome ausente da nulo.
	/// </summary>
	public class NodosColecao : IEnumerable<Nodo>
	{
		private readonly List<Nodo> m_nodos = new List<Nodo>();
		private readonly Nodo m_pai;

		internal NodosColecao(Nodo pai)
		{
			this.m_pai = pai;
		}

		public int Count
		{
			get { return this.m_nodos.Count; }
		}

		public Nodo this[int indice]
		{
			get { return this.m_nodos[indice]; }
		}

		public Nodo this[string nome]
		{
			get
			{
				Nodo nodo;
				this.TryGet(nome, out nodo);
				return nodo;
			}
		}

		public bool Exists(string nome)
		{
			return this[nome] != null;
		}

		public bool TryGet(string nome, out Nodo nodo)
		{
			foreach (Nodo filho in this.m_nodos)
			{
				if (string.Compare(filho.Nome, nome, true) == 0)
				{
					nodo = filho;
					return true;
				}
			}
			nodo = null;
			return false;
		}

		/// <summary>
		/// Um nodo nulo nao e incluido.
		/// </summary>
		public void Add(Nodo nodo)
		{
			this.Insert(nodo, this.m_nodos.Count);
		}

		public void Insert(Nodo nodo, int posicao)
		{
			if (nodo == null)
			{
				return;
			}
			nodo.Pai = this.m_pai;
			this.m_nodos.Insert(posicao, nodo);
		}

		public void Remove(int indice)
		{
			this.m_nodos[indice].Pai = null;
			this.m_nodos.RemoveAt(indice);
		}

		internal int IndexOf(Nodo nodo)
		{
			return this.m_nodos.IndexOf(nodo);
		}

		internal void Clear()
		{
			foreach (Nodo nodo in this.m_nodos)
			{
				nodo.Pai = null;
			}
			this.m_nodos.Clear();
		}

		/// <summary>
		/// Posicao do primeiro filho que tem o atributo com o valor dado (sem diferenciar
		/// maiusculas), ou -1.
		/// </summary>
		public int AcharNodoPorAtributo(string nome, string valor)
		{
			AtributosColecao atributos = new AtributosColecao();
			atributos.Add(new Atributo(nome, valor));
			return this.AcharNodoPorAtributo(atributos);
		}

		/// <summary>
		/// Posicao do primeiro filho que tem todos os atributos dados com os mesmos valores, ou -1.
		/// </summary>
		public int AcharNodoPorAtributo(AtributosColecao atributos)
		{
			for (int i = 0; i < this.m_nodos.Count; i++)
			{
				bool encontrou = true;
				foreach (KeyValuePair<string, Atributo> par in atributos)
				{
					Atributo atributo;
					if (!this.m_nodos[i].Atributos.TryGet(par.Key, out atributo) || string.Compare(atributo.Valor, par.Value.Valor, true) != 0)
					{
						encontrou = false;
						break;
					}
				}
				if (encontrou)
				{
					return i;
				}
			}
			return -1;
		}

		public IEnumerator<Nodo> GetEnumerator()
		{
			return this.m_nodos.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
