/*
 * A single shared instance holds the collection of loaded add-in assemblies, which
 * AssemblyBoxFactory checks by name to reuse an assembly instead of reading it again. It also
 * holds a folder path that starts as an empty string. Both the instance and the collection are
 * created on first access, without locking.
 */
using SymeZa.AddIns.Codons;

namespace SymeZa.AddIns
{
	/// <summary>
	/// Gerencia runtime dos assemblies dos addins carregados
	/// </summary>
	public class GestorRuntime
	{
		private static GestorRuntime m_gestorRuntime;
		AssemblyBoxColecao m_assemblies;
		string m_pastaAssemblies = "";

		private GestorRuntime()
		{
		}

		public static GestorRuntime GetGestorRuntime()
		{
			if(m_gestorRuntime == null)
			{
				m_gestorRuntime = new GestorRuntime();
			}
			return m_gestorRuntime;
		}

		internal AssemblyBoxColecao Assemblies
		{
			get
			{
				if(m_assemblies == null)
				{
					m_assemblies = new AssemblyBoxColecao();
				}
				return m_assemblies;
			}
		}

		public string PastaAssemblies
		{
			get
			{
				return m_pastaAssemblies;
			}
			set
			{
				m_pastaAssemblies = value;
			}
		}
	}
}
