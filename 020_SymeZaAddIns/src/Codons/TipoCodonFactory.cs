/*
 * Wraps a type in a TipoCodon, with its id taken from IDClasseCodonAttribute, only if the type
 * implements an interface with ICodon's simple name; otherwise returns null.
 */
using System;

namespace SymeZa.AddIns.Codons {
	internal class TipoCodonFactory {
		public TipoCodonFactory(){}
		internal TipoCodon Fabricar(AssemblyBox assemblyBox, Type tipo){
			if (assemblyBox == null) return null;
			if (tipo == null) return null;
			if (tipo.GetInterface( typeof(ICodon).Name ) == null) return null;
			return new TipoCodon(IDClasseCodonAttribute.GetID(tipo), assemblyBox, tipo.FullName, tipo);
		}
	}
}
