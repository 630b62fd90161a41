namespace Deserialization
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Reflection;

	using DeserializeHandlers;
	using SymeZa.XML;
	
	/// <summary>
	/// Rebuilds one object of the target type from one node; each instance deserializes a single
	/// node and caches the object it creates.
	/// </summary>
	internal class ObjectDeserializer
	{
		private Nodo nodoOrigem;

		private Type tipoDestino;
		
		private object instancia;

        public ObjectDeserializer(Nodo nodo, Type tipo) 
        {
			this.nodoOrigem = nodo;
			this.tipoDestino = tipo;
        }
        
        public Nodo GetNode() 
        {
			return this.nodoOrigem;
        }
        
        public Type GetTargetType() 
        {
			return this.tipoDestino;
        }
        
        /// <summary>
        /// Creates the target object lazily on first use and reuses it afterwards, so the type
        /// needs a public parameterless constructor; every later call fills that same instance.
        /// </summary>
        private object GetInstance() 
        {
			if (this.instancia == null)
			{
			    this.instancia = System.Activator.CreateInstance(this.GetTargetType());
			}
			return this.instancia;
        }
        
        /// <summary>
        /// IList is tested before ICollection because a list is also a collection; reversing the
        /// order would send lists down the dictionary path.
        /// </summary>
        public object Deserialize() 
        {
			if (this.GetInstance() is System.Collections.IList)
			{
			    return this.DeserializeList();
			}
			
			if (this.GetInstance() is System.Collections.ICollection)
			{
			    return this.DeserializeDictionary();
			}
			    
			return this.FillProperties();
        }

	    /// <summary>
	    /// Se inserirAtributos for true, eh um item da lista
	    /// </summary>
        private object DeserializeInstance(bool inserirAtributos) 
        {
			// When false, the node is dispatched by type again; when true, properties are filled
			// directly, which is how list and dictionary helpers create their empty container
			// without recursing back into themselves.
			if (!inserirAtributos)
			{
				return this.Deserialize();
			}
			
			return this.FillProperties();
        }

        // No caso de lista, inserirAtributos sempre eh true, pois soh eh aceito uma lista
        // de elementos do tipo Item
        private object DeserializeList() 
        {
            // Cria a lista
			object r = ObjectDeserializer.DeserializeListItems(this.GetNode(), this.GetTargetType());

            return r;
        }

        // No caso de Colecao, inserirAtributos sempre eh true, pois soh eh aceito uma colecao
        // de elementos do tipo Item que esteja formada pares de chaves e valores
        private object DeserializeDictionary() 
        {
            // Retorna a colecao deserializada
			return ObjectDeserializer.DeserializeDictionaryItems(this.GetNode(), this.GetTargetType());
        }

        /// <summary>
        /// Copies node data into every public non-indexed instance property that has both a getter
        /// and a setter; read-only or write-only properties are skipped without error.
        /// </summary>
        public object FillProperties() 
        {
            // Retorna nulo se instancia nao existir
            if (this.GetInstance() == null)
            {
				return null;
            }
			
            Type t = this.GetInstance().GetType();
            PropertyInfo[] ps = t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
            for (int i = 0; i < ps.Length; i++)
            {
				if (!ps[i].CanRead || !ps[i].CanWrite || ps[i].GetIndexParameters().Length > 0)
				{
				    continue;
				}
				
				DeserializeNodeHandler c = this.ChooseFiller(ps[i]);
				if (c != null)
				{
				    c.Invoke(this.GetInstance(), ps[i], this.GetNode());
				}
            }

            // Retorna a instancia com todas as suas propriedades preenchidas
            return this.GetInstance();
        }

        /// <summary>
        /// The order of these checks must match ChooseSerializer so a property is read back by the
        /// same rule that wrote it; bool comes first because EhTipoPrimitivo also accepts bool.
        /// </summary>
        public DeserializeNodeHandler ChooseFiller(PropertyInfo propriedade) 
        {
            // Retorna o delegate que efetivamente deserializara a propriedade a partir do seu 
            // tipo.

            // bool
            if (propriedade.PropertyType == typeof(System.Boolean))
            {
				return new DeserializeNodeHandler(this.FillBoolean);
            }

            // Tipos simples, como string e int
            if (ServicoSerializar.EhTipoPrimitivo(propriedade.PropertyType))
            {
				return new DeserializeNodeHandler(this.FillPrimitive);
            }

            // IList
            if (propriedade.PropertyType.GetInterface(y.ResourceNameProvider.qc(1962), true) != null)
            {
				return new DeserializeNodeHandler(this.FillList);
            }

            // IDictionary
            if (propriedade.PropertyType.GetInterface(y.ResourceNameProvider.qc(1976), true) != null)
            {
				return new DeserializeNodeHandler(this.FillDictionary);
            }

            // Color
            if (propriedade.PropertyType == typeof(Color))
            {
				return new DeserializeNodeHandler(this.FillColor);
            }

            // Objeto ou qualquer outro tipo
            return new DeserializeNodeHandler(this.FillObject);
        }

        // Bool
		private void FillBoolean(object objeto, PropertyInfo propriedade, Nodo nodo) 
		{
			// Obtem o id do atributo
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Verifica se o atributo existe no nodo
			if (!nodo.Atributos.Exists(id))
			{
			    // A missing attribute sets the declared default, or null when there is none, so
			    // the property is always overwritten.
			    propriedade.SetValue(objeto, this.GetDefaultValue(propriedade), null);
			    return;
			}
			
			// Obtem o atributo
			Atributo atributo = nodo.Atributos[id];

			// Compara o valor do atributo com o texto que representa verdadeiro
			propriedade.SetValue(objeto, SymeZa.Str.Compara(atributo.Valor, y.ResourceNameProvider.qc(2002)), null);
		}

		// Sobrecarrega o metodo acima porque eh mais simples para definir valores primitivos
		// por igualdade do que por comparacao, como no caso acima, que eh bool
		private void FillPrimitive(object objeto, PropertyInfo propriedade, Nodo nodo) 
		{
			// Obtem o id do atributo
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Verifica se o atributo existe no nodo
			if (!nodo.Atributos.Exists(id))
			{
			    // Without a default attribute this passes null, which reflection stores as the
			    // type's zero value for value types.
			    propriedade.SetValue(objeto, this.GetDefaultValue(propriedade), null);
			    return;
			}
			
			// Obtem o atributo
			Atributo atributo = nodo.Atributos[id];

			// Converte para o valor primitivo, que pode ser int, float, double, etc
			// Atribui
			// An enum is parsed from the name that SerializePrimitive wrote, and a nullable value
			// by its underlying type.
			Type tipo = Nullable.GetUnderlyingType(propriedade.PropertyType) ?? propriedade.PropertyType;
			object v = tipo.IsEnum ? Enum.Parse(tipo, atributo.Valor) : Convert.ChangeType(atributo.Valor, tipo, CultureInfo.InvariantCulture);
			// Invariant culture mirrors SerializePrimitive, so a double written as "1.5" parses
			// back the same on any machine locale.
			propriedade.SetValue(objeto, v, null);
		}

		// Retorna o valor do atributo <ValorDefault>, se existir
		private object GetDefaultValue(PropertyInfo propriedade) 
		{
			// Se nao existe o atributo "valor default", retorna null
			XMLValorDefaultAttribute x = ServicoSerializar.ObterAttribute(propriedade, typeof(XMLValorDefaultAttribute)) as XMLValorDefaultAttribute;
			if (x == null)
			{
				return null;
			}
			
			// Retorna o valor default
			return x.ValorDefault;
		}

		// Objeto
		private void FillObject(object objeto, PropertyInfo propriedade, Nodo nodo) 
		{
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Verifica se o nodo existe
			if (!nodo.Filhos.Exists(id))
			{
			    // A missing child node resets the property to its default instead of leaving the
			    // constructor's value.
			    propriedade.SetValue(objeto, this.GetDefaultValue(propriedade), null);
			    return;
			}
			
			// Obtem o nodo
			Nodo n = nodo.Filhos[id];

			// Cria o objeto a partir do nodo
			object valor = new ObjectDeserializer(n, propriedade.PropertyType).Deserialize();

			// Se resultado retornar nulo, retorna
			if (valor == null)
			{
				// A null result leaves the property untouched, unlike a missing node, which
				// assigns the default.
				return;
			}
			
			// Seta o valor na propriedade
			propriedade.SetValue(objeto, valor, null);
		}  

		/// <summary>
		/// Absent channel attributes stay 0 because the serializer omits zero channels; red 255
		/// with no other attributes gives Color.FromArgb(255, 0, 0).
		/// </summary>
		private void FillColor(object objeto, PropertyInfo propriedade, Nodo nodo) 
		{
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Verifica se o nodo existe
			if (!nodo.Filhos.Exists(id))
			{
			    propriedade.SetValue(objeto, this.GetDefaultValue(propriedade), null);
			    return;
			}
			
			// Obtem o nodo
			Nodo n = nodo.Filhos[id];
			
			// Obtem os atributos
			int red = 0, green, blue;
			// Alpha is not read, so the rebuilt color is always fully opaque.
			green = blue = red = 0;
			
			// Caso existam as tags de atributo, converte os atributos para bytes
			if (n.Atributos.Exists(y.ResourceNameProvider.qc(2008)))
			{
			    red = Convert.ToByte(n.Atributos[y.ResourceNameProvider.qc(2014)].Valor);
			}
			if (n.Atributos.Exists(y.ResourceNameProvider.qc(2020)))
			{
			    green = Convert.ToByte(n.Atributos[y.ResourceNameProvider.qc(2026)].Valor);
			}
			if (n.Atributos.Exists(y.ResourceNameProvider.qc(2032)))
			{
			    blue = Convert.ToByte(n.Atributos[y.ResourceNameProvider.qc(2038)].Valor);
			}
			
			// Cria a cor
			Color cor1 = Color.FromArgb(red, green, blue);

			// Seta o valor na propriedade
			propriedade.SetValue(objeto, cor1, null);
		}	  

		// IList
		private void FillList(object objeto, PropertyInfo propriedade, Nodo nodo) 
		{
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Verifica se o nodo existe
			if (!nodo.Filhos.Exists(id))
			{
				// A missing list node leaves the property as the constructor set it, unlike
				// missing simple values, which get the default.
				return;
			}
			
			// Obtem o nodo
			Nodo n = nodo.Filhos[id];
			
			// Deserializa a colecao
			object lista = ObjectDeserializer.DeserializeListItems(n, propriedade.PropertyType);
			
			// Seta o valor na propriedade
			propriedade.SetValue(objeto, lista, null);
		}

        /// <summary>
        /// Cria a lista a partir do nodo e do tipo da lista a ser deserializada. Cada um dos
        /// filhos do nodo eh criado e inserido na lista.
        /// </summary>
        public static object DeserializeListItems(Nodo nodoLista, Type tipoLista) 
        {
            // The list type is instantiated through its parameterless constructor; the element
            // type comes from the first parameter of the add method found by name.
            if (nodoLista == null)
            {
			    return null;
            }
            
            object lista = new ObjectDeserializer(nodoLista, tipoLista).DeserializeInstance(true);
            MethodInfo metodo = lista.GetType().GetMethod(y.ResourceNameProvider.qc(2044));

            // Obtem os parametros do metodo de inclusao
            ParameterInfo[] parametros = metodo.GetParameters();
            if (parametros == null)
            {
                return null;
            }
            
            if (parametros.Length == 0)
            {
                return null;
            }

            // Eh uma lista, o tipo eh sempre o primeiro
            Type tipoItem = parametros[0].ParameterType;
            
            // Loop obtendo os valores e inserindo na lista
            for (int t = 0; t < nodoLista.Filhos.Count; t++)
            {
				// Each child node becomes one item in child order; the child's own name is never
				// checked.
				object item = new ObjectDeserializer(nodoLista.Filhos[t], tipoItem).Deserialize();
				metodo.Invoke(lista, new object[] { item });
            }
            
            // Retorna a colecao deserializada
            return lista;
        }

		// IDictionary. O detalhe eh que deve-se inserir chaves e valores
		private void FillDictionary(object objeto, PropertyInfo propriedade, Nodo nodo) 
		{
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Verifica se o nodo existe
			if (!nodo.Filhos.Exists(id))
			{
				return;
			}
			
			// Obtem o nodo
			Nodo n = nodo.Filhos[id];
			
			// Deserializa a colecao
			object colecao = ObjectDeserializer.DeserializeDictionaryItems(n, propriedade.PropertyType);
			
			// Seta o valor na propriedade
			propriedade.SetValue(objeto, colecao, null);
		}

		// IDictionary. O detalhe eh que deve-se inserir chaves e valores
		public static object DeserializeDictionaryItems(Nodo nodoColecao, Type tipoColecao) 
		{
			// Retorna nulo se o nodo nao existir
            if (nodoColecao == null)
            {
			    // The dictionary type is instantiated empty; its add method must take at least two
			    // parameters, and values are built from the second parameter's type.
			    return null;
            }

			// Cria a colecao dando um new
			object colecao = new ObjectDeserializer(nodoColecao, tipoColecao).DeserializeInstance(true);

			// Obtem o metodo de inclusao
			MethodInfo metodo = colecao.GetType().GetMethod(y.ResourceNameProvider.qc(2054));

			// Obtem os parametros de inclusao
			// O metodo de inclusao sempre contem dois parametros. Um deles eh que soh eh aceita
			// colecao do tipo Item, onde o ItemTipo eh composto de Chave e Valor. Desta forma
			// basta verificar os tipos dos dois parametros, que ficarah o primeiro de tipo chave
			// e o segundo de tipo valor
			ParameterInfo[] parametros = metodo.GetParameters();
			if (parametros == null)
			{
				return null;
			}
			if (parametros.Length < 2)
			{
				return null;
			}

			// Obtem o tipo
			Type tipoValor = parametros[1].ParameterType;
			
			
			// Loop obtendo os nodos e inserindo na colecao
			for (int t = 0; t < nodoColecao.Filhos.Count; t++)
			{ 
				// Calcula o valor a ser inserido
				object valor = new ObjectDeserializer(nodoColecao.Filhos[t], tipoValor).Deserialize();

				// Calcula a chave. Este calculo eh diferente do valor, pois eh necessario
				// avaliar o atributo "chave" no nodo onde serah utilizado o valor do atributo "chave"
				object chv;
				// A child without the key attribute uses its own deserialized value as the key; a
				// key read from the attribute stays a string and is not converted to the key
				// parameter's type.
				if (nodoColecao.Filhos[t].Atributos.Exists(y.ResourceNameProvider.qc(2064)))
				{
				    chv = nodoColecao.Filhos[t].Atributos[y.ResourceNameProvider.qc(2072)].Valor;
				}
				else
				{
				    chv = valor;
				}

				// Coloca na colecao
				metodo.Invoke(colecao, new object[] { chv, valor });
			}

			// Retorna a colecao deserializada
			return colecao;
		}
	}
}
