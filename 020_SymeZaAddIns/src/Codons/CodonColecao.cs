using System.Collections;

namespace SymeZa.AddIns.Codons
{
	/// <summary>
	/// The codons of an extension's children, in the children's order.
	/// </summary>
	public class CodonColecao : CollectionBase
	{
		public CodonColecao()
		{
		}

		/// <summary>
		/// A null codon (a child whose codon could not be built) is left out.
		/// </summary>
		public void Add(ICodon codon)
		{
			if (codon != null)
			{
				List.Add(codon);
			}
		}

		public ICodon this[int indice]
		{
			get { return (ICodon)List[indice]; }
		}

		/// <summary>
		/// The codon whose Caminho (its extension's id) matches without regard to case; null when
		/// there is none.
		/// </summary>
		public ICodon this[string caminho]
		{
			get
			{
				foreach (ICodon codon in List)
				{
					if (string.Compare(codon.Caminho, caminho, true) == 0)
					{
						return codon;
					}
				}
				return null;
			}
		}
	}
}
