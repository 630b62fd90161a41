/*
 * Lists a group by asking the controller for a structure that maps each group id to its child
 * entries, then walking that structure from the group's id. Each group becomes a block opened with
 * its id. Child groups recurse into nested blocks, and non-group entries go to the child lister
 * with the stored general options.
 */
using System.Collections.Generic;

namespace SymeZa.Explorador.Lister
{
	public class GroupExpLister : SymeZa.Explorador.Lister.Base.AbstractSimpleLister
	{
		private SymeZa.Explorador.Lister.Base.ListerGeneralOptions m_generalOptions;
		public override SymeZa.Explorador.Lister.Base.ListerGeneralOptions GeneralOptions {
			get {
				return m_generalOptions;
			}
			set {
				m_generalOptions = value;
			}
		}
		
		public GroupExpLister()
		{
		}
		
		public override bool CanDoList(object value)
		{
			return value is GrupoExp;
		}
		
		public override void DoList(object value, SymeZa.Explorador.Lister.Base.IListerOut listerOut, SymeZa.Explorador.Lister.Base.ListerGeneralOptions options)
		{
			GeneralOptions = options;
			GrupoExp group = value as GrupoExp;
			Dictionary<string, List<EntradaIndexador>> structure = ExploradorCtrl.GetExploradorCtrl().ObterEstruturaSimples(group);
			
			DoList(group.Id, structure, listerOut);
		}
		
		public override void FlushData()
		{
			// NÃ£o possui.
		}
		
		private void DoList(string idGroup, Dictionary<string, List<EntradaIndexador>> structure, SymeZa.Explorador.Lister.Base.IListerOut listerOut)
		{
			listerOut.BeginBlock();
			listerOut.SendData(idGroup);

			// The dictionary indexer throws KeyNotFoundException when the id has no entry; a key
			// that is present with a null list is handled in the next method.
			DoList(structure[idGroup], structure, listerOut);
			
			listerOut.EndBlock();
		}
		
		private void DoList(List<EntradaIndexador> childList, Dictionary<string, List<EntradaIndexador>> structure,
		                   	SymeZa.Explorador.Lister.Base.IListerOut listerOut)
		{
			if (childList == null) {
				return;
			}
			
			foreach(EntradaIndexador childItem in childList) {

				if (childItem.EhGrupo) {

					DoList(childItem.ID, structure, listerOut);
					
				} else {
					
					// Uses the options saved by the public DoList, so that method must run before
					// this one.
					CallChildLister(childItem, listerOut, this.GeneralOptions);
				}
			}
		}
	}
}
