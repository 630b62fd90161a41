/*
 * Indexes add-ins by their Arquivo value in a dictionary; when an add-in arrives whose key is
 * already stored, the stored one is kept and the newcomer is skipped.
 */
using System;
using System.Collections;

namespace SymeZa.AddIns {
	public class AddInColecao : DictionaryBase {

		public AddInColecao() {
		}

		public void Add(AddIn addIn){
			if (!Dictionary.Contains(addIn.Arquivo)){
				Dictionary.Add(addIn.Arquivo, addIn);
			}
		}
		public void Add(AddInColecao colecao){
			foreach(AddIn addIn in colecao.Values) {
				if (!Dictionary.Contains(addIn.Arquivo)){
					Dictionary.Add(addIn.Arquivo, addIn);
				}
			}
		}
		public ICollection Values {
			get { return Dictionary.Values; }
		}
		public AddIn this[string key]{
			get { return (AddIn) Dictionary[key]; }
		}

	}
}
