/*
 * Turns a string tree into a tree element with one NODES child built from the tree's top-level
 * nodes; a null tree yields null.
 */
using SymeZa.Collections;
using SymeZa.XML;

namespace SymeZa.Explorador.Lister.Base.Serializers
{
	public class TreeStringSerializer
	{
		public const string TREE = "tree";
		
		public TreeStringSerializer()
		{
		}
		
		public Nodo Serialize(Tree<string> tree)
		{
			if (tree == null) {
				return null;
			}
			
			Nodo treeNode = new Nodo();
			treeNode.Nome = TREE;
			
			treeNode.Filhos.Add(new NodeStringCollectionSerializer().Serialize(tree.Nodes));
			
			return treeNode;
		}
	}
}
