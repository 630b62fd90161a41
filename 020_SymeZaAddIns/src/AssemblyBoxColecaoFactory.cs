/*
 * Builds the collection of assembly boxes for one add-in from the children of an "assemblies"
 * element and stores it on that add-in. Each child goes through AssemblyBoxFactory and then
 * through the shared base collection, so boxes with the same Nome are reused across add-ins.
 */
using System;
using System.Xml;

namespace SymeZa.AddIns {
	internal class AssemblyBoxColecaoFactory {
		private AddIn m_addIn;
		private AssemblyBoxColecao m_colecaoBase;

		private AssemblyBoxFactory m_assemblyBoxFactory;
		#region Construtores...
		public AssemblyBoxColecaoFactory(AddIn addIn, AssemblyBoxColecao colecaoBase){
			m_addIn      = addIn;
			m_colecaoBase = colecaoBase;
		}
		#endregion
		#region Propriedades...
		public AddIn AddIn {
			get { return m_addIn; }
		}
		public AssemblyBoxColecao ColecaoBase {
			get { return m_colecaoBase; }
		}
		public AssemblyBoxFactory AssemblyBoxFactory {
			get {
				if (m_assemblyBoxFactory == null) {
					m_assemblyBoxFactory = new AssemblyBoxFactory(this.AddIn);
				}
				return m_assemblyBoxFactory;
			}
		}
		#endregion
		#region Métodos de fabricação...
		public AssemblyBoxColecao Fabricar(XmlDocument xml){
			return Fabricar(XML.XMLUtil.ObterElemento(xml.DocumentElement, "assemblies"));
		}
		public AssemblyBoxColecao Fabricar(XmlNode xmlNode){
			AssemblyBoxColecao colecao = null;
			// With no node, the result is null, and that null is still assigned to the add-in's
			// Assemblies.
			if (xmlNode != null) {
				colecao = new AssemblyBoxColecao();
				foreach (XmlNode node in xmlNode.ChildNodes){
					if (!(node is XmlAttribute)) {
						colecao.Add(ValidarComColecaoBase(this.AssemblyBoxFactory.Fabricar(node)));
					}
				}
			}
			if (this.AddIn != null) {
				this.AddIn.Assemblies = colecao;
			}
			return colecao;
		}
		private AssemblyBox ValidarComColecaoBase(AssemblyBox assemblyBox){
			if (assemblyBox == null) return null;
			if (ColecaoBase == null) return assemblyBox;
			// For example, a second add-in that lists an assembly whose Nome is already in the
			// base gets the stored box, not a new one.
			if (ColecaoBase.Contains(assemblyBox.Nome)) return ColecaoBase[assemblyBox.Nome];
			ColecaoBase.Add(assemblyBox);
			return assemblyBox;
		}
		#endregion
	}
}
