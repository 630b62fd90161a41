/*
 * Holds a list of extensions keyed by id, compared without case under the current culture. Add
 * ignores null and any id already present, so the first extension with a given id is the one kept.
 * Every id lookup is a linear scan through IndexOf. Ordenar rebuilds the list in the order
 * produced by ArrayExtensaoColecaoOrdenadaFactory.
 */
using System.Collections;
using System.Globalization;

namespace SymeZa.AddIns
{
	/// <summary>
	/// Summary description for ExtensaoColecao.
	/// </summary>
	public class ExtensaoColecao:CollectionBase 
	{
		public ExtensaoColecao() 
		{ 
		}

		/// <summary>
		/// Returns null for an unknown id; the setter only replaces an existing entry and never
		/// adds one.
		/// </summary>
		public Extensao this[string id]
		{
			get
			{
                if (Contains(id))
                {
                    return this[IndexOf(id)];
                }
                return null;
			}
			set
			{
                if (Contains(id))
                {
                    this[IndexOf(id)] = value;
                }
			}
		}

		public Extensao this[int indice]
		{
			get
			{
				return (Extensao) List[indice]; 
			}
			set
			{
				List[indice] = value; 
			}
		}

		public void Add(Extensao extensao) 
		{
			if ( extensao == null) 
			{ 
				return; 
			}

            // Duplicate ids are dropped: after adding "Menu", adding "menu" leaves the list
            // unchanged.
            if (this[extensao.ID] == null)
            {
                List.Add(extensao);
            }
		}

		public void Add(ExtensaoColecao colecao) 
		{
            for (int i = 0; i < colecao.Count; i++)
            {
                Add(colecao[i]);
            }
		}	

		public int IndexOf(string id)
		{
			for (int i = 0; i < List.Count; i++)
			{
                if (CultureInfo.CurrentCulture.CompareInfo.Compare(this[i].ID, id, CompareOptions.IgnoreCase) == 0)
                {
                    return i;
                }
            }

			return -1; 
		}		

		public bool Contains(string id) 
		{ 
			return IndexOf(id) == -1 ? false : true; 
		} 

		public void Remove(Extensao extensao)
		{
			if(extensao == null)
			{
				return;
			}

            if (Contains(extensao.ID))
            {
                RemoveAt(IndexOf(extensao.ID));
            }
		}

		public void Ordenar()
		{
			ArrayExtensaoColecaoOrdenadaFactory factory = new ArrayExtensaoColecaoOrdenadaFactory(this);
			Extensao[] array = factory.Fabricar();
			// The list is cleared and refilled through Add, so the duplicate-id rule applies again
			// to the sorted array.
			Clear();
			for(int i = 0;i<array.Length;i++)
			{
				Add(array[i]);
			}
		}

		public Extensao ObterExtensaoPeloCaminhoCompleto(string caminhoCompleto)
		{
			if(caminhoCompleto == null)
				return null;
            
			foreach(Extensao extensao in this)
			{
				// Compares each member's CaminhoCompleto without case, rebuilding it per element;
				// only direct members are searched, not their descendants.
				if(string.Compare(extensao.CaminhoCompleto,caminhoCompleto,true) == 0)
				{
					return extensao;
				}
			}


			return null;
		}
	}
}
