namespace SymeZa.XML
{
    using System;
    
	/// <summary>
	/// The type must have a parameterless constructor; if it does not implement the interface, the
	/// lookup returns null and the built-in rules apply.
	/// </summary>
	public class XMLSerializadorAttribute : Attribute
	{
	    private Type tipoSerializador;
	
		public XMLSerializadorAttribute(Type serializador) 
		{
			this.tipoSerializador = serializador;
		}

		public Type TipoSerializador
		{
			get
			{
				return this.tipoSerializador;
			}
		}

		/// <summary>
		/// Cria o serializador
		/// </summary>
		public ISerializarObjetoParaNodo ObterSerializador()
		{
			// Se tipo nao existir, retorna nulo
			if (this.TipoSerializador == null)
			{
			    return null;
			}
			
			// Cria o objeto
			object o = Activator.CreateInstance(this.TipoSerializador);

			// Converte
			return o as ISerializarObjetoParaNodo;
		}

	}
}
