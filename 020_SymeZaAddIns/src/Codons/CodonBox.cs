using System;
using System.Xml;
using SymeZa.AddIns.XML;
using SymeZa.Utilitarios;

namespace SymeZa.AddIns.Codons
{
	/// <summary>
	/// Holds an extension's XML element until its codon is first needed, then builds the codon: the
	/// class whose codon id is the element's name, from the add-in assemblies, with its fields read
	/// from the element's attributes and the codons of the extension's children as its Filhos.
	/// </summary>
	public class CodonBox : ICodonBox
	{
		private ICodon m_codon;
		private AddIn m_addIn;
		private Extensao m_extensao;
		private XmlNode m_nodo;
		private bool m_estaIniciado;
		private bool m_estaCorrompido;

		internal CodonBox(AddIn addIn, Extensao extensao, XmlNode nodo)
		{
			m_addIn = addIn;
			m_extensao = extensao;
			m_nodo = nodo;
		}

		public event EventHandler AoIniciar;

		public ICodon Codon
		{
			get { return m_codon; }
		}

		public AddIn AddIn
		{
			get { return m_addIn; }
			set { m_addIn = value; }
		}

		public Extensao Extensao
		{
			get { return m_extensao; }
			set { m_extensao = value; }
		}

		public XmlNode Nodo
		{
			get { return m_nodo; }
			set { m_nodo = value; }
		}

		/// <summary>
		/// True once started without a codon: no assembly has the codon id, or building it failed.
		/// </summary>
		public bool EstaCorrompido
		{
			get { return m_estaCorrompido; }
		}

		public bool EstaIniciado
		{
			get { return m_estaIniciado; }
		}

		/// <summary>
		/// Runs once; EstaIniciado is set first, so a codon that reaches its own box while it is being
		/// built does not build it again. A failure is shown in an error dialog.
		/// </summary>
		public void Iniciar()
		{
			if (m_estaIniciado)
			{
				return;
			}
			m_estaIniciado = true;
			try
			{
				m_codon = InstanciarObjeto();
			}
			catch (Exception e)
			{
				new DialogoErro("Carregando codon " + Extensao.CaminhoCompleto, null, AddIn == null ? null : AddIn.Arquivo, e).Show();
			}
			m_estaCorrompido = m_codon == null;
			if (!m_estaCorrompido && AoIniciar != null)
			{
				AoIniciar(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The children's codons are built before this one ends its initialisation, so a codon sees
		/// them in AoTerminarInicializacao. Null when no assembly has the codon id.
		/// </summary>
		public ICodon InstanciarObjeto()
		{
			TipoCodon tipo = GestorRuntime.GetGestorRuntime().Assemblies.ProcurarTipoCodon(Nodo.Name);
			ICodon codon = tipo == null ? null : tipo.ConstruirInstancia();
			if (codon == null)
			{
				return null;
			}
			codon.Caminho = Extensao.ID;
			codon.AddIn = AddIn;
			codon.Extensao = Extensao;
			SerializerAddIn.NodoParaObjeto(codon, tipo, Nodo);

			CodonColecao filhos = new CodonColecao();
			for (int i = 0; i < Extensao.Filhos.Count; i++)
			{
				filhos.Add(Extensao.Filhos[i].Codon);
			}
			codon.Filhos = filhos;

			CodonAbstrato codonAbstrato = codon as CodonAbstrato;
			if (codonAbstrato != null)
			{
				codonAbstrato.SetCodonBox(this);
				codonAbstrato.InternalAoTerminarInicializacao();
			}
			return codon;
		}

		/// <summary>
		/// Frees the element once the codon no longer needs its attributes.
		/// </summary>
		public void DestruirXMLNode()
		{
			m_nodo = null;
		}
	}
}
