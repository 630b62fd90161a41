/*
 * Collects a field box for each non-public instance field of a type and of its base types up to
 * object, using the pooled FieldBoxFactory.
 */
using System;
using System.Reflection;

namespace SymeZa.AddIns.XML {
	/// <summary>
	/// Dados definidos por FieldInfo
	/// </summary>
	public class FieldBoxColecaoFactory {
		#region Construtores...
		public FieldBoxColecaoFactory(){}
		#endregion
		public FieldBoxColecao Fabricar(Type type){
			FieldBoxColecao colecao = new FieldBoxColecao();
			FieldBoxFactory fieldBoxFactory = FactoryPool.ObterFactory(typeof(FieldBoxFactory)) as FieldBoxFactory;
			Type tipoAtual = type;
			while (tipoAtual != typeof(object)){
				// Private fields of a base type are returned only when that base type itself is
				// queried, which is why the loop walks BaseType.
				FieldInfo[] fieldInfos = tipoAtual.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				foreach(FieldInfo fieldInfo in fieldInfos){
					colecao.Add(fieldBoxFactory.Fabricar(fieldInfo));
				}
				tipoAtual = tipoAtual.BaseType;
			}
			return colecao;
		}
	}
}
