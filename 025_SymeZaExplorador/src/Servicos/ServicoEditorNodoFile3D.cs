/*
 * For a node whose name matches NomeNodo, hands Process.Start the .dxf file named by the NAME
 * attribute, located in the node file's folder. Any failure shows the translated DXF access error.
 */
using SymeZa.AddIns.Codons;
using SymeZa.XML;
using SymeZa.Globalizacao;
using System.Windows.Forms;

namespace SymeZa.Explorador.Servicos
{
	[IDClasseCodon("servicoEditorNodoFile3D")]
	public class ServicoEditorNodoFile3D : ServicoEditorNodoAbstrato
	{
		public ServicoEditorNodoFile3D()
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
			string fileName = this.BuscarAtributo(nodo, "NAME");
			try
			{
				// Example: node file C:\lib\a.xml with NAME peca starts C:\lib\peca.dxf.
				System.Diagnostics.Process.Start(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(nomeArquivoNodo), fileName + ".dxf"));
			}
			catch
			{
				MessageBox.Show(Translator.Translate("${mensagens_EditorXML_sugestao:msg_texto_ErroAcessoArquivoDXF}"), Translator.Translate("${mensagens_EditorXML_sugestao:msg_titulo_Erro}"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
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
			return string.Empty;
		}
	}
}
