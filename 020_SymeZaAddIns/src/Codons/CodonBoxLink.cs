using System;
using System.Xml;

namespace SymeZa.AddIns.Codons
{
	/// <summary>
	/// A Link's box: everything comes from the box of the linked extension but the Extensao, which
	/// is the Link itself.
	/// </summary>
	internal class CodonBoxLink : ICodonBox
	{
		private ICodonBox m_codonBox;
		private Extensao m_extensao;

		internal CodonBoxLink(ICodonBox codonBox)
		{
			m_codonBox = codonBox;
		}

		public event EventHandler AoIniciar
		{
			add { m_codonBox.AoIniciar += value; }
			remove { m_codonBox.AoIniciar -= value; }
		}

		public ICodon Codon
		{
			get { return m_codonBox.Codon; }
		}

		public AddIn AddIn
		{
			get { return m_codonBox.AddIn; }
			set { m_codonBox.AddIn = value; }
		}

		public Extensao Extensao
		{
			get { return m_extensao; }
			set { m_extensao = value; }
		}

		public XmlNode Nodo
		{
			get { return m_codonBox.Nodo; }
			set { m_codonBox.Nodo = value; }
		}

		public bool EstaCorrompido
		{
			get { return m_codonBox.EstaCorrompido; }
		}

		public bool EstaIniciado
		{
			get { return m_codonBox.EstaIniciado; }
		}

		public void Iniciar()
		{
			m_codonBox.Iniciar();
		}

		public ICodon InstanciarObjeto()
		{
			return m_codonBox.InstanciarObjeto();
		}
	}
}
