using System;
using System.Xml;
using SymeZa.AddIns.Codons;
using System.IO;

namespace SymeZa.AddIns
{
	/// <summary>
	/// Summary description for AssemblyBoxFactory.
	/// </summary>
	internal class AssemblyBoxFactory
	{
		private AddIn m_addIn;
		
		public AssemblyBoxFactory(AddIn addIn)
		{
            m_addIn = addIn;
		}

		public AddIn AddIn
		{
			get
			{
                return m_addIn;
			}
		}

		/// <summary>
		/// Returns null for attribute nodes and nodes without attributes (comments, text). An assembly
		/// already registered under the same "nome" is reused rather than deserialized again, and
		/// either way this add-in is added to its owners.
		/// </summary>
		internal AssemblyBox Fabricar(XmlNode xmlNode)
		{
			if(xmlNode is XmlAttribute || xmlNode.Attributes == null)
			{
				return null;
			}
			AssemblyBox assemblyBox = null;

			if(xmlNode.Attributes["nome"] != null)
			{
				string nome = xmlNode.Attributes["nome"].Value;
				if(GestorRuntime.GetGestorRuntime().Assemblies.Contains(nome))
				{
					assemblyBox = GestorRuntime.GetGestorRuntime().Assemblies[nome];
				}
			}
			
			if(assemblyBox == null)
			{
				assemblyBox = new AssemblyBox();
				SymeZa.AddIns.XML.SerializerAddIn.NodoParaObjeto(assemblyBox, SymeZa.AddIns.Codons.TipoCodonPool.GetTipoCodonPool().ObterTipoCodon(assemblyBox.GetType()), xmlNode);
				assemblyBox.Nome = ValidarNomeArquivo(assemblyBox.Nome);
			}
			assemblyBox.AddIns.Add(AddIn);
			return assemblyBox;
		}

		/// <summary>
		/// Keeps the name as given when no file exists at the resolved path, so the name can still
		/// be resolved later by other means.
		/// </summary>
		private string ValidarNomeArquivo(string arquivo)
		{
			if(File.Exists(GetNomeCompleto(arquivo)))
			{
				return GetNomeCompleto(arquivo);
			}
			return arquivo;
		}

		/// <summary>
		/// Relative names resolve against the folder of the add-in's manifest file, not the working
		/// directory.
		/// </summary>
		private string GetNomeCompleto(string arquivo)
		{
			// se for string relativa, pegar caminho absoluto do manifest
			if (!Path.IsPathRooted(arquivo))
			{
					return Path.GetFullPath(Path.GetDirectoryName(AddIn.Arquivo) + '/' + arquivo);
			}
			return Path.GetFullPath(arquivo);
		}
	}
}
