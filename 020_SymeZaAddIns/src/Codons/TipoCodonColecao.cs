using System;
using System.Collections;

namespace SymeZa.AddIns.Codons
{
	/// <summary>
	/// The codon types of an assembly by id, without regard to case; the first type of an id wins.
	/// </summary>
	internal class TipoCodonColecao : Hashtable
	{
		public TipoCodonColecao()
			: base(StringComparer.InvariantCultureIgnoreCase)
		{
		}

		public void Add(TipoCodon tipo)
		{
			if (tipo != null && !Contains(tipo.ID))
			{
				Add(tipo.ID, tipo);
			}
		}

		public TipoCodon this[string id]
		{
			get { return base[id] as TipoCodon; }
		}
	}
}
