/*
 * For a node whose name matches NomeNodo, reads the ID attribute found on the node or along its
 * first-child chain. It then opens, in the entity editor form, one file for each ancestor step of
 * that explorer item. Missing forms return null, and exceptions while opening show a translated
 * error box.
 */
using SymeZa.AddIns.Codons;
using SymeZa.Explorador.FrontEnd;
using SymeZa.XML;
using SymeZa.VSA;
using System.Collections.Generic;
using SymeZa.Globalizacao;
using System.Windows.Forms;

namespace SymeZa.Explorador.Servicos
{
	[IDClasseCodon("servicoEditorNodoAggregate")]
	public class ServicoEditorNodoAggregate : ServicoEditorNodoAbstrato
	{
		public ServicoEditorNodoAggregate()
		{
		}

		protected override bool ExecutarTemEditar(Nodo nodo, string nomeArquivoNodo)
		{
			return base.ExecutarTemEditar(nodo, nomeArquivoNodo);
		}

		protected override ServicoEditorNodoResposta ExecutarEditar(Nodo nodo, string nomeArquivoNodo)
		{
			if (nodo == null)
			{
				return null;
			}
			string text = this.BuscarAtributo(nodo, "ID");
			try
			{
				FormEditarEntidade formEditarEntidade = this.PegarFormEditorEntidade();
				if (formEditarEntidade == null)
				{
					return null;
				}
				List<string> list = this.PegarArquivo(text);
				// The list runs from the item's parent upward, so this reverse loop opens the
				// outermost ancestor's entry first and the immediate parent's entry last.
				for (int i = list.Count - 1; i >= 0; i--)
				{
					formEditarEntidade.Abrir(list[i]);
				}
			}
			catch
			{
				MessageBox.Show(Translator.Translate("${mensagens_EditorXML_sugestao:msg_texto_ErroAcessoArquivo}"), Translator.Translate("${mensagens_EditorXML_sugestao:msg_titulo_Erro}"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			return null;
		}

		private string BuscarAtributo(Nodo nodoPai, string atributoBusca)
		{
			if (nodoPai.Atributos.Exists(atributoBusca))
			{
				return nodoPai.Atributos[atributoBusca].Valor;
			}
			foreach (Nodo current in nodoPai.Filhos)
			{
				return this.BuscarAtributo(current, atributoBusca);
			}
			return null;
		}

		private FormEditarEntidade PegarFormEditorEntidade()
		{
			object obj = VSARuntime.GetRuntime().ObterInstanciaObjeto("FormularioEditarEntidade");
			if (!(obj is FormEditarEntidade))
			{
				return null;
			}
			return (obj as FormEditarEntidade);
		}

		/// <summary>
		/// Each entry is the parent's full path joined with the current item's Def. Example: item X
		/// under group G under root R gives path(G)+X.Def, then path(R)+G.Def. R has no Pai, so it
		/// adds nothing.
		/// </summary>
		private List<string> PegarArquivo(string id)
		{
			ItemExplorador itemExplorador = ExploradorCtrl.GetExploradorCtrl().GetItem(id);
			List<string> list = new List<string>();
			while (itemExplorador.Pai != null)
			{
				list.Add(ExploradorCtrl.GetExploradorCtrl().GetCaminhoCompleto(itemExplorador.Pai, true) + itemExplorador.Def);
				itemExplorador = itemExplorador.Pai;
			}
			return list;
		}
	}
}
