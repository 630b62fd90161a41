namespace Serialization
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Globalization;
	using System.Reflection;

	using SymeZa.XML;
	using SerializeHandlers;

	internal class ObjectSerializer
	{
		private object valorOrigem;

		private ObjectSerializer() 
		{
		}

		public ObjectSerializer(object valor) 
		{
			this.valorOrigem = valor;
		}

		public object GetValue() 
		{
			return this.valorOrigem;
		}

		/// <summary>
		/// A serializer declared on the runtime type takes precedence over every built-in rule,
		/// including the list and collection handling.
		/// </summary>
		public Nodo Serialize() 
		{
            if (this.GetValue() == null)
            {
				return null;
            }
			
			ISerializarObjetoParaNodo serializador = ServicoSerializar.ObterSerializadorTipo(this.GetValue().GetType());
			if (serializador != null)
			{
				return serializador.SerializarObjetoParaNodo(this.GetValue());
			}
			
			if (this.GetValue() is IList)
			{
				return this.SerializeListValue();
			}
			
			if (this.GetValue() is ICollection)
			{
				return this.SerializeCollectionValue();
			}
			
			return this.SerializeProperties();
		}

		private Nodo SerializeListValue() 
		{
			return this.SerializeList((IList) this.GetValue());
		}

		private Nodo SerializeCollectionValue() 
		{
			return this.SerializeCollection((ICollection) this.GetValue());
		}

		private Nodo SerializeProperties() 
		{
			// Retorna nulo se instancia nao existir
			if (this.GetValue() == null)
			{
				return null;
			}

			// Cria o nodo em funcao do tipo
			Type t = this.GetValue().GetType();
			// A node is named from the type's XMLId attribute or the type name; property handlers
			// rename child nodes to the property id afterwards.
			Nodo n = new Nodo(ServicoSerializar.ObterNomeNodo(t), "");

			// Obtem as propriedades a serem serializadas
			PropertyInfo[] ps = this.GetValue().GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);

			// Loop em cada uma das propriedades e serializa para o nodo
			for (int i = 0; i < ps.Length; i++)
			{
				if (!ps[i].CanRead || !ps[i].CanWrite || ps[i].GetIndexParameters().Length > 0)
				{
				    continue;
				}

				// Obtem o metodo que serah utilizado para a serializacao
				SerializeNodeHandler c = this.ChooseSerializer(ps[i]);
				if (c != null)
				{
				    c.Invoke(this.GetValue(), ps[i], n);
				}
			}

			return n;
		}

		// Lembrar sempre de modificar em nodoParaObjeto
		private SerializeNodeHandler ChooseSerializer(PropertyInfo propriedade) 
		{
			// Verifica primeiro o serializador da propria propriedade
			ISerializarObjetoParaNodo serializador = ServicoSerializar.ObterSerializadorPropriedade(propriedade);
			if (serializador != null)
			{
				return new SerializeNodeHandler(serializador.SerializarObjetoParaNodo);
			}
			
			// bool
			if (propriedade.PropertyType == typeof(System.Boolean))
			{
				return new SerializeNodeHandler(this.SerializeBoolean);
			}

			// Tipos simples, como string e int
			if (ServicoSerializar.EhTipoPrimitivo(propriedade.PropertyType))
			{
				return new SerializeNodeHandler(this.SerializePrimitive);
			}

			// IList
			if (propriedade.PropertyType.GetInterface(y.ResourceNameProvider.qc(2080), true) != null)
			{
				return new SerializeNodeHandler(this.SerializeListProperty);
			}

			// IDictionary
			if (propriedade.PropertyType.GetInterface(y.ResourceNameProvider.qc(2094), true) != null)
			{
				return new SerializeNodeHandler(this.SerializeDictionaryProperty);
			}

			// Color
			if (propriedade.PropertyType == typeof(Color))
			{
				return new SerializeNodeHandler(this.SerializeColor);
			}

			// Objeto ou qualquer outro tipo
			return new SerializeNodeHandler(this.SerializeObject);
		}

		// IList
		private void SerializeListProperty(object objeto, PropertyInfo propriedade, Nodo pai) 
		{
			// Obtem a colecao
			IList v = (IList) propriedade.GetValue(objeto, null);
			
			// Caso seja nulo, retorna nulo
			if (v == null)
				return;
			
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);
			
			// Cria o nodo
			Nodo n = this.SerializeList(v);
			// The list node is renamed to the property id so FillList can find it by that name.
			n.Nome = id;
			
			// Acrescenta em pai
			pai.Filhos.Add(n);
		}

		public Nodo SerializeList(IList lista) 
		{
			// Obtem o tipo
			Type t = lista.GetType();

			// Cria o nodo de acordo com o tipo
			Nodo n = new Nodo(ServicoSerializar.ObterNomeNodo(t), "");

			// Monta o resto das propriedades
			for (int i = 0; i < lista.Count; i++)
			{
				// Null items produce no node, so a list holding nulls comes back shorter and the
				// positions shift.
				Nodo n1 = new ObjectSerializer(lista[i]).Serialize();
				
				// Acrescenta
				if (n1 != null)
				{
					n.Filhos.Add(n1);
				}
			}

			// Acrescenta em pai
			return n;
		}

		// IDictionary
		private void SerializeDictionaryProperty(object objeto, PropertyInfo propriedade, Nodo pai) 
		{
			// Obtem a colecao
			ICollection v = (ICollection) propriedade.GetValue(objeto, null);
			
			// Caso seja nulo, retorna nulo
			if (v == null)
				return;
			
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);
			
			// Cria o nodo
			Nodo n = this.SerializeCollection(v);
			n.Nome = id;
			
			// Acrescenta em pai
			pai.Filhos.Add(n);
		}

		public Nodo SerializeCollection(ICollection colecao) 
		{
			// Retorna nulo se a instancia for nula
			if (colecao == null)
			{
				return null;
			}
			
			// Obtem o tipo
			Type t = colecao.GetType();

			// Cria o nodo de acordo com o tipo
			Nodo g = new Nodo(ServicoSerializar.ObterNomeNodo(t), "");

			// Monta o resto das propriedades
			foreach (DictionaryEntry de in (IDictionary) colecao)
			{
				Nodo n = new ObjectSerializer(de.Value).Serialize();
				
				// Acrescenta
				if (n != null)
				{
					// The key is added as a string only when the value's node lacks it, so a value
					// that already writes that attribute keeps its own and the real key is lost.
					if (!n.Atributos.Exists(y.ResourceNameProvider.qc(2120)))
					    n.Atributos.Add(new Atributo(y.ResourceNameProvider.qc(2128), de.Key.ToString()));
					g.Filhos.Add(n);
				}
			}

			// Acrescenta em pai
			return g;
		}

		// Bool
		private void SerializeBoolean(object objeto, PropertyInfo propriedade, Nodo pai) 
		{
			// Obtem o valor
			System.Boolean v = (System.Boolean) propriedade.GetValue(objeto, null);
			
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Cria o atributo
			Atributo a1 = new Atributo(id, v ? y.ResourceNameProvider.qc(2142) : y.ResourceNameProvider.qc(2136));

			// Acrescenta o atributo em pai
			pai.Atributos.Add(a1);
		}	  

		// Sobrecarrega o metodo acima porque eh mais simples para definir valores primitivos
		// por igualdade do que por comparacao, como o caso acima, que eh bool
		private void SerializePrimitive(object objeto, PropertyInfo propriedade, Nodo pai) 
		{
			// Obtem o valor
			object v = propriedade.GetValue(objeto, null);
			
			// Verifica se eh nulo
			if (v == null)
				return;
			
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Converte para string
			string s = Convert.ToString(v, CultureInfo.InvariantCulture);

			// Cria o atributo
			Atributo a1 = new Atributo(id, s);

			// Acrescenta o atributo em pai
			pai.Atributos.Add(a1);
		}	  

		// Objeto
		private void SerializeObject(object objeto, PropertyInfo propriedade, Nodo pai) 
		{
			// Obtem o valor
			object v = propriedade.GetValue(objeto, null);
			
			// Verifica se eh nulo
			if (v == null)
				return;
			
			// Obtem o id da propriedade
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);

			// Cria o objeto de acordo com seu tipo
			Nodo n = new ObjectSerializer(v).Serialize();

			// Renomeia a tag do objeto de acordo com o nome da propriedade
			n.Nome = id;

			// Acrescenta o no em pai
			pai.Filhos.Add(n);
		}  

		// Color
		private void SerializeColor(object objeto, PropertyInfo propriedade, Nodo pai) 
		{
			// Obtem o valor
			object v = propriedade.GetValue(objeto, null);
			
			// Verifica se eh nulo
			if (v == null)
				return;
			
			// Verifica se eh da classe Color
			if (!(v is Color))
				return;
			
			// Converte
			Color c1 = (Color) v;
			
			// Obtem a tag do color
			string id = ServicoSerializar.ObterIdentificacaoPropriedade(propriedade);
			
			Nodo n = new Nodo(id, "");
			
			// Coloca os atributos do color conforme for
			if (c1.R != 0)
			    n.Atributos.Add(new Atributo(y.ResourceNameProvider.qc(2148), c1.R.ToString()));
			if (c1.G != 0)
			    n.Atributos.Add(new Atributo(y.ResourceNameProvider.qc(2154), c1.G.ToString()));
			if (c1.B != 0)
			    n.Atributos.Add(new Atributo(y.ResourceNameProvider.qc(2160), c1.B.ToString()));
			
			// Inclui o nodo pai na propriedade
			pai.Filhos.Add(n);
		}        
	}
}
