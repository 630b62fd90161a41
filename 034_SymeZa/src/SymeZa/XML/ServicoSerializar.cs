namespace SymeZa.XML
{
    using System;
    using System.Reflection;
    
	public class ServicoSerializar
	{
		public ServicoSerializar() 
		{
		}

		/// <summary>
		/// Serializa um objeto para nodo
		/// </summary>
		public Nodo ObjetoParaNodo(object objeto)
		{
			// Cria o classe que sabe como serializar diretamente
			Serialization.ObjectSerializer serializador = new Serialization.ObjectSerializer(objeto);

			// Retorna o nodo serializado
			return serializador.Serialize();
		}

		/// <summary>
		/// Deserializa a partir do nodo
		/// </summary>
		public object NodoParaObjeto(Nodo nodo, Type tipo)
		{
			// Cria o classe que sabe como deserializar diretamente
			Deserialization.ObjectDeserializer deserializador = new Deserialization.ObjectDeserializer(nodo, tipo);

			// Retorna o objeto deserializado
			return deserializador.Deserialize();
		}

		/// <summary>
		/// Deserializa a partir do texto XML
		/// </summary>
		public object NodoParaObjeto(string arquivoXML, Type tipo)
		{
			// Cria o nodo com o texto do XML
            Nodo n = new Nodo(arquivoXML);
            
			// Retorna o objeto deserializado
            return this.NodoParaObjeto(n, tipo);
		}

		/// <summary>
		/// Retorna o nome do nodo de acordo com o tipo
		/// </summary>
		public static string ObterNomeNodo(Type t)
		{
			if (t == null)
            {
                return null;
            }

            // Procura pelo attribute e retorna o id, que eh o nome, se existir esse atributo
            XMLIdAttribute a = ServicoSerializar.ObterAttribute(t, typeof (XMLIdAttribute)) as XMLIdAttribute;
            if (a != null)
            {
                return a.Id;
            }

            // Retorna o nome do tipo, por default
            return t.Name;
		}

		/// <summary>
		/// Retorna o id da propriedade
		/// </summary>
		public static string ObterIdentificacaoPropriedade(PropertyInfo p)
		{
			if (p == null)
			{
				return null;
			}
			
            // Procura pelo attribute e retorna o id, que eh o nome, se existir esse atributo
            XMLIdAttribute a = ServicoSerializar.ObterAttribute(p, typeof (XMLIdAttribute)) as XMLIdAttribute;
            if (a != null)
            {
                return a.Id;
            }

            // Retorna o nome da propriedade, por default
            return p.Name;			    
		}
		
		/// <summary>
		/// Retorna o serializador da propriedade
		/// </summary>
		public static ISerializarObjetoParaNodo ObterSerializadorPropriedade(PropertyInfo p)
		{
			if (p == null)
            {
                return null;
            }

            // Procura pelo attribute e retorna o serializador, se existir esse atributo
			XMLSerializadorAttribute a = ServicoSerializar.ObterAttribute(p, typeof (XMLSerializadorAttribute)) as XMLSerializadorAttribute;
            if (a == null)
            {
                return null;
            }
            return a.ObterSerializador();
		}

		/// <summary>
		/// Retorna o serializador do tipo
		/// </summary>
		public static ISerializarObjetoParaNodo ObterSerializadorTipo(Type t)
		{
			if (t == null)
            {
                return null;
            }

            // Procura pelo attribute e retorna o serializador, se existir esse atributo
			XMLSerializadorAttribute a = ServicoSerializar.ObterAttribute(t, typeof (XMLSerializadorAttribute)) as XMLSerializadorAttribute;
            if (a == null)
            {
                return null;
            }
            return a.ObterSerializador();
		}

		/// <summary>
		/// Retorna o deserializador do tipo
		/// </summary>
		public static IDeserializarNodoParaObjeto ObterDeserializadorTipo(Type t)
		{
			if (t == null)
            {
                return null;
            }

            // Procura pelo attribute e retorna o deserializador, se existir esse atributo
			XMLDeserializadorAttribute a = ServicoSerializar.ObterAttribute(t, typeof (XMLDeserializadorAttribute)) as XMLDeserializadorAttribute;
            if (a == null)
            {
                return null;
            }
            return a.ObterSerializador();
		}

        /// <summary>
        /// Retorna o attribute definido na classe.
        /// Retorna nulo caso nao exista.
        /// </summary>
        public static Attribute ObterAttribute(ICustomAttributeProvider provider, Type type)
        {
            // Obtem os attributes
            object[] a = provider.GetCustomAttributes(type, true);

            // Verifica se os attributes existem
            if (a == null)
            {
                return null;
            }

            // Verifica se existem no minimo um elemento
            if (a.Length == 0)
            {
                return null;
            }

            // Retorna
            return a[0] as Attribute;
        }

		/// <summary>
		/// Retorna true se o tipo for simples, como string, int, float, etc.
		/// Enums, DateTime, decimal, short e os tipos anulaveis destes tambem sao considerados tipos simples.
		/// </summary>
		public static bool EhTipoPrimitivo(Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;

			if (t == typeof (System.String))
            {
                return true;
            }

            if (t == typeof(System.Int32))
            {
                return true;
            }

            if (t == typeof(System.UInt32))
            {
                return true;
            }

            if (t == typeof(System.Int64))
            {
                return true;
            }

            if (t == typeof(System.Single))
            {
                return true;
            }
            
            if (t == typeof(System.Double))
            {
                return true;
            }

            if (t == typeof(System.Boolean))
            {
                return true;
            }
            
            if (t == typeof(System.Byte))
            {
                return true;
            }

            if (t == typeof(System.Int16))
            {
                return true;
            }

            if (t == typeof(System.Decimal))
            {
                return true;
            }

            if (t == typeof(System.DateTime))
            {
                return true;
            }
            
            if (t.IsSubclassOf(typeof(System.Enum)))
            {
                return true;
            }
            
            return false;
		}
	}
}
