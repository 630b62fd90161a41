/*
 * Gathers proposed references from a group tree into one collection without duplicates. The
 * parameterless overload starts at the default library root. For each group, the worker reads the
 * PROPOSEDREFERENCES node, loads it into a temporary collection and appends only the entries the
 * result does not yet contain. It then recurses into every child, so a parent's entries are added
 * before its children's.
 */
using System;

using SymeZa.XML;

namespace SymeZa.Explorador.Lister.Base
{
	public static class ProposedReferencesGetter
	{
		private const string PROPOSED_REFERENCES = "PROPOSEDREFERENCES";
		
		public static ProposedReferenceCollection GetProposedReferences()
		{
			GrupoExp group = ExploradorCtrl.GetExploradorCtrl().BibliotecaPadrao.Raiz;
			return GetProposedReferences(group);
		}
		
		public static ProposedReferenceCollection GetProposedReferences(GrupoExp group)
		{
			ProposedReferenceCollection collection = new ProposedReferenceCollection();
			
			GetProposedReferences(group, collection);
			
			return collection;
		}
		
		private static void GetProposedReferences(GrupoExp group, ProposedReferenceCollection collection)
		{
			if (group == null) {
				return;
			}
			
			Nodo node = null;
			
			// The root is matched by reference. Its node is read from the opened file's top node
			// rather than through the lookup service, which is used for every other group with an
			// entity-only search.
			if (group == ExploradorCtrl.GetExploradorCtrl().BibliotecaPadrao.Raiz) {
				Nodo raiz = new Nodo(ExploradorCtrl.GetExploradorCtrl().Arquivo);
				
				node = raiz.Filhos[PROPOSED_REFERENCES];
				
			} else {
				node =
					ServicoPegaNodo
					.GetServicoPegaNodo()
					.PegaNodo(group, PROPOSED_REFERENCES, eTipoBusca.SomenteEntidade);
			}
			
			ProposedReferenceCollection proposedReferences = new ProposedReferenceCollection();
			proposedReferences.LoadFromNode(node);
			
			foreach (ProposedReference proposedReference in proposedReferences)
			{
				if (!collection.Contains(proposedReference))
					collection.Add(proposedReference);
			}
			
			foreach (ItemExplorador item in group.Filhos)
			{
				// A child that is not a group becomes null through the as cast and stops at the
				// null check at the top.
				GetProposedReferences(item as GrupoExp, collection);
			}
		}
	}
}
