using System;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using System.IO;

namespace SymeZa.VSA.Referencias
{
	/// <summary>
	/// Fabrica a partir de uma Assembly
	/// </summary>
	public class ReferenciaFactory
	{
		public ReferenciaFactory()
		{
		}
		
		// Obtem as referencias de um somente
		// Verifica se pode ser uma referencia valida para um script
		public Referencia Fabricar( Assembly assembly )
		{
			if( assembly == null )
				return null;

			// Any exception while reading the assembly makes it yield no reference, and the
			// assembly is skipped.
			try
			{
				// Cria um destinado aos arquivos normais
				// Nao pode adicionar caso seja do tipo: "file:///"
				string codebase = assembly.CodeBase;

                // Verifica se pode usar como referencia
                if (Referencia.EhReferenciaDLLValida(assembly))
                {
                    // Pica o nome do arquivo
                    string assemblyFile = Path.GetFileName(codebase);

                    // Esta no GAC ?
                    if (assembly.GlobalAssemblyCache)
                        return new Referencia(assemblyFile.Substring(0, assemblyFile.Length - 4), assemblyFile);
                    else // Nao esta no GAC
                        return new Referencia(assemblyFile.Substring(0, assemblyFile.Length - 4), assembly.Location);
                }
            }
            catch (Exception)
            {
            }

			// Also returned for assemblies that are not acceptable dlls.
			return null;
		}
	}
}
