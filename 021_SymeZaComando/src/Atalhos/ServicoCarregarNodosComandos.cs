using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Globalizacao;

namespace SymeZa.Comando.Atalhos
{
	/// <summary>
	/// Carrega nodos de comandos a partir dos identificadores das extensões.
	/// </summary>
	public class ServicoCarregarNodosComandos
	{
		#region VARIÁVEIS DE INSTÃNCIA

		#region m_treeView
		private TreeView m_treeView = null;
		#endregion m_treeView

		#region m_comandosAtalho
		private ComandoAtalhoColecao m_comandosAtalho = null;
		#endregion m_comandosAtalho

		#endregion VARIÁVEIS DE INSTÃNCIA

		#region PROPRIEDADES

		#region TreeView
		/// <summary>
		/// Recupera e seta o objeto TreeView.
		/// </summary>
		public TreeView TreeView
		{
			get
			{
				return this.m_treeView;
			}
			set
			{
				this.m_treeView = value;

				// Assigning a tree view replaces its ImageList, with index 0 set to the empty icon
				// that nodes without an icon fall back to.
				if ( this.m_treeView != null ) this.InicializarImagensTreeView();
			}
		}
		#endregion TreeView

		#region ComandosAtalho
		/// <summary>
		/// Recupera e seta a coleção de ComandoAtalho.
		/// </summary>
		public ComandoAtalhoColecao ComandosAtalho
		{
			get
			{
				return this.m_comandosAtalho;
			}
			set
			{
				this.m_comandosAtalho = value;
			}
		}
		#endregion ComandosAtalho

		#endregion PROPRIEDADES

		#region CONSTRUTORES

		#region ServicoCarregarNodosComandos
		/// <summary>
		/// Construtor.
		/// </summary>
		/// <param name="treeView">Objeto TreeView.</param>
		/// <param name="comandosAtalho">Coleção dos comandos com atalhos.</param>
		public ServicoCarregarNodosComandos( TreeView treeView, ComandoAtalhoColecao comandosAtalho )
		{
			this.TreeView = treeView;
			this.ComandosAtalho = comandosAtalho;
		}
		#endregion ServicoCarregarNodosComandos

		#endregion CONSTRUTORES

		#region MÉTODOS

		#region CarregarNodosComandos
		/// <summary>
		/// Carrega os nodos dos comandos a partir do identificador da extensão.
		/// </summary>
		/// <param name="idExtensao">Identificador da extensão que deve conter comandos.</param>
		public void CarregarNodosComandos( string idExtensao )
		{
			// Nothing happens when the tree, the collection or the ID is null.
			if ( this.PodeCarregarNodosComandos( idExtensao ) == false ) return;

			// A missing extension ends the call silently.
			Extensao extensao = GestorAddIns.GetGestorAddIns().ProverExtensao( idExtensao, false );
			if ( extensao == null ) return;

			foreach ( Extensao filho in extensao.Filhos )
			{
				if ( this.EhExtensaoValida( filho ) )
				{
					// Only top-level children that define a command and allow shortcuts are added.
					// Deeper levels are filtered the same way.
					this.CarregarNodoComandos( this.TreeView.Nodes, filho.Codon as ComandoDefinicaoCodon );
				}
			}

			// Pruning runs after the whole tree is built. Nodes added by earlier calls are pruned
			// again.
			this.RemoverNodosSemAcao( this.TreeView.Nodes );
		}
		#endregion CarregarNodosComandos

		#region InicializarImagensTreeView
		/// <summary>
		/// Inicializa as imagens do treeView.
		/// </summary>
		private void InicializarImagensTreeView()
		{
			this.TreeView.ImageList = new ImageList();
			this.TreeView.ImageList.ColorDepth = ColorDepth.Depth32Bit;
			// Must be added first, because index 0 is used for nodes with no icon.
			this.TreeView.ImageList.Images.Add( this.ObterIconeVazio() );
		}
		#endregion InicializarImagensTreeView

		#region ObterIconeVazio
		/// <summary>
		/// Obtém um icone vazio.
		/// </summary>
		/// <returns>Icone</returns>
		private Icon ObterIconeVazio()
		{
			// The embedded icon resource is expected to exist. The icon is created at 16x16.
			return new Icon( this.ObterIconeVazio_Stream(), 16, 16 );
		}
		#endregion ObterIconeVazio

		#region ObterIconeVazio_Stream
		/// <summary>
		/// Obtém o stream do icone vazio.
		/// </summary>
		/// <returns>Stream.</returns>
		private Stream ObterIconeVazio_Stream()
		{
			return this.GetType().Module.Assembly.GetManifestResourceStream( "SymeZa.Comando.Atalhos.FrontEnd.Icones.vazio.ico" );
		}
		#endregion ObterIconeVazio_Stream

		#region PodeCarregarNodosComandos
		/// <summary>
		/// Avalia se pode carregar os nodos dos comandos.
		/// </summary>
		/// <param name="idExtensao">Extensão.</param>
		/// <returns>Pode carregar nodos dos comandos.</returns>
		private bool PodeCarregarNodosComandos( string idExtensao )
		{
			return this.TreeView != null && this.ComandosAtalho != null && idExtensao != null;
		}
		#endregion PodeCarregarNodosComandos

		#region EhExtensaoValida
		/// <summary>
		/// Avalia se uma extensão é válida.
		/// </summary>
		/// <param name="extensao">Extensao</param>
		/// <returns>É válido.</returns>
		private bool EhExtensaoValida( Extensao extensao )
		{
			if ( extensao == null ) return false;
			return this.EhCodonValido( extensao.Codon );
		}
		#endregion EhExtensaoValida

		#region EhCodonValido
		/// <summary>
		/// Avalia se um Codon é válido.
		/// </summary>
		/// <param name="codon">Codon.</param>
		/// <returns>É válido.</returns>
		private bool EhCodonValido( ICodon codon )
		{
			ComandoDefinicaoCodon comandoDefinicao = codon as ComandoDefinicaoCodon;
			if ( comandoDefinicao == null ) return false;
			// Definitions that do not allow shortcuts are left out, together with their whole
			// subtree.
			return comandoDefinicao.PermiteAtalho;
		}
		#endregion EhCodonValido

		#region CarregarNodoComandos
		/// <summary>
		/// Carrega na treeView o nodo referente ao comandoDefinicao.
		/// </summary>
		/// <param name="nodos"> Nodos da treeView. </param>
		/// <param name="comandoDefinicao"> Comando a ser carregado. </param>
		private void CarregarNodoComandos( TreeNodeCollection nodos, ComandoDefinicaoCodon comandoDefinicao )
		{
			nodos.Add( this.CarregarNodoComandos_Nodo( comandoDefinicao ) );
		}

		/// <summary>
		/// Carrega o nodo do comando.
		/// </summary>
		/// <param name="comandoDefinicao">Comando que será usado para geração do nodo; </param>
		/// <returns>Nodo gerado.</returns>
		private TreeNodeComando CarregarNodoComandos_Nodo( ComandoDefinicaoCodon comandoDefinicao )
		{
			TreeNodeComando nodo = new TreeNodeComando( comandoDefinicao.Texto, this.CarregarNodoComandos_ObterComandoAtalho( comandoDefinicao ) );

			this.CarregarNodoComandos_Icone( nodo, comandoDefinicao );

			// Children that are not valid command definitions are skipped. Valid grandchildren
			// under them are not reached.
			foreach ( ICodon filho in comandoDefinicao.Filhos )
			{
				if ( this.EhCodonValido( filho ) )
				{
					nodo.Nodes.Add( this.CarregarNodoComandos_Nodo( filho as ComandoDefinicaoCodon ) );
				}

			}
			return nodo;
		}

		/// <summary>
		/// Captura o comando com atalho.
		/// </summary>
		/// <param name="comandoDefinicao">Definição dos dados do comando a partir do AddIn.</param>
		/// <returns>Comando com atalho.</returns>
		private ComandoAtalho CarregarNodoComandos_ObterComandoAtalho( ComandoDefinicaoCodon comandoDefinicao )
		{
			// The lookup uses the full extension path. The existing entry is reused, so edits
			// loaded from the file carry over to the node.
			if ( this.ComandosAtalho.Contains( comandoDefinicao.Extensao.CaminhoCompleto ) )
			{
				return this.ComandosAtalho[ comandoDefinicao ];
			}

			// New entries are added to the shared collection, so saving afterwards also sees
			// commands that have no shortcut yet.
			ComandoAtalho comandoAtalho = new ComandoAtalho( comandoDefinicao );
			this.ComandosAtalho.Add( comandoAtalho );
			return comandoAtalho;
		}

		/// <summary>
		/// Carrega o ícone do nodo.
		/// </summary>
		/// <param name="nodo">Nodo.</param>
		/// <param name="comandoDefinicao">Comando que será usado para geração do nodo.</param>
		private void CarregarNodoComandos_Icone( TreeNodeComando nodo, ComandoDefinicaoCodon comandoDefinicao )
		{
			int indiceIcone = 0;

			Icon icone = comandoDefinicao.ObterIcone();
			if ( icone != null )
			{
				// Resized to 16x16 to match the list. Each icon is appended, so the image list
				// grows on every load.
				icone = new Icon( icone, 16, 16 );
				this.TreeView.ImageList.Images.Add( icone );
				// The index of the icon just added is the last position in the list.
				indiceIcone = this.TreeView.ImageList.Images.Count - 1;
			}

			nodo.ImageIndex = indiceIcone;
			nodo.SelectedImageIndex = indiceIcone;
		}
		#endregion CarregarNodoComandos

		#region RemoverNodosSemAcao
		/// <summary>
		/// Remove nodos que no fim não contém ação.
		/// </summary>
		/// <param name="nodos">Nodos.</param>
		private void RemoverNodosSemAcao( TreeNodeCollection nodos )
		{
			for ( int i = 0; i < nodos.Count; i++ )
			{
				// Nodes that are not TreeNodeComando are left in place and not visited.
				TreeNodeComando nodo = nodos[ i ] as TreeNodeComando;
				if ( nodo == null ) continue;

				// Only leaves are checked for an action. A parent is kept even if all of its
				// children are removed during the recursion.
				if ( nodo.Nodes.Count <= 0 )
				{
					if ( nodo.ComandoAtalho.ComandoDefinicao.TemComandoAcao == false )
					{
						nodos.RemoveAt( i );
						// Steps back so the node that moved into slot i is not skipped.
						i--;
					}
				}
				else
				{
					this.RemoverNodosSemAcao( nodo.Nodes );
				}
			}
		}
		#endregion RemoverNodosSemAcao

		#endregion MÉTODOS

	}
}
