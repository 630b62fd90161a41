/*
 * Defines the base editor service and a nested codon that opens the file named by a node's ARQUIVO
 * or FILE attribute in the entity editor form. The base service decides whether a node can be
 * edited by matching its name, ignoring case, against the configured NomeNodo. Callers use
 * TemEditar and Editar, which forward to the virtual ExecutarTemEditar and ExecutarEditar; both
 * ExecutarEditar bodies here return null. The referenced path is resolved against the folder of
 * the file holding the node, and any failure while opening shows a translated error box.
 */
using SymeZa.XML;
using SymeZa.Explorador.FrontEnd;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.VSA;
using SymeZa.Globalizacao;
using System.Windows.Forms;
using System.IO;

namespace SymeZa.Explorador.Servicos
{
	public class ServiceEditorNodoRef
	{
		[IDClasseCodon("servicoEditorNodoRef")]
		public class ServicoEditorNodoRef : ServicoEditorNodoAbstrato
		{
			public ServicoEditorNodoRef()
			{
			}

			protected override bool ExecutarTemEditar(Nodo nodo, string nomeArquivoNodo)
			{
				return base.ExecutarTemEditar(nodo, nomeArquivoNodo);
			}

			/// <summary>
			/// Example: node file C:\lib\a.xml with ARQUIVO b.xml opens C:\lib\b.xml.
			/// </summary>
			protected override ServicoEditorNodoResposta ExecutarEditar(Nodo nodo, string nomeArquivoNodo)
			{
				if (nodo == null)
				{
					return null;
				}
				string text = this.BuscarAtributo(nodo, "ARQUIVO");
				// FILE is used when ARQUIVO is missing or empty.
				if (string.IsNullOrEmpty(text))
				{
					text = this.BuscarAtributo(nodo, "FILE");
				}
				try
				{
					FormEditarEntidade formEditarEntidade = this.PegarFormEditorEntidade();
					if (formEditarEntidade == null)
					{
						return null;
					}
					formEditarEntidade.Abrir(Path.Combine(Path.GetDirectoryName(nomeArquivoNodo), text));
				}
				catch
				{
					MessageBox.Show(Translator.Translate("${mensagens_EditorXML_sugestao:msg_texto_ErroAcessoArquivo}"), Translator.Translate("${mensagens_EditorXML_sugestao:msg_titulo_Erro}"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				return null;
			}

			/// <summary>
			/// Checks the node itself and then descends only into its first child; a node without
			/// children and without the attribute gives an empty string.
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
				// Null when the runtime object is not a FormEditarEntidade, in which case
				// ExecutarEditar returns without opening anything.
				return obj as FormEditarEntidade;
			}
		}
	}

	public class ServicoEditorNodoAbstrato : CodonAbstrato
	{
		[XMLAtributoString("nomeNodo", "")]
		private string m_nomeNodo;

		public string NomeNodo
		{
			get
			{
				return this.m_nomeNodo;
			}
			set
			{
				this.m_nomeNodo = value;
			}
		}

		public ServicoEditorNodoResposta Editar(Nodo nodo, string nomeArquivoNodo)
		{
			return this.ExecutarEditar(nodo, nomeArquivoNodo);
		}

		public bool TemEditar(Nodo nodo, string nomeArquivoNodo)
		{
			return this.ExecutarTemEditar(nodo, nomeArquivoNodo);
		}

		protected virtual ServicoEditorNodoResposta ExecutarEditar(Nodo nodo, string nomeArquivoNodo)
		{
			return null;
		}

		protected virtual bool ExecutarTemEditar(Nodo nodo, string nomeArquivoNodo)
		{
			// False for a null node; otherwise the name is compared with NomeNodo, ignoring case.
			return nodo != null && string.Compare(nodo.Nome, this.NomeNodo, true) == 0;
		}
	}
}
