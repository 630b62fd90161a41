/*
 * Turns a collection of string tree nodes into a NODES element, with one child per node built by
 * NodeStringSerializer. A null collection yields null and an empty one yields an empty NODES
 * element.
 */
using SymeZa.Collections;
using SymeZa.XML;

namespace SymeZa.Explorador.Lister.Base.Serializers
{
	public class NodeStringCollectionSerializer
	{
		public NodeStringCollectionSerializer()
		{
		}
		
		public Nodo Serialize(NodeCollection<string> nodes)
		{
			if (nodes == null) {
				return null;
			}
			
			Nodo node = new Nodo();
			node.Nome = "NODES";
			
			NodeStringSerializer nodeSerializer = new NodeStringSerializer();
			
			foreach(Node<string> nodeItem in nodes) {
				node.Filhos.Add(nodeSerializer.Serialize(nodeItem));
			}
			
			return node;
		}
	}
}
