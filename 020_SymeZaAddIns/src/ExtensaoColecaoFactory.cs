/*
 * Builds an add-in's extension collection from the element children of an "extensoes" element,
 * producing one Extensao per element through ExtensaoFactory. Before the collection is sorted,
 * each extension's AntesDe list is extended with the IDs of the siblings that follow it in the
 * document.
 */
using System;
using System.Xml;
using System.Collections;

namespace SymeZa.AddIns {
	/// <summary>
	/// Fábrica do ExtensaoColecao
	/// </summary>
	internal class ExtensaoColecaoFactory {
		private AddIn m_addIn;
		private Extensao m_root;

		private ExtensaoFactory m_extensaoFactory;
		#region Construtores...
		internal ExtensaoColecaoFactory(AddIn addIn, Extensao root){
			m_addIn  = addIn;
			m_root = root;
		}
		#endregion
		#region Propriedades...
		private AddIn AddIn {
			get { return m_addIn; }
		}
		private Extensao Root {
			get { return m_root; }
		}
		private ExtensaoFactory ExtensaoFactory {
			get {
				if (m_extensaoFactory == null) {
					m_extensaoFactory = new ExtensaoFactory(this.AddIn, Root);
				}
				return m_extensaoFactory;
			}
		}
		#endregion
		#region Métodos de fabricação...
		internal ExtensaoColecao Fabricar(XmlNode xml){
			// An attribute node yields null, while a missing node yields an empty collection.
			if (xml is XmlAttribute) return null;
			if (xml == null) return new ExtensaoColecao();
			ExtensaoColecao colecao = new ExtensaoColecao();
			foreach (XmlNode node in xml.ChildNodes) {
				// Only elements count, so text and comment children are skipped.
				if (node is XmlElement) {
					colecao.Add(this.ExtensaoFactory.Fabricar(node));
				}
			}
			Fabricar_AjustarAntesDe(colecao);
			colecao.Ordenar();
			return colecao;
		}
		private void Fabricar_AjustarAntesDe(ExtensaoColecao colecao){
			// For example, with siblings A, B and C under one Parent in that order, A gets B and
			// C, B gets C, and C keeps only its own entries.
			for (int i=0; i < colecao.Count; i++){
				ArrayList nodesID = new ArrayList();
				for (int j=i + 1; j < colecao.Count; j++) {
					if (colecao[i].Parent.Equals(colecao[j].Parent)){
						nodesID.Add(colecao[j].ID);
					}
				}
				Fabricar_AjustarAntesDe_CorrigirExtensao(colecao[i], nodesID);
			}
		}
		/// <summary>
		/// The IDs of later siblings come first, followed by the extension's own AntesDe entries
		/// that are not already present, compared case-insensitively. The array is replaced even
		/// when both are empty.
		/// </summary>
		private void Fabricar_AjustarAntesDe_CorrigirExtensao(Extensao extensao, ArrayList lista){
			if (extensao.AntesDe != null) {
				for (int i=0; i < extensao.AntesDe.Length; i++){
					if (!ListaContemID(extensao.AntesDe[i], lista)){
						lista.Add(extensao.AntesDe[i]);
					}
				}
			}
			String[] strs = new String[lista.Count];
			for (int i=0; i < lista.Count; i++){
				strs[i] = lista[i] as String;
			}
			extensao.AntesDe = strs;
		}
		private bool ListaContemID(string id, ArrayList lista){
			for (int i=0; i < lista.Count; i++){
				if (String.Compare(id, (string)lista[i], true) == 0) {
					return true;
				}
			}
			return false;
		}
		internal ExtensaoColecao Fabricar(XmlDocument xml){
			if (xml == null) return new ExtensaoColecao();
			return Fabricar(XML.XMLUtil.ObterElemento(xml.DocumentElement, "extensoes"));
		}
		#endregion
	}
}
