/*
 * Resolves a slash-separated path one segment at a time, starting from a root extension. Existing
 * children are reused. Missing children are created only when forcarProver is set, and they are
 * created as Link nodes when a link path was given. Each node reached registers the add-in, if
 * there is one, both ways. The result is null as soon as a segment is missing and creation is not
 * forced.
 */
using System;

namespace SymeZa.AddIns
{
	/// <summary>
	/// Summary description for ExtensaoProvedor.
	/// </summary>
	internal class ExtensaoProvedor
	{
		private string m_caminhoLink;
		private AddIn m_addIn;
		private Extensao m_root;
		private bool m_forcarProver;

		public ExtensaoProvedor(AddIn addIn, Extensao root, bool forcarProver)
		{
			m_addIn = addIn;
			m_root = root;
			m_forcarProver = forcarProver;
		}
		public ExtensaoProvedor(AddIn addIn, Extensao root, bool forcarProver, string caminhoLink):this(addIn, root, forcarProver)
		{
			CaminhoLink = caminhoLink;
		}

		public string CaminhoLink
		{
			get
			{
				return m_caminhoLink;
			}
			set
			{
				m_caminhoLink = value;
			}
		}

		private AddIn AddIn
		{
			get
			{
				return m_addIn;
			}
		}

		private Extensao Root
		{
			get
			{
				return m_root;
			}
		}

		private bool ForcarProver
		{
			get
			{
				return m_forcarProver;
			}
		}

		public Extensao Prover(string caminho)
		{
			int i=0;

			// Empty segments are skipped, so "/Menu//Arquivo/" resolves the same as
			// "Menu/Arquivo"; an empty path returns the root itself.
			string[] diretorios = caminho.Split(new char[] {'/'});
			

			Extensao extensaoPai = m_root;
			for (; i < diretorios.Length && extensaoPai != null; i++)
			{
				if (!(diretorios[i].Equals("")))
				{
					extensaoPai = RegistrarExtensao(ProverExtensao(extensaoPai, diretorios[i]));
				}
			}

			return extensaoPai;
		}

		private Extensao RegistrarExtensao(Extensao extensao)
		{
			// With a null add-in, as GestorAddIns passes, nothing is registered and the node is
			// returned unchanged.
			if ( AddIn != null && extensao != null )
			{
				if ( extensao.AddIns != null )
				{
					extensao.AddIns.Add(AddIn);
				}
				
				AddIn.Extensoes.Add(extensao);
			}
            return extensao;
		}

		private Extensao ProverExtensao(Extensao extensaoPai, string id)
		{
			if (extensaoPai.Filhos[id] != null)
			{
				return extensaoPai.Filhos[id];
			}
			else if(ForcarProver)
			{
				Extensao nova;
                if (CaminhoLink != null)
				{
					// Every missing segment becomes a Link to the same CaminhoLink, including
					// intermediate ones: resolving "A/B" with neither present creates both A and B
					// as links.
					nova = new Link(id, CaminhoLink);
				}
				else
				{
					nova = new Extensao(id);
				}
                // The parent is set before the node joins the list, so its CaminhoCompleto is
                // already complete when it is found later.
                nova.Parent = extensaoPai;
				extensaoPai.Filhos.Add(nova);

				return nova;
			}
			return null;
		}
	}

}
