namespace SymeZa.XML
{
    using System;
    
	/// <summary>
	/// Names a type that must have a public parameterless constructor; a new instance is created on
	/// every lookup.
	/// </summary>
	public class XMLDeserializadorAttribute : Attribute
	{
	    private Type tipoDeserializador;
	
		public XMLDeserializadorAttribute(Type serializador) 
		{
			this.tipoDeserializador = serializador;
		}

		public Type TipoDeserializador
		{
			get
			{
				return this.tipoDeserializador;
			}
		}

		/// <summary>
		/// Cria o deserializador
		/// </summary>
		public IDeserializarNodoParaObjeto ObterSerializador()
		{
			// Se tipo nao existir, retorna nulo
			if (this.TipoDeserializador == null)
			{
			    return null;
			}
			
			// Cria o objeto
			object o = Activator.CreateInstance(this.TipoDeserializador);

			// Converte
			return o as IDeserializarNodoParaObjeto;
		}

	}
}
