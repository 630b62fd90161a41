/*
 * Saves a record tree to a file with BinaryFormatter and loads it back through a binder that
 * accepts only a limited set of types. Saving does nothing, silently, on a null record, a path
 * with no extension or a missing parent folder. Loading returns null for a missing file or a
 * rejected stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SymeZa.Utilitarios;

namespace SymeZa.MD5
{
	public class SerializadorMD5 : ISerializable
	{
		public SerializadorMD5()
		{
		}

		public void ObjetoParaArquivo(IRegistroMD5 interfaceMd5, string arquivo)
		{
			if (interfaceMd5 == null)
			{
				return;
			}

			if (!Path.HasExtension(arquivo))
			{
				return;
			}

			DirectoryInfo arquivoDirectory = Directory.GetParent(arquivo);
			if(!Directory.Exists(arquivoDirectory.FullName))
			{
				return;
			}

			// FileMode.Create replaces any existing file.
			FileStream arquivoStream = new FileStream(arquivo, FileMode.Create, FileAccess.Write, FileShare.Write);
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(arquivoStream, interfaceMd5);

			arquivoStream.Flush();
			arquivoStream.Close();
		}

		public IRegistroMD5 ArquivoParaObjeto(string arquivo)
		{
			if(!File.Exists(arquivo))
			{
				return null;
			}

			FileStream arquivoStream;
			BinaryFormatter formatter;
			IRegistroMD5 registroMD5;

			try
			{
				arquivoStream = File.OpenRead(arquivo);
				formatter = new BinaryFormatter();
				// The binder runs for each type named in the stream, so a disallowed type surfaces
				// as a SerializationException.
				formatter.Binder = new VinculadorTiposMD5();
				registroMD5 = (IRegistroMD5)formatter.Deserialize(arquivoStream);
				arquivoStream.Flush();
				arquivoStream.Close();

				return registroMD5;
			}
			catch (SerializationException excecao)
			{
				// Binder rejections and other SerializationExceptions end here; other exceptions,
				// such as a failed cast to IRegistroMD5, propagate.
				DialogoErro mensagem = new DialogoErro("deserializando MD5", "deserializar MD5", "arquivo a ser deserializado sofreu modificações", excecao);
				mensagem.Show();
				return null;
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		private sealed class VinculadorTiposMD5 : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// An unknown type resolves to null, because throwOnError is false, and is then
				// rejected below.
				Type tipo = Type.GetType(typeName + ", " + assemblyName, false);
				if (tipo == null || !TipoPermitido(tipo))
				{
					throw new SerializationException("tipo não permitido: " + typeName);
				}
				return tipo;
			}

			/// <summary>
			/// Arrays are judged by their element type. Generics pass only as List or Collection of
			/// allowed types, e.g. List&lt;string&gt; passes and Dictionary&lt;string,int&gt;
			/// fails. Other types pass if they come from this assembly or are primitive, string,
			/// object or ArrayList.
			/// </summary>
			private static bool TipoPermitido(Type tipo)
			{
				if (tipo.IsArray)
				{
					return TipoPermitido(tipo.GetElementType());
				}

				if (tipo.IsGenericType)
				{
					Type definicao = tipo.GetGenericTypeDefinition();
					if (definicao != typeof(List<>) && definicao != typeof(Collection<>))
					{
						return false;
					}
					foreach (Type argumento in tipo.GetGenericArguments())
					{
						if (!TipoPermitido(argumento))
						{
							return false;
						}
					}
					return true;
				}

				return tipo.Assembly == typeof(SerializadorMD5).Assembly
					|| tipo.IsPrimitive
					|| tipo == typeof(string)
					|| tipo == typeof(object)
					|| tipo == typeof(ArrayList);
			}
		}
	}
}
