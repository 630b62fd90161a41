using System;
using System.Globalization;
using SymeZa.Matematica;
using SymeZa.XML;

namespace SymeZa.Medidas
{
	/// <summary>
	/// As medidas de um nodo de dimensão (INSERTDIMENSION, PROPOSEDVALUE): WIDTH, HEIGHT e DEPTH,
	/// com os valores propostos que o nodo lista em PROPOSEDVALUES.
	/// </summary>
	public class Dimensao : IDisposable
	{
		/// <summary>
		/// Diferença até a qual uma medida proposta vale como igual à pedida.
		/// </summary>
		private const float TOLERANCIA = 2f;

		private Nodo m_nodo;

		public Dimensao(Nodo nodo)
		{
			m_nodo = nodo.Clone();
			Largura = Converte.ToSingle(nodo.Atributos["WIDTH"].Valor);
			Altura = Converte.ToSingle(nodo.Atributos["HEIGHT"].Valor);
			Profundidade = Converte.ToSingle(nodo.Atributos["DEPTH"].Valor);
		}

		public float Largura { get; set; }

		public float Altura { get; set; }

		public float Profundidade { get; set; }

		/// <summary>
		/// O primeiro valor proposto cujas medidas, as que ele declara, são as da dimensão dada;
		/// nulo sem dimensão ou sem valor proposto que sirva.
		/// </summary>
		public Dimensao BuscarProposedValido(Dimensao dimensao)
		{
			Nodo propostos = m_nodo == null ? null : m_nodo.Filhos["PROPOSEDVALUES"];
			if (dimensao == null || propostos == null)
			{
				return null;
			}
			foreach (Nodo proposto in propostos.Filhos)
			{
				if (MedidaServe(proposto, "WIDTH", dimensao.Largura) && MedidaServe(proposto, "HEIGHT", dimensao.Altura)
				    && MedidaServe(proposto, "DEPTH", dimensao.Profundidade))
				{
					return new Dimensao(proposto);
				}
			}
			return null;
		}

		public Nodo SalvarParaNodo()
		{
			return SalvarParaNodo(false, false);
		}

		/// <summary>
		/// O nodo com as medidas atuais; sem filhos, ou só com as três medidas, quando pedido.
		/// </summary>
		public Nodo SalvarParaNodo(bool semFilhos, bool somenteMedidas)
		{
			Nodo nodo = new Nodo(m_nodo.Nome, string.Empty);
			if (!somenteMedidas)
			{
				foreach (Atributo atributo in m_nodo.Atributos.GetArray())
				{
					nodo.Atributos.Add(new Atributo(atributo.Nome, atributo.Valor));
				}
				foreach (Nodo filho in m_nodo.Filhos)
				{
					if (!semFilhos)
					{
						nodo.Filhos.Add(filho.Clone());
					}
				}
			}
			Definir(nodo, "WIDTH", Largura);
			Definir(nodo, "HEIGHT", Altura);
			Definir(nodo, "DEPTH", Profundidade);
			return nodo;
		}

		public void Dispose()
		{
			m_nodo = null;
		}

		private static bool MedidaServe(Nodo proposto, string medida, float valor)
		{
			Atributo atributo;
			return !proposto.Atributos.TryGet(medida, out atributo)
			       || FuncoesMatematicas.ValorEqual(Converte.ToSingle(atributo.Valor), valor, TOLERANCIA);
		}

		private static void Definir(Nodo nodo, string medida, float valor)
		{
			string texto = valor.ToString(CultureInfo.InvariantCulture);
			if (nodo.Atributos.Exists(medida))
			{
				nodo.Atributos[medida].Valor = texto;
			}
			else
			{
				nodo.Atributos.Add(new Atributo(medida, texto));
			}
		}
	}
}
