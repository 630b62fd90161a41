/*
 * Runs a script file through a VSAHost that is built on first execution and then reused. The file
 * path comes from the arquivo attribute and is resolved relative to the directory holding the
 * add-in's own file.
 */
using SymeZa.VSA;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns;
using System.IO;

namespace SymeZa.Comando
{
	/// <summary>
	/// Comando para execução de código VSA
	/// </summary>
	[IDClasseCodon("comandoScript")]
	public class ComandoScriptCodon : ComandoAbstrato
	{
		#region m_vsaHost - Variável para uso do VSAHost gerado sob demanda
		/// <summary>
		/// Stays null until the first execution; afterwards every execution reuses the same host.
		/// </summary>
		private VSAHost m_vsaHost = null;
		#endregion m_vsaHost - Variável para uso do VSAHost gerado sob demanda
		#region public ComandoScriptCodon() - Construtor da classe
		/// <summary>
		/// Construtor da classe
		/// </summary>
		public ComandoScriptCodon()
		{

		}
		#endregion public ComandoScriptCodon() - Construtor da classe
		#region protected override object ExecutarComando() - SOBREDEFINIÇÃO do método da classe comando
		/// <summary>
		/// SOBREDEFINIÇÃO do método da classe comando
		/// </summary>
		/// <returns></returns>
		protected override object ExecutarComando()
		{
			return this.VSAHost.Executar();
		}
		#endregion protected override object ExecutarComando() - SOBREDEFINIÇÃO do método da classe comando
		#region private VSAHost VSAHost - Gera uma instância de VSAHost conforme arquivo do atributo - Inciliazação sob demanda
		private VSAHost VSAHost
		{
			get
			{
				// The host is built only once, so changing Arquivo after the first execution does
				// not change which file runs.
				if (this.m_vsaHost == null)
				{
					VSAHostFactory factoryVSAHost = new VSAHostFactory(VSARuntime.GetRuntime());
					this.m_vsaHost = factoryVSAHost.FabricarDoArquivo(this.Arquivo);
				}
				return this.m_vsaHost;
			}
		}
		#endregion private VSAHost VSAHos - Gera uma instância de VSAHost conforme arquivo do atributo - Inciliazação sob demanda
		#region public string Arquivo - Propriedade que expõe o arquivo do atributo - caminho completo
		public string Arquivo
		{
			get
			{
				// Resolves the stored name against the add-in file's full directory. Example:
				// add-in file C:\app\addins\x.addin and arquivo scripts\a.js give
				// C:\app\addins\scripts\a.js; an absolute arquivo is returned unchanged by
				// Path.Combine.
				string diretorioDoAddIn = Path.GetDirectoryName(Path.GetFullPath(this.AddIn.Arquivo));
				return Path.Combine(diretorioDoAddIn, m_arquivo);
			}
			set
			{
				// Stores the raw name, so reading Arquivo back gives the resolved path, not the
				// value that was set.
				this.m_arquivo = value;
			}
		}
		#endregion public string Arquivo - Propriedade que expõe o arquivo do atributo - caminho completo
		#region [XMLAtributoString("arquivo", "")] string m_arquivo - Variável que recebe o nome do arquivo -- Variável + Atributo
		/// <summary>
		/// Variável + Atributo que recebe o nome do arquivo
		/// </summary>
		[XMLAtributoString("arquivo", "")]
		private string m_arquivo;
		#endregion [XMLAtributoString("arquivo", "")] string m_arquivo - Variável que recebe o nome do arquivo -- Variável + Atributo
	}
}
