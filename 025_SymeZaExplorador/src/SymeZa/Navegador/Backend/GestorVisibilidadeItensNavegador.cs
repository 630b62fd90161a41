using System;
using System.Collections.Generic;

namespace SymeZa.Navegador.Backend
{
	/// <summary>
	/// Os itens do explorador que o usuário ocultou no navegador.
	/// </summary>
	public class GestorVisibilidadeItensNavegador
	{
		private static readonly GestorVisibilidadeItensNavegador m_gestor = new GestorVisibilidadeItensNavegador();

		private readonly HashSet<string> m_ocultos = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

		private GestorVisibilidadeItensNavegador()
		{
		}

		public static GestorVisibilidadeItensNavegador GetGestorVisibilidadeItensNavegador()
		{
			return m_gestor;
		}

		public bool ContainsItemExplorador(string id)
		{
			return id != null && m_ocultos.Contains(id);
		}
	}
}
