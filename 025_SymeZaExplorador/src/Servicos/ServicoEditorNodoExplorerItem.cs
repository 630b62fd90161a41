/*
 * For a node whose name matches NomeNodo, opens in the entity editor form the file named by the
 * DEF attribute. The file lies in a folder named after the node's file without its extension,
 * beside that file. Failures show a translated error box.
 */
using SymeZa.AddIns.Codons;
using SymeZa.XML;
using SymeZa.Explorador.FrontEnd;
using SymeZa.VSA;
using SymeZa.Globalizacao;
using System.Windows.Forms;

namespace SymeZa.Explorador.Servicos
{
	[IDClasseCodon("servicoEditorExplorerItem")]
	public class ServicoEditorNodoExplorerItem : ServicoEditorNodoAbstrato
	{
		public ServicoEditorNodoExplorerItem()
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
			string def = this.BuscarAtributo(nodo, "DEF");
			try
			{
				FormEditarEntidade formEditarEntidade = this.PegarFormEditorEntidade();
				if (formEditarEntidade == null)
				{
					return null;
				}
				string path = System.IO.Path.GetFileNameWithoutExtension(nomeArquivoNodo);
				string text = System.IO.Path.GetDirectoryName(nomeArquivoNodo);
				// Example: node file C:\lib\grupo.xml with DEF item.xml opens
				// C:\lib\grupo\item.xml.
				string path2 = System.IO.Path.Combine(text, path);
				formEditarEntidade.Abrir(System.IO.Path.Combine(path2, def));
			}
			catch
			{
				MessageBox.Show(Translator.Translate("${mensagens_EditorXML_sugestao:msg_texto_ErroAcessoArquivo}"), Translator.Translate("${mensagens_EditorXML_sugestao:msg_titulo_Erro}"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			return null;
		}

		/// <summary>
		/// Checks the node itself, then descends only into its first child; it gives an empty
		/// string when nothing is found.
		/// </summary>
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
			return string.Empty;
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
	}
}
