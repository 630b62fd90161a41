using System;
using System.Collections.Generic;

namespace SymeZa.ClassesPadroes
{
	/// <summary>
	/// Guarda instâncias de tipos registrados para reuso: GetObject entrega uma guardada ou cria
	/// outra pela fábrica do tipo; ReleaseObject devolve a instância, até o máximo do tipo.
	/// </summary>
	public class ObjectPool
	{
		public delegate object CreateObject();

		private class TipoRegistrado
		{
			public CreateObject Fabrica;
			public int Maximo;
			public int Incremento;
			public readonly Stack<object> Livres = new Stack<object>();
		}

		private readonly Dictionary<Type, TipoRegistrado> m_tipos = new Dictionary<Type, TipoRegistrado>();

		/// <summary>
		/// Registra o tipo com a sua fábrica; quantidadeInicial instâncias são criadas já, no
		/// máximo quantidadeMaxima ficam guardadas, e cada falta cria incremento instâncias.
		/// </summary>
		public void RegisterType(Type tipo, CreateObject fabrica, int quantidadeInicial, int quantidadeMaxima, int incremento)
		{
			TipoRegistrado registro = new TipoRegistrado { Fabrica = fabrica, Maximo = quantidadeMaxima, Incremento = incremento };
			lock (m_tipos)
			{
				m_tipos[tipo] = registro;
				for (int i = 0; i < quantidadeInicial && i < quantidadeMaxima; i++)
				{
					registro.Livres.Push(fabrica());
				}
			}
		}

		public object GetObject(Type tipo)
		{
			lock (m_tipos)
			{
				TipoRegistrado registro = m_tipos[tipo];
				for (int i = 1; registro.Livres.Count == 0 && i < registro.Incremento; i++)
				{
					registro.Livres.Push(registro.Fabrica());
				}
				return registro.Livres.Count > 0 ? registro.Livres.Pop() : registro.Fabrica();
			}
		}

		public void ReleaseObject(object objeto)
		{
			if (objeto == null)
			{
				return;
			}
			lock (m_tipos)
			{
				TipoRegistrado registro;
				if (m_tipos.TryGetValue(objeto.GetType(), out registro) && registro.Livres.Count < registro.Maximo)
				{
					registro.Livres.Push(objeto);
				}
			}
		}
	}
}
