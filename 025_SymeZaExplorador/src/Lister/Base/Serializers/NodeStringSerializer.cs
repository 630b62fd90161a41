/*
 * Turns one string tree node into a NODE element. Its value becomes a VALUE attribute when not
 * null. When the node has children, a nested NODES element is added by
 * NodeStringCollectionSerializer, which calls back into this class, so the two classes together
 * walk the whole subtree.
 */
using SymeZa.Collections;
using SymeZa.XML;

namespace SymeZa.Explorador.Lister.Base.Serializers
{
	public class NodeStringSerializer
	{
		public const string NODE = "NODE";
		public const string NODES = "NODES";
		public const string VALUE = "VALUE";
		
		public NodeStringSerializer()
		{
		}
		
		public Nodo Serialize(Node<string> node)
		{
			if (node == null) {
				return null;
			}
			
			Nodo treeNode = new Nodo();
			treeNode.Nome = NODE;
			
			if (node.Value != null) {
				treeNode.Atributos.Add(new Atributo(VALUE, node.Value));	
			}
			
			if (node.Nodes.Count > 0) {
				
				NodeStringCollectionSerializer nodesSerializer = new NodeStringCollectionSerializer();
				
				treeNode.Filhos.Add(nodesSerializer.Serialize(node.Nodes));
			}
			
			return treeNode;
		}
	}
}
