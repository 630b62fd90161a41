using System.Collections.Generic;
using System.Windows.Forms;
using SymeZa.Explorador;
using SymeZa.Navegador.Backend;
using SymeZa.Navegador.Backend.ExploradorNavegador;

namespace SymeZa.Navegador
{
	/// <summary>
	/// A janela do navegador do explorador: um nível por grupo escolhido, da raiz da biblioteca
	/// padrão para baixo.
	/// </summary>
	public class NavegadorExploradorCtrl : UserControl
	{
		public NivelSelecao NivelSelecaoBase { get; private set; }

		/// <summary>
		/// Monta os níveis de novo a partir da árvore atual do explorador, mantendo os grupos
		/// escolhidos que ainda existem.
		/// </summary>
		public void Resetar()
		{
			List<string> escolhidos = new List<string>();
			for (NivelSelecao nivel = NivelSelecaoBase; nivel != null; nivel = nivel.NivelSelecaoFilho)
			{
				escolhidos.Add(((GrupoExploradorNavegador) nivel.GrupoSelecionado).GrupoExp.Id);
			}
			Biblioteca padrao = ExploradorCtrl.GetExploradorCtrl().BibliotecaPadrao;
			NivelSelecaoBase = padrao == null || padrao.Raiz == null ? null : new NivelSelecao(new GrupoExploradorNavegador(padrao.Raiz));
			NivelSelecao atual = NivelSelecaoBase;
			for (int i = 1; atual != null && i < escolhidos.Count; i++)
			{
				GrupoExp grupo = ExploradorCtrl.GetExploradorCtrl().GetItem(escolhidos[i]) as GrupoExp;
				if (grupo == null)
				{
					break;
				}
				atual.NivelSelecaoFilho = new NivelSelecao(new GrupoExploradorNavegador(grupo));
				atual = atual.NivelSelecaoFilho;
			}
		}
	}
}
