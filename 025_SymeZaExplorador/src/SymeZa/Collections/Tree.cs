using System.Collections.Generic;

namespace SymeZa.Collections
{
	/// <summary>
	/// A tree of values: its top-level nodes, each with the nodes below it.
	/// </summary>
	public class Tree<T>
	{
		private readonly NodeCollection<T> m_nodes = new NodeCollection<T>();

		public NodeCollection<T> Nodes
		{
			get { return m_nodes; }
		}
	}

	/// <summary>
	/// One node of a tree: a value and the nodes below it.
	/// </summary>
	public class Node<T>
	{
		private readonly NodeCollection<T> m_nodes = new NodeCollection<T>();

		public Node(T value)
		{
			Value = value;
		}

		public T Value { get; set; }

		public NodeCollection<T> Nodes
		{
			get { return m_nodes; }
		}
	}

	/// <summary>
	/// The nodes of one level, in their order.
	/// </summary>
	public class NodeCollection<T> : List<Node<T>>
	{
	}
}
