using System;
using System.Collections;

namespace SymeZa.AddIns
{
	/// <summary>
	/// Keeps one instance of each factory, made on its first request.
	/// </summary>
	internal class FactoryPool
	{
		private static Hashtable m_factories = new Hashtable();

		private FactoryPool()
		{
		}

		internal static object ObterFactory(Type tipo)
		{
			lock (m_factories)
			{
				if (m_factories[tipo] == null)
				{
					m_factories[tipo] = Activator.CreateInstance(tipo, true);
				}
				return m_factories[tipo];
			}
		}
	}
}
