using System;
using System.Text;
using System.Windows.Forms;

namespace SymeZa.Comando.Atalhos
{
	/// <summary>
	/// Nodo contendo os atalhos dos comandos do sistema.
	/// </summary>
	public class TreeNodeComando : TreeNode
	{
		#region VARIÁVEIS DE INSTÂNCIA

		#region SEPARADOR
		/// <summary>
		/// Separator placed between ancestor texts in the node's path.
		/// </summary>
		private const string SEPARADOR = "/";
		#endregion SEPARADOR
	
		#region m_comandoAtalho
		private ComandoAtalho m_comandoAtalho;
		#endregion m_comandoAtalho

		#endregion VARIÁVEIS DE INSTÂNCIA

		#region PROPRIEDADES

		#region ComandoAtalho
		/// <summary>
		/// Recupera e seta o comando com atalho configurável.
		/// </summary>
		public ComandoAtalho ComandoAtalho
		{
			get
			{
				return this.m_comandoAtalho;
			}
			set
			{
				this.m_comandoAtalho = value;
			}
		}
		#endregion ComandoAtalho

		#endregion PROPRIEDADES

		#region CONSTRUTORES

		#region TreeNodeComando

		#region TreeNodeComando(ComandoAtalho comandoAtalho)
		/// <summary>
		/// Construtor que apenas recebe o comando do atalho.
		/// </summary>
		/// <param name="comandoAtalho">Comando do atalho.</param>
		public TreeNodeComando(ComandoAtalho comandoAtalho) : this(null, comandoAtalho)
		{
		}
		#endregion TreeNodeComando(ComandoAtalho comandoAtalho)

		#region TreeNodeComando(string texto, ComandoAtalho comandoAtalho)
		/// <summary>
		/// Construtor que recebe o texto do nodo e o comando do atalho.
		/// </summary>
		/// <param name="texto">Texto do nodo</param>
		/// <param name="comandoAtalho">Comando do atalho.</param>
		public TreeNodeComando(string texto, ComandoAtalho comandoAtalho) : base(texto) 
		{
			this.ComandoAtalho = comandoAtalho;
		}
		#endregion TreeNodeComando(string texto, ComandoAtalho comandoAtalho)

		#endregion TreeNodeComando

		#endregion CONSTRUTORES

		#region MÉTODOS

		#region ToString
		/// <summary>
		/// Retorna os textos dos nodos pai concatenados.
		/// Exemplo: Todos Nodo(0)/Todos Nodo(1)
		/// </summary>
		/// <returns>Caminho deste nodo.</returns>
		public override System.String ToString()
		{
			return this.ObterCaminhoArvore();
		}
		#endregion ToString

		#region ObterCaminhoArvore
		/// <summary>
		/// Obtém o caminho desta árvore.
		/// </summary>
		/// <returns>Caminho.</returns>
		private string ObterCaminhoArvore()
		{
			StringBuilder texto = new StringBuilder();
			// Walks up only while parents are TreeNodeComando. A parent of any other type ends the
			// path there.
			for ( TreeNodeComando treeNodeComando = this; treeNodeComando != null; treeNodeComando = (treeNodeComando.Parent as TreeNodeComando) )
			{
				// Each ancestor is prepended, so the root comes first, for example "Edit/Copy".
				texto.Insert( 0, treeNodeComando.Text );

				// No separator goes before the topmost node. The check uses Parent, so a node
				// whose parent is not a TreeNodeComando still gets a leading "/".
				if ( treeNodeComando.Parent != null )
					texto.Insert( 0, SEPARADOR );
			}

			return texto.ToString();
		}
		#endregion ObterCaminhoArvore

		#endregion MÉTODOS
	}
}
