/*
 * Keeps an ordered list of keyboard shortcuts, each tying a command path to key combinations, and
 * answers lookups by position, command path, command definition or key combination by returning
 * the first match or null. Add and Insert skip null entries and entries already present. With the
 * overwrite flag they merge key combinations into an existing shortcut for the same command
 * instead of storing a second one. Because lookups stop at the first hit, entries nearer the front
 * take precedence, which is why callers insert higher-priority sets at index 0. EstaoNoMesmoNivel
 * limits key-conflict searches to commands in the same group.
 */
using SymeZa.Comando;
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace SymeZa.Comando.Atalhos
{
	public class ComandoAtalhoColecao : CollectionBase, ICloneable
	{
		/// <summary>
		/// Root node name used when the file service writes a collection to XML.
		/// </summary>
		internal const string ATALHOS = "shortCuts";

		/// <summary>
		/// Out-of-range indices, including negative ones, yield null instead of throwing.
		/// </summary>
		public ComandoAtalho this[int index]
		{
			get
			{
				if (index < 0 || index >= base.Count)
				{
					return null;
				}
				return (base.List[index] as ComandoAtalho);
			}
		}

		/// <summary>
		/// Resolves the definition to its full extension path and delegates to the string indexer,
		/// so two definitions with the same path find the same shortcut.
		/// </summary>
		public ComandoAtalho this[ComandoDefinicaoCodon comandoDefinicao]
		{
			get
			{
				if (comandoDefinicao == null)
				{
					return null;
				}
				return this[comandoDefinicao.Extensao.CaminhoCompleto];
			}
		}

		/// <summary>
		/// Matching uses each shortcut's MesmoComando, and the list is scanned twice: once in
		/// Contains and once to fetch the entry.
		/// </summary>
		public ComandoAtalho this[string comando]
		{
			get
			{
				if (comando == null)
				{
					return null;
				}
				if (!this.Contains(comando))
				{
					return null;
				}
				return this.ObterComandoAtalho(comando);
			}
		}

		/// <summary>
		/// Returns the first shortcut whose combinations include the given one, even if later
		/// entries use it too.
		/// </summary>
		public ComandoAtalho this[CombinacaoTeclas combinacaoTeclas]
		{
			get
			{
				if (combinacaoTeclas == null)
				{
					return null;
				}
				return this.ObterComandoAtalho(combinacaoTeclas);
			}
		}

		public ComandoAtalhoColecao()
		{
		}

		public void Add(ComandoAtalhoColecao comandosAtalho)
		{
			this.Add(comandosAtalho, false);
		}

		public void Add(ComandoAtalhoColecao comandosAtalho, bool sobrescrever)
		{
			if (comandosAtalho == null)
			{
				return;
			}
			foreach (ComandoAtalho comandosAtalho2 in comandosAtalho)
			{
				this.Add(comandosAtalho2, sobrescrever);
			}
		}

		public void Add(ComandoAtalho comandoAtalho)
		{
			this.Add(comandoAtalho, false);
		}

		/// <summary>
		/// With sobrescrever false, a second shortcut for a command already listed is appended as
		/// its own entry. With true, its combinations are added to the existing entry and the
		/// passed object itself is not stored.
		/// </summary>
		public void Add(ComandoAtalho comandoAtalho, bool sobrescrever)
		{
			if (comandoAtalho == null || comandoAtalho.ComandoDefinicao == null)
			{
				return;
			}
			if (this.Contains(comandoAtalho))
			{
				return;
			}
			if (sobrescrever && this.Contains(comandoAtalho.ComandoDefinicao))
			{
				ComandoAtalho item = this[comandoAtalho.ComandoDefinicao];
				item.CombinacoesTeclas.Add(comandoAtalho.CombinacoesTeclas);
				return;
			}
			this.Adicionar(comandoAtalho);
		}

		public void Insert(int index, ComandoAtalhoColecao comandosAtalho)
		{
			this.Insert(index, comandosAtalho, false);
		}

		/// <summary>
		/// Every item goes to the same index, so the inserted block ends up reversed: inserting [A,
		/// B] at 0 into [X] gives [B, A, X].
		/// </summary>
		public void Insert(int index, ComandoAtalhoColecao comandosAtalho, bool sobrescrever)
		{
			if (comandosAtalho == null)
			{
				return;
			}
			foreach (ComandoAtalho comandosAtalho2 in comandosAtalho)
			{
				this.Insert(index, comandosAtalho2, sobrescrever);
			}
		}

		public void Insert(int index, ComandoAtalho comandoAtalho)
		{
			this.Insert(index, comandoAtalho, false);
		}

		public void Insert(int index, ComandoAtalho comandoAtalho, bool sobrescrever)
		{
			if (comandoAtalho == null || comandoAtalho.ComandoDefinicao == null)
			{
				return;
			}
			if (this.Contains(comandoAtalho))
			{
				return;
			}
			if (sobrescrever && this.Contains(comandoAtalho.ComandoDefinicao))
			{
				ComandoAtalho item = this[comandoAtalho.ComandoDefinicao];
				item.CombinacoesTeclas.Add(comandoAtalho.CombinacoesTeclas);
				return;
			}
			this.Inserir(index, comandoAtalho);
		}

		public bool Contains(CombinacaoTeclas combinacaoTeclas)
		{
			bool result;
			foreach (ComandoAtalho comandoAtalho in this)
			{
				if (comandoAtalho.CombinacoesTeclas.Contains(combinacaoTeclas))
				{
					result = true;
					return result;
				}
			}
			result = false;
			return result;
		}

		/// <summary>
		/// Compares with the == operator rather than by command, so a distinct object for the same
		/// command does not count as contained.
		/// </summary>
		public bool Contains(ComandoAtalho comandoAtalho)
		{
			bool result;
			foreach (ComandoAtalho comandoAtalho2 in this)
			{
				if (comandoAtalho == comandoAtalho2)
				{
					result = true;
					return result;
				}
			}
			result = false;
			return result;
		}

		public bool Contains(ComandoDefinicaoCodon comandoDefinicao)
		{
			if (comandoDefinicao == null)
			{
				return false;
			}
			return this.Contains(comandoDefinicao.Extensao.CaminhoCompleto);
		}

		public bool Contains(string comando)
		{
			return this.IndexOf(comando) != -1;
		}

		/// <summary>
		/// Looks for a key conflict: another entry, not comandoAtalho itself, that uses the same
		/// combination and sits at the same level as comandoAtalho according to EstaoNoMesmoNivel.
		/// </summary>
		public ComandoAtalho ObterComandoAtalho(CombinacaoTeclas combinacaoTeclas, ComandoAtalho comandoAtalho)
		{
			ComandoAtalho result;
			foreach (ComandoAtalho comandoAtalho2 in this)
			{
				if (!(comandoAtalho2 == comandoAtalho))
				{
					if (comandoAtalho2.CombinacoesTeclas.Contains(combinacaoTeclas) && this.EstaoNoMesmoNivel(comandoAtalho, comandoAtalho2))
					{
						result = comandoAtalho2;
						return result;
					}
				}
			}
			result = null;
			return result;
		}

		/// <summary>
		/// Both paths get a trailing slash before the prefix tests, and if either command lives
		/// under the general group they always conflict. Otherwise the lazy regex captures the
		/// group of comandoAtalho, so "/formPrincipal/comandos/editor/copiar/" yields
		/// "/formPrincipal/comandos/editor/". The other command conflicts only if its path starts
		/// with that same group, ignoring case. A path of comandoAtalho outside
		/// "/formPrincipal/comandos/" never matches.
		/// </summary>
		private bool EstaoNoMesmoNivel(ComandoAtalho comandoAtalho, ComandoAtalho comandoFilho)
		{
			string text = "/formPrincipal/comandos";
			string text2 = text + "/geral";
			string caminhoFilho = comandoFilho.ComandoDefinicao.Extensao.CaminhoCompleto + "/";
			if (caminhoFilho.StartsWith(text2, StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			string subject = comandoAtalho.ComandoDefinicao.Extensao.CaminhoCompleto + "/";
			if (subject.StartsWith(text2, StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			string pattern = "^" + text + "/.+?/";
			Match match = Regex.Match(subject, pattern, RegexOptions.IgnoreCase);
			return match.Success && (string.Compare(match.Value, text, true) == 0 || caminhoFilho.StartsWith(match.Value, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Linear scan that returns the first position whose entry reports MesmoComando, or -1 when
		/// none does.
		/// </summary>
		public int IndexOf(string comando)
		{
			for (int i = 0; i < base.Count; i++)
			{
				if (this[i].MesmoComando(comando))
				{
					return i;
				}
			}
			return -1;
		}

		private void Adicionar(ComandoAtalho comandoAtalho)
		{
			base.List.Add(comandoAtalho);
		}

		private void Inserir(int index, ComandoAtalho comandoAtalho)
		{
			base.List.Insert(index, comandoAtalho);
		}

		private ComandoAtalho ObterComandoAtalho(string comando)
		{
			ComandoAtalho result;
			foreach (ComandoAtalho comandoAtalho in this)
			{
				if (comandoAtalho.MesmoComando(comando))
				{
					result = comandoAtalho;
					return result;
				}
			}
			result = null;
			return result;
		}

		private ComandoAtalho ObterComandoAtalho(CombinacaoTeclas combinacaoTeclas)
		{
			ComandoAtalho result;
			foreach (ComandoAtalho comandoAtalho in this)
			{
				if (comandoAtalho.CombinacoesTeclas.Contains(combinacaoTeclas))
				{
					result = comandoAtalho;
					return result;
				}
			}
			result = null;
			return result;
		}

		/// <summary>
		/// Builds the copy through Add without overwrite, so an item whose Clone result is null or
		/// not a ComandoAtalho is left out.
		/// </summary>
		public object Clone()
		{
			ComandoAtalhoColecao comandoAtalhoColecao = new ComandoAtalhoColecao();
			foreach (ComandoAtalho comandoAtalho in this)
			{
				comandoAtalhoColecao.Add(comandoAtalho.Clone() as ComandoAtalho);
			}
			return comandoAtalhoColecao;
		}
	}
}
