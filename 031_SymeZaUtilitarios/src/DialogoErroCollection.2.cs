/*
 * Typed list of DialogoErro on CollectionBase; the indexer casts stored items back, and Add and
 * Remove forward to List.
 */
using System.Collections;

namespace SymeZa.Utilitarios
{
	public class DialogoErroCollection : CollectionBase
	{	    public DialogoErroCollection(){}
		public DialogoErro this[int index]
		{
			get
			{
				return (DialogoErro) this.List[index];
			}
		}
		public void Add(DialogoErro erro){this.List.Add(erro);}
		public void Remove(DialogoErro erro){this.List.Remove(erro);}
	}
}
